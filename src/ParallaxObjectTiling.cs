/*
 * Extends a sprite sideways as the camera nears its edges by spawning one copy to the right and
 * one to the left, each a sprite width away and parented to this object. Calculate measures the
 * renderer bounds at Start to set both trigger points. Each copy carries its own instance of this
 * component with count preset to 2, so copies never spawn copies of their own. When this object's
 * rotation changes, Reset removes the copies so they can be made again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParallaxObjectTiling : MonoBehaviour {

    private float xSize;
    private float center;
    private float xr;
    private float xl;
    private bool added;

    public bool addedRight;
    public bool addedLeft;

    /// <summary>
    /// Counts the copies this object has spawned; spawning stops at 2, and Reset subtracts the ones
    /// it destroys.
    /// </summary>
    public int count;
    List<GameObject> Tiling = new List<GameObject>();

    Quaternion rotation;

    // Use this for initialization
    void Start()
    {
        Calculate();
        rotation = gameObject.transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        if (Camera.main.transform.position.x >= xr && !addedRight && count < 2)
        {
            GameObject obj = new GameObject();
            obj.name = "TO RIGHT";
            SpriteRenderer sr = obj.AddComponent<SpriteRenderer>();
            Sprite s = gameObject.GetComponent<SpriteRenderer>().sprite;
            sr.sprite = s;
            obj.transform.position = gameObject.transform.position + new Vector3(xSize, 0, 0);
            obj.transform.rotation = gameObject.transform.rotation;
            obj.transform.parent = gameObject.transform;
            // Local x is the spawn point seen from this object, so its position and scale do not
            // shift the copy.
            obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, 0, obj.transform.localPosition.z);
            ParallaxObjectTiling p = obj.AddComponent<ParallaxObjectTiling>();
            // Marks the side facing this object as already filled; with count at 2, the copy's own
            // checks fail anyway.
            p.addedLeft = true;
            p.count = 2;
            Tiling.Add(obj);
            addedRight = true;
            count++;
        }
        if (Camera.main.transform.position.x <= xl && !addedLeft && count < 2)
        {
            GameObject obj = new GameObject();
            obj.name = "TO LEFT";
            SpriteRenderer sr = obj.AddComponent<SpriteRenderer>();
            Sprite s = gameObject.GetComponent<SpriteRenderer>().sprite;
            sr.sprite = s;
            obj.transform.position = gameObject.transform.position + new Vector3(-xSize, 0, 0);
            obj.transform.rotation = gameObject.transform.rotation;
            obj.transform.parent = gameObject.transform;
            obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, 0, obj.transform.localPosition.z);
            ParallaxObjectTiling p = obj.AddComponent<ParallaxObjectTiling>();
            p.addedRight = true;
            p.count = 2;
            Tiling.Add(obj);
            addedLeft = true;
            count++;
        }
        if (gameObject.transform.rotation != rotation)
        {
            Reset();
            rotation = gameObject.transform.rotation;
        }
    }

    //Calculate distances
    public void Calculate()
    {
        xSize = GetComponent<Renderer>().bounds.size.x;
        center = GetComponent<Renderer>().bounds.center.x;
        // Trigger points sit 10 units inside each bound edge: a sprite 30 wide centred at 0 gives
        // xl = -5 and xr = 5. A sprite narrower than 20 puts xr to the left of xl.
        xl = center - (xSize / 2 - 10);
        xr = center + (xSize / 2 - 10);
    }

    public void Reset()
    {
        added = false;
        addedLeft = false;
        addedRight = false;
        foreach (GameObject g in Tiling)
        {
            Destroy(g);
        }
        count -= Tiling.Count;
        Tiling.Clear();
    }
}
