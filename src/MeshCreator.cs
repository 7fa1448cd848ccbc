/*
 * Pressing Space spawns an object showing a code-built unit quad centred on the origin, with a
 * material from a shader found by name.
 */
using UnityEngine;

public class MeshCreator : MonoBehaviour
{



    // Update is called once per frame
    void Update()
    {
        // GetKeyDown is true only in the frame the key goes down, so holding Space spawns one
        // object, not one per frame.
        if(Input.GetKeyDown(KeyCode.Space))
        {
            CreateGameobject(Vector3.zero, Vector3.right, CreateQuadMesh(), "Custom/Color");
        }
    }

    Mesh CreateQuadMesh()
    {
        Mesh mesh = new Mesh();
        Vector3 v_00 = new Vector3(-0.5f, -0.5f, 0);
        Vector3 v_10 = new Vector3(0.5f, -0.5f, 0);
        Vector3 v_01 = new Vector3(-0.5f, 0.5f, 0);
        Vector3 v_11 = new Vector3(0.5f, 0.5f, 0);

        mesh.vertices = new Vector3[]{v_00, v_10, v_01, v_11};
        // The first two triangles wind one way and the last two reverse them, so the quad is drawn
        // from both sides.
        mesh.triangles = new int[] { 0, 1, 2, 1, 3, 2, 0, 2, 1, 1, 2, 3 };
        mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
        mesh.RecalculateNormals();
        mesh.RecalculateBounds(); //对网格的索引和顶点数据进行了更新后调用，可重新计算包围盒

        return mesh;
    }

    Texture2D CreateTexture()
    {
        Texture2D texture = new Texture2D(10, 10);

        return texture;
    }
    GameObject CreateGameobject(Vector3 position,Vector3 rotation, Mesh mesh,string shaderName= "Unlit/Transparent" )
    {
        GameObject gameObject = new GameObject("Generated Object");
        gameObject.AddComponent<MeshFilter>().mesh = mesh;
        gameObject.AddComponent<MeshRenderer>();

        Material material = new Material(Shader.Find(shaderName));

        gameObject.GetComponent<Renderer>().material = material;

        gameObject.transform.position = position;
        // Rotation is read as Euler angles in degrees, so the Vector3.right passed from Update
        // tilts the quad one degree about x.
        gameObject.transform.eulerAngles = rotation;
        return gameObject;
    }
}
