/*
 * Runs an in-game level editor that Ctrl+E turns on and off. Init hands the environment's follow
 * target to an empty "Virtual Player" moved by the arrow keys, builds IMGUI menus from the current
 * level prefab's obstacle, bonus and decoration prefabs, and loads the level's XML. Deactivate
 * restores camera and character and gives the saved file back to the environment. Prefab copies
 * placed from the menus live in _placedObstacles and custom polygon walls live in
 * WallsDraw.CustomObjects; SaveLevel, LoadLevel and ClearLevel handle both lists together.
 * AddCancel and Cancel keep a stack of transform snapshots that the Z key rolls back.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Needs a WallsDraw component on the same GameObject: Init fetches it with GetComponent, and
/// OnGUI, SaveLevel, LoadLevel and ClearLevel all read it.
/// </summary>
public class LevelCreator : MonoBehaviour
{
    /// <summary>
    /// Level number within the current world, edited in the OnGUI text field. SaveLevel and
    /// LoadLevel offset it per world, so level 3 of TechnoHell is file level23.xml.
    /// </summary>
    [HideInInspector]
    public int CurrentLevel = 1;
    private Vector2 _scrollPos = Vector2.zero;
    private bool _isCreatorActive;
    /// <summary>
    /// Empty GameObject that stands in for the player while editing. Init creates it, Update's
    /// arrow keys move it, OnGUI spawns new objects relative to it, and Deactivate destroys it.
    /// </summary>
    private GameObject _virtualPlayer;
    /// <summary>
    /// Screen rects of the editor controls. Init adds them with AddFirst, so rec.Last is the first
    /// rect added. OnGUI walks backwards with Previous to reach each control in the order the rects
    /// were added, so reordering the AddFirst calls moves controls onto other rects.
    /// </summary>
    public LinkedList<Rect> rec = new LinkedList<Rect>();
    public LinkedList<Rect> recDropDown = new LinkedList<Rect>();
    /// <summary>
    /// Main camera's orthographic size when Init ran; Deactivate puts it back after any zooming.
    /// </summary>
    private float _defaultCameraSize;
    public bool IsCreatorActive
    {
        get { return _isCreatorActive; }
    }
    /// <summary>
    /// Z position of a child camera of the main camera, saved in Init and written back to every
    /// child camera in Deactivate.
    /// </summary>
    private float _default3DCameraPosZ;
    /// <summary>
    /// Arrow-key pan speed in world units per second; mouse-wheel input in Update raises or lowers
    /// it.
    /// </summary>
    private float CameraMoveSpeed = 20;
    private List<GameObject> _obstaclesList = new List<GameObject>();
    private List<GameObject> _bonusList = new List<GameObject>();
    private List<GameObject> _decorList = new List<GameObject>();
    private List<ObstacleButtonCreator> _obstaclesButtons = new List<ObstacleButtonCreator>();
    private List<ObstacleButtonCreator> _bonusButtons = new List<ObstacleButtonCreator>();
    private List<ObstacleButtonCreator> _decorButtons = new List<ObstacleButtonCreator>();
    /// <summary>
    /// Prefab copies placed from the menus or loaded from XML. Custom walls are kept in WallsDraw
    /// instead, except briefly inside SaveLevel.
    /// </summary>
    private List<GameObject> _placedObstacles = new List<GameObject>();
    private DropDownMenu _worldTypeSelector = new DropDownMenu();
    private DropDownMenu _obstacleMenu = new DropDownMenu();
    private DropDownMenu _bonuseMenu = new DropDownMenu();
    private DropDownMenu _decorMenu = new DropDownMenu();

    private WallsDraw _wallDraw;

    void Init()
    {
        _isCreatorActive = true;

        // The first rect added becomes rec.Last, a 130x300 panel that OnGUI uses only for the
        // pointer-over test. The next eight are, in order, Save, Load, Clear, the level number
        // field, the world selector, and the bonus, obstacle and decor menus.
        rec.AddFirst(new Rect(10, 10, 130, 300));
        rec.AddFirst(new Rect(10, 10, 130, 15));
        rec.AddFirst(new Rect(150, 10, 130, 15));
        rec.AddFirst(new Rect(10, 45, 130, 15));
        rec.AddFirst(new Rect(150, 45, 130, 20));
        rec.AddFirst(new Rect(290, 10, 130, 15));
        rec.AddFirst(new Rect(10, 105, 130, 15));
        rec.AddFirst(new Rect(10, 75, 130, 15));
        rec.AddFirst(new Rect(10, 135, 130, 15));
        // Copies of the four drop-down rects, appended in bonus, world, obstacle, decor order.
        recDropDown.AddLast(new Rect(10, 105, 130, 15));
        recDropDown.AddLast(new Rect(290, 10, 130, 15));
        recDropDown.AddLast(new Rect(10, 75, 130, 15));
        recDropDown.AddLast(new Rect(10, 135, 130, 15));
        // The game's own GUI object is hidden while editing; Deactivate shows it again.
        HyperConnector.GUI.gameObject.SetActive(false);
        _virtualPlayer = new GameObject();


        // The virtual player starts at x 0 and z 0, at the height of the linker's current target;
        // the linker's target is then switched to it.
        _virtualPlayer.transform.position = new Vector3(0, HyperConnector.ENV.EnviromentTransform.GetComponent<ObjectPositionLinker>().TargetTransform.position.y, 0);

        _virtualPlayer.name = "Virtual Player";

        HyperConnector.ENV.EnviromentTransform.GetComponent<ObjectPositionLinker>().TargetTransform = _virtualPlayer.transform;

        // Only x and y of the camera's local position are reset; z is kept.
        var currentCameraPos = Camera.main.transform.localPosition;
        Camera.main.transform.localPosition = new Vector3(0, 0, currentCameraPos.z);
        _defaultCameraSize = Camera.main.orthographicSize;

        // If several children carry a Camera, the last one visited sets the saved z.
        foreach (Transform t in Camera.main.transform)
        {
            if (t.GetComponent<Camera>() != null)
            {
                _default3DCameraPosZ = t.position.z;
            }
        }
        // The character controller is disabled for the editing session; Deactivate enables it
        // again.
        HyperConnector.PLC.CharacterController_.enabled = false;
        // Switched off for the session. Deactivate switches it back on only when a level file is
        // found.
        HyperConnector.ENV.isCreateAndDestroyObjects = false;
        _obstaclesList.AddRange(HyperConnector.ENV.CurrentLevelPrefab.Obstacles);
        _bonusList.AddRange(HyperConnector.ENV.CurrentLevelPrefab.Bonuses);
        _decorList.AddRange(HyperConnector.ENV.CurrentLevelPrefab.Decoration);
        // Rect is a struct, so each button receives a copy of rect at its current y, and rec keeps
        // the y = 10 value added here. One counter runs through all three lists. With two
        // obstacles and one bonus, the obstacle buttons sit at y 10 and 40 and the bonus button at
        // 70.
        var rect = new Rect(10, 10, 100, 20);
        rec.AddFirst(rect);
        foreach (GameObject g in _obstaclesList)
        {

            var button = new ObstacleButtonCreator(rect, g);

            _obstaclesButtons.Add(button);

            rect.y += 30;
        }

        foreach (GameObject g in _bonusList)
        {

            var button = new ObstacleButtonCreator(rect, g);

            _bonusButtons.Add(button);
            rect.y += 30;
        }
        foreach (GameObject g in _decorList)
        {

            var button = new ObstacleButtonCreator(rect, g);

            _decorButtons.Add(button);
            rect.y += 30;
        }
        _bonuseMenu.Buttons = _bonusButtons;
        _bonuseMenu.name = "Bonuces";
        _obstacleMenu.Buttons = _obstaclesButtons;
        _obstacleMenu.name = "Obstacles";
        _decorMenu.Buttons = _decorButtons;
        _decorMenu.name = "Decoration";
        _worldTypeSelector.name = "ChooseLocation";
        _worldTypeSelector.WorldType = HyperConnector.ENV.CurrentLevelPrefab.WorldType;
        _worldTypeSelector.WorldTypeSwither = true;
        _wallDraw = GetComponent<WallsDraw>();
        _wallDraw.LC = this;
        
        HyperConnector.ENV.ClearCustomLevel();
        // Any exception from reading ENV.Level's number or from LoadLevel is caught and only
        // logged, leaving the editor open with whatever was loaded. A missing file does not throw
        // here, because LoadLevel logs that case itself.
        try {
            CurrentLevel = HyperConnector.ENV.Level.LevelNumber;
            LoadLevel();
        }
        catch
        {
             Debug.LogWarning("No custom Level for Level creator");
        }
    }

    /// <summary>
    /// Ends editing. It restores the GUI, the follow target, the camera zoom and character control,
    /// and empties the prefab and button lists. It then removes editor objects and re-applies the
    /// level from file.
    /// </summary>
    void Deactivate()
    {
        _isCreatorActive = false;
        
        HyperConnector.GUI.gameObject.SetActive(true);
        // Following goes back to the player's current character transform instead of the virtual
        // player, which is destroyed below.
        HyperConnector.ENV.EnviromentTransform.GetComponent<ObjectPositionLinker>().TargetTransform = HyperConnector.PLC.CurrentCharacterTransform;
        Camera.main.orthographicSize = _defaultCameraSize;
        // Every child camera gets the single z value saved in Init.
        foreach (Transform t in Camera.main.transform)
        {
            if (t.GetComponent<Camera>() != null)
            {
                t.position = new Vector3(t.position.x, t.position.y, _default3DCameraPosZ);
            }
        }
        HyperConnector.PLC.CharacterController_.enabled = true;
        _obstaclesList.Clear();
        _obstaclesButtons.Clear();
        _bonusList.Clear();
        _bonusButtons.Clear();
        _decorList.Clear();
        _decorButtons.Clear();
        // Built before ClearLevel and before the virtual player is destroyed, with the same world
        // and number mapping as SaveLevel and LoadLevel.
        WorldTypes w = HyperConnector.ENV.CurrentLevelPrefab.WorldType;
        // TechnoHell with CurrentLevel 3 gives n = 23, and Jungle with 3 gives 43. FireHell and
        // Wurm use CurrentLevel as it is, and the three bosses ignore it.
        int n = w == WorldTypes.TechnoHell ? CurrentLevel + 20 : w == WorldTypes.Jungle ? CurrentLevel + 40 : w == WorldTypes.FireHellBoss ? 1 : w == WorldTypes.TehnoHellBoss ? 2 : w == WorldTypes.JungleHellBoss ? 3 : CurrentLevel;
        // The folder comes from the level prefab's PathToLevels, while SaveLevel and LoadLevel
        // spell out Main, Wurm or Boss. The two read the same file only when PathToLevels names
        // that same folder.
        var path = Application.streamingAssetsPath + "/Levels/" + HyperConnector.ENV.CurrentLevelPrefab.PathToLevels +  "/level" + n + ".xml";
        // Editor-placed copies and walls are removed before the environment builds its own objects
        // from the level.
        ClearLevel();
        Destroy(_virtualPlayer);
        if (File.Exists(path))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(XmlLevel));
            FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
            XmlLevel level = serializer.Deserialize(file) as XmlLevel;
            file.Close();
            // A file found is handed to SetCustomLevel; without one, the environment's own level
            // is built again below, since Init cleared it.
            HyperConnector.ENV.isCreateAndDestroyObjects = true;
            HyperConnector.ENV.SetCustomLevel(level);

        }
        else
        {
            Debug.Log("Can't load level at " + path);
            if (HyperConnector.ENV.Level != null) HyperConnector.ENV.SetCustomLevel(HyperConnector.ENV.Level);
        }
	}

    void Update()
    {
        // Ctrl+E toggles the editor. Init and Deactivate each expect the other to have run last,
        // since both swap the follow target and the camera state.
        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                

                if (!_isCreatorActive)
                {
                    
                    Init();
                }
                else
                {
                    Deactivate();
                }
            }
        }
        // Z is checked even when the editor is off. Cancel returns at once when no snapshot is
        // stacked or CancelObject is null.
        if (Input.GetKeyDown(KeyCode.Z))
        {
            Cancel(CancelObject);
        }
        if (_isCreatorActive)
        {
            // Translate without a Space argument moves along the virtual player's local axes, at
            // CameraMoveSpeed units per second whatever the frame rate.
            if (Input.GetKey(KeyCode.UpArrow))
            {
                _virtualPlayer.transform.Translate(Vector3.up * CameraMoveSpeed * Time.deltaTime);

            }
            if (Input.GetKey(KeyCode.DownArrow))
            {
                _virtualPlayer.transform.Translate(Vector3.down * CameraMoveSpeed * Time.deltaTime);

            }
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                _virtualPlayer.transform.Translate(Vector3.left * CameraMoveSpeed * Time.deltaTime);

            }
            if (Input.GetKey(KeyCode.RightArrow))
            {
                _virtualPlayer.transform.Translate(Vector3.right * CameraMoveSpeed * Time.deltaTime);

            }
            if (Input.GetAxis("Mouse ScrollWheel") != 0)
            { 
                var mouseScrollWheel = Input.GetAxis("Mouse ScrollWheel");
                ZoomCamera(mouseScrollWheel);

                // Each frame with wheel input also changes pan speed by 2, so zooming out slows
                // panning, down to 2, and zooming in speeds it up.
                if (mouseScrollWheel < 0)
                {
                    CameraMoveSpeed = Mathf.Max(CameraMoveSpeed - 2, 2);
                }
                else
                {
                    CameraMoveSpeed += 2;
                }

            }
            // Keypad plus and minus zoom on every frame while held, passing 1 or -1 in place of
            // the wheel value.
            if (Input.GetKey(KeyCode.KeypadPlus))
            {
                ZoomCamera(1);
            }
            if (Input.GetKey(KeyCode.KeypadMinus))
            {
                ZoomCamera(-1);
            }
            if (Input.GetKeyDown(KeyCode.T))
            {
                // T saves the layout and leaves the editor to play only this level; see
                // StartLevelTesting.
                StartLevelTesting();
            }
            if (Input.GetKeyDown(KeyCode.B))
            {
                ReSaveLevels();
            }
        }
    }
    /// <summary>
    /// Rewrites levels 1 to 50 of the current world (1 to 20 in the main worlds, which share one
    /// folder 20 numbers each) through a load then save round trip. This
    /// rewrites each file in the current XmlLevel layout and regenerates Length. Numbers without a
    /// file are saved as levels with only the currently placed objects left after ClearLevel.
    /// </summary>
    void ReSaveLevels()
    {
        for(int i = 1; i <= (HyperConnector.ENV.CurrentLevelPrefab.PathToLevels == "Main" ? 20 : 50); i++)
        {
            // LoadLevel clears the scene and reads file i, then SaveLevel writes it back under the
            // same number. CurrentLevel is left at the last number when the loop ends.
            CurrentLevel = i;
            LoadLevel();
            SaveLevel();
        }
    }
    /// <summary>
    /// Sets OnlyGenerateCurrentLevel, writes the current layout, then leaves the editor; Deactivate
    /// reads back the file for this number and passes it to SetCustomLevel.
    /// </summary>
    public void StartLevelTesting()
    {
        HyperConnector.ENV.OnlyGenerateCurrentLevel = true;
        SaveLevel();
        Deactivate();
    }

    /// <summary>
    /// Grows the main camera's orthographic size by amount × deltaTime × 300 and moves each child
    /// camera toward negative z by amount × deltaTime × 550, so both views zoom together. At
    /// deltaTime 0.02 with amount 1, that is +6 size and −11 z; a negative amount reverses both.
    /// </summary>
    private void ZoomCamera(float amount)
    {
        Camera.main.orthographicSize += amount * Time.deltaTime * 300;
        foreach (Transform t in Camera.main.transform)
        {
            if (t.GetComponent<Camera>() != null)
            {
                float z = t.position.z - (amount * Time.deltaTime * 550);
              
                t.position = new Vector3(t.position.x, t.position.y, z);
            }
        }
    }

    /// <summary>
    /// Records o as the newest undo target and pushes a snapshot: an empty GameObject with o's
    /// name, position, rotation and scale. Calling it before a change lets Cancel put these values
    /// back.
    /// </summary>
    public void AddCancel(GameObject o)
    {
        CancelsObject.AddFirst(o);
        CancelObject = o;
        GameObject cancel = new GameObject();
        cancel.name = o.name;
        cancel.transform.position = o.transform.position;
        cancel.transform.rotation = o.transform.rotation;
        cancel.transform.localScale = o.transform.localScale;
        _stackCancel.AddFirst(cancel);
    }

    /// <summary>
    /// Undoes the newest snapshot. If its name equals o's name, o gets the saved transform back.
    /// Otherwise CancelsObject is searched from its newest entry for the first object with the
    /// snapshot's name. A snapshot is destroyed and popped only when a match is found; otherwise it
    /// stays on the stack.
    /// </summary>
    public void Cancel(GameObject o)
    {
        LinkedListNode<GameObject> element = _stackCancel.First;
        if (element == null || o == null)
        {
            return;
        }
        // Names are compared, not references, so copies of one prefab, all named "X(Clone)", can
        // receive each other's snapshot.
        if (element.Value.name == o.name)
        {
            o.transform.position = element.Value.transform.position;
            o.transform.rotation = element.Value.transform.rotation;
            o.transform.localScale = element.Value.transform.localScale;
            Destroy(element.Value);
            _stackCancel.RemoveFirst();
        }
        else
        {
            LinkedListNode<GameObject> listNode = CancelsObject.First;
            // listNode advances in step with the foreach, which only limits the walk to
            // CancelsObject.Count steps.
            foreach (GameObject g in CancelsObject)
            {
                if(listNode.Value.name == element.Value.name)
                {
                    listNode.Value.transform.position = element.Value.transform.position;
                    listNode.Value.transform.rotation = element.Value.transform.rotation;
                    listNode.Value.transform.localScale = element.Value.transform.localScale;
                    Destroy(element.Value);
                    _stackCancel.RemoveFirst();
                    break;
                }
                listNode = listNode.Next;
            }
        }
        
    }
    /// <summary>
    /// Snapshot objects, newest first; AddCancel pushes onto it and Cancel pops from it.
    /// </summary>
    private LinkedList<GameObject>_stackCancel = new LinkedList<GameObject>();
    /// <summary>
    /// Objects passed to AddCancel, newest first; Cancel searches it by name.
    /// </summary>
    public LinkedList<GameObject> CancelsObject = new LinkedList<GameObject>();
    /// <summary>
    /// Object the Z key undoes; set by the latest AddCancel.
    /// </summary>
    public GameObject CancelObject;

    /// <summary>
    /// True while the pointer is inside any rect in rec. OnGUI recomputes it each call while the
    /// controls are shown.
    /// </summary>
    public bool OnGui = false;
    void OnGUI()
    {

        // Controls are hidden while WallsDraw reports isDraw, and OnGui then keeps its last value.
        if(_isCreatorActive && !_wallDraw.isDraw)
        {
            // Starts at the 130x300 panel and steps back once per control, matching the order of
            // the AddFirst calls in Init.
            LinkedListNode<Rect> element = rec.Last;
            element = element.Previous;
            if (GUI.Button(element.Value, "Save"))
            {
                SaveLevel();
            }
            element = element.Previous;
            if (GUI.Button(element.Value, "Load"))
            {
                LoadLevel();
            }
            element = element.Previous;
            if (GUI.Button(element.Value, "Clear"))
            {
                ClearLevel();
            }
            element = element.Previous;
            // TryParse writes 0 when the text is not a number, so an emptied field sets
            // CurrentLevel to 0 until digits are typed.
            int.TryParse(GUI.TextField(element.Value, CurrentLevel.ToString()), out CurrentLevel);  
            element = element.Previous;
            // When Display reports a choice, SwitchLocation restarts the editor in the selected
            // world.
            if(_worldTypeSelector.Display(element.Value))
            {
                SwitchLocation(_worldTypeSelector.WorldType);
            }

            element = element.Previous;
            // On a pick, the prefab asset's own position is moved 7 units below the virtual player
            // and then copied by Instantiate, so the copy appears there; the prefab keeps that
            // position afterwards. The copy gets Draggbale and is listed in _placedObstacles, so
            // SaveLevel writes it and ClearLevel destroys it.
            if (_bonuseMenu.Display(element.Value))
            {
                _bonuseMenu.Obst.Obstacle.transform.position = _virtualPlayer.transform.position + Vector3.down * 7;
                GameObject g = Instantiate(_bonuseMenu.Obst.Obstacle);
                g.AddComponent<Draggbale>();
                g.GetComponent<Draggbale>().LC = this;
                _placedObstacles.Add(g);
            }
            element = element.Previous;
            if (_obstacleMenu.Display(element.Value))
            {
                _obstacleMenu.Obst.Obstacle.transform.position = _virtualPlayer.transform.position + Vector3.down * 7;
                GameObject g = Instantiate(_obstacleMenu.Obst.Obstacle);
                g.AddComponent<Draggbale>();
                g.GetComponent<Draggbale>().LC = this;
                _placedObstacles.Add(g);
            }
            element = element.Previous;
            if (_decorMenu.Display(element.Value))
            {
                _decorMenu.Obst.Obstacle.transform.position = _virtualPlayer.transform.position + Vector3.down * 7;
                GameObject g = Instantiate(_decorMenu.Obst.Obstacle);
                g.AddComponent<Draggbale>();
                g.GetComponent<Draggbale>().LC = this;
                _placedObstacles.Add(g);
            }

            // The hit test walks every rect in rec from Last, including the panel and the
            // button-column rect added in Init. It stops at the first rect that holds the pointer;
            // mousePosition is in the same GUI coordinates as the rects.
            bool isOverControl = false;
            element = rec.Last;
            for(int i = 0; i < rec.Count;i++)
            {
                if (element.Value.Contains(Event.current.mousePosition))
                {
                    isOverControl = true;
                    break;
                }
                element = element.Previous;
            }
            if (isOverControl)
            {
                OnGui = true;
            }
            else
            {
                OnGui = false;
            }
        }
      
    }
    /// <summary>
    /// Writes every placed copy and custom wall as an XmlLevelElement into the file chosen from the
    /// world type and CurrentLevel, and returns the XmlLevel it wrote.
    /// </summary>
    XmlLevel SaveLevel()
    {
        XmlLevel level = new XmlLevel();
        level.LevelNumber = CurrentLevel;
        // Custom walls are appended only for the save. The last wallCount entries are removed again at the
        // end, so _placedObstacles holds only prefab copies between saves.
        int wallCount = _wallDraw.CustomObjects.Count;
        _placedObstacles.AddRange(_wallDraw.CustomObjects);
        // Every object gets a Renderer first, because the loops below read
        // GetComponent<Renderer>().bounds on each object without a null check.
        foreach (GameObject g in _placedObstacles)
        {
            if (g.GetComponent<Renderer>() == null)
            {
                g.AddComponent<MeshRenderer>();
            }

        }
        foreach (GameObject g in _placedObstacles)
        {
            XmlLevelElement l = new XmlLevelElement();
            // Instantiate appends "(Clone)", so "Rock(Clone)" is saved as "Rock", the prefab name
            // LoadLevel looks up.
            l.Name = g.name.Replace("(Clone)",string.Empty);
            l.Position = g.transform.position;
            l.Rotation = g.transform.eulerAngles;
            l.Scale = g.transform.localScale;
            // TopPoint is the world-space top corner of the renderer's bounding box.
            l.TopPoint = g.GetComponent<Renderer>().bounds.max;
            // Only custom walls store Vertices, which LoadLevel needs to rebuild a wall; prefab
            // copies are rebuilt from their name.
            if (_wallDraw.CustomObjects.Contains(g))
            {
                Debug.Log(g.name + " add to xml ");
                l.Vertices = g.GetComponent<MeshFilter>().mesh.vertices;
            }
            level.Obstacles.Add(l);

        }
        // Length spans the y range of objects carrying CustomObject. The start values make Length
        // 20 when there is no wall. Walls from y −3 to 50 give maxY 50, minY −3 and Length 53.
        // Walls lying wholly above y 10 leave minY at 10.
        float maxY = -10;
        float minY = 10;
        foreach (GameObject g in _placedObstacles)
        {
            if (g.GetComponent<Renderer>() != null && g.GetComponent<MeshFilter>() != null)
            {
                if(g.GetComponent<CustomObject>() != null)
                {
                    Debug.Log("Wall");
                    if (g.GetComponent<Renderer>().bounds.max.y > maxY)
                        maxY = g.GetComponent<Renderer>().bounds.max.y;
                    if (g.GetComponent<Renderer>().bounds.min.y < minY)
                        minY = g.GetComponent<Renderer>().bounds.min.y;
                }
            }
        }
        // Each call adds new TOP and BOTTOM child objects, at the bounds' max and min corners, to
        // every saved object.
        foreach (GameObject g in _placedObstacles)
        {
            GameObject top = new GameObject();
            top.name = "TOP";
            top.transform.position = g.GetComponent<Renderer>().bounds.max;
            top.transform.parent = g.transform;
            GameObject bottom = new GameObject();
            bottom.name = "BOTTOM";
            bottom.transform.position = g.GetComponent<Renderer>().bounds.min;
            bottom.transform.parent = g.transform;
        }
        // The distance between two points that differ only in y equals maxY − minY.
        level.Length = Vector3.Distance(new Vector3(0,maxY,0), new Vector3(0,minY,0));

        var path = Application.streamingAssetsPath + "/";
        // Main holds three worlds 20 numbers apart, so Jungle level 5 is Levels/Main//level45.xml.
        // Each boss world writes one fixed file. LoadLevel repeats this mapping and has to stay in
        // step with it.
        switch (HyperConnector.ENV.CurrentLevelPrefab.WorldType)
        {
            case WorldTypes.FireHell:
                {
                    path += "Levels/Main//" + "level" + CurrentLevel + ".xml";
                    break;
                }
            case WorldTypes.TechnoHell:
                {
                    path += "Levels/Main//" + "level" + (CurrentLevel + 20) + ".xml";
                    break;
                }
            case WorldTypes.Jungle:
                {
                    path += "Levels/Main//" + "level" + (CurrentLevel + 40) + ".xml";
                    break;
                }
            case WorldTypes.Wurm:
                {
                    path += "Levels/Wurm/" + "level" + CurrentLevel + ".xml";
                    break;
                }
            case WorldTypes.FireHellBoss:
                {
                    path += "Levels/Boss/" + "level1.xml";
                    break;
                }
            case WorldTypes.TehnoHellBoss:
                {
                    path += "Levels/Boss/" + "level2.xml";
                    break;
                }
            case WorldTypes.JungleHellBoss:
                {
                    path += "Levels/Boss/" + "level3.xml";
                    break;
                }
        }
        XmlSerializer serializer = new XmlSerializer(typeof(XmlLevel));
        // Truncate empties an existing file and Create makes a new one, so either branch ends with
        // a freshly written file; Create needs the folder to exist.
        if (File.Exists(path))
        {
            FileStream f = new FileStream(path, FileMode.Truncate, FileAccess.ReadWrite);
            XmlTextWriter w = new XmlTextWriter(f, Encoding.UTF8);
            w.Formatting = Formatting.Indented;
            serializer.Serialize(w, level);
            f.Close();
        }
        else
        {
            FileStream f = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
            XmlTextWriter w = new XmlTextWriter(f, Encoding.UTF8);
            w.Formatting = Formatting.Indented;
            serializer.Serialize(w, level);
            f.Close();
        }
        //add count count in list custom and remove from end count times in list custom objects
        int placedCount = _placedObstacles.Count;
        // With 5 prefab copies and 2 walls, placedCount is 7 and indices 6 and 5 are removed,
        // which are the walls appended above.
        for(int k = placedCount-1; k >= placedCount - wallCount; k--)
        {
            _placedObstacles.RemoveAt(k);
        }
        return level;
    }
    /// <summary>
    /// Replaces the scene's editor objects with those in the file for the current world and number.
    /// A missing file leaves the scene cleared and is only logged.
    /// </summary>
    void LoadLevel()
    {
        ClearLevel();
        var path = Application.streamingAssetsPath + "/";
        switch (HyperConnector.ENV.CurrentLevelPrefab.WorldType)
        {
            case WorldTypes.FireHell:
                {
                    path += "Levels/Main//" + "level" + CurrentLevel + ".xml";
                    break;
                }
            case WorldTypes.TechnoHell:
                {
                    path += "Levels/Main//" + "level" + (CurrentLevel + 20) + ".xml";
                    break;
                }
            case WorldTypes.Jungle:
                {
                    path += "Levels/Main//" + "level" + (CurrentLevel + 40) + ".xml";
                    break;
                }
            case WorldTypes.Wurm:
                {
                    path += "Levels/Wurm/" + "level" + CurrentLevel + ".xml";
                    break;
                }
            case WorldTypes.FireHellBoss:
                {
                    path += "Levels/Boss/" + "level1.xml";
                    break;
                }
            case WorldTypes.TehnoHellBoss:
                {
                    path += "Levels/Boss/" + "level2.xml";
                    break;
                }
            case WorldTypes.JungleHellBoss:
                {
                    path += "Levels/Boss/" + "level3.xml";
                    break;
                }
        }
        if (File.Exists(path))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(XmlLevel));
            FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
            XmlLevel level = serializer.Deserialize(file) as XmlLevel;
            file.Close();
            // Each name is looked up in obstacles, then bonuses, then decorations, and the first
            // match wins.
            foreach (var element in level.Obstacles)
            {
                GameObject prefab = _obstaclesList.Find(x => x.name == element.Name);
                if (prefab == null)
                {
                    prefab = _bonusList.Find(x => x.name == element.Name);
                }
                if (prefab == null)
                {
                    prefab = _decorList.Find(x => x.name == element.Name);
                }
                
                // Any name that matches no prefab is rebuilt as a polygon wall from Vertices. This
                // includes a prefab removed or renamed since the level was saved.
                if (prefab == null)//custom obstacle
                {
                    GameObject g = new GameObject();
                    CustomObject c = g.AddComponent<CustomObject>();
                    c.Init(_wallDraw.WallTextures, _wallDraw.WallConerTexture, 0);
                    c.SetVertexes(element.Vertices);
                    c.CreateObject(Hell_Wall_Variants.Polygon, "Polygon", false);
                    g.name = element.Name;
                    g.transform.position = element.Position;
                    g.transform.rotation = Quaternion.Euler(element.Rotation);
                    g.transform.localScale = element.Scale;
                    g.AddComponent<Draggbale>().LC = this;
                    // Walls go into CustomObjects, not _placedObstacles, which is how SaveLevel
                    // tells them apart.
                    _wallDraw.CustomObjects.Add(g);
                }
                else
                {
                    // The prefab asset's transform is set to the saved values so Instantiate
                    // copies them, then its rotation and scale are put back; its position stays at
                    // the saved value.
                    var actRotation = prefab.transform.rotation;
                    var actScale = prefab.transform.localScale;
                    prefab.transform.position = element.Position;
                    prefab.transform.rotation = Quaternion.Euler(element.Rotation);
                    prefab.transform.localScale = element.Scale;
                    GameObject g = Instantiate(prefab);
                    g.AddComponent<Draggbale>().LC = this;
                    _placedObstacles.Add(g);
                    prefab.transform.rotation = actRotation;
                    prefab.transform.localScale = actScale;
                }
            }
        }
        else
        {
            Debug.Log("No Level " + CurrentLevel);
        }
    }
    /// <summary>
    /// Destroys and forgets all placed copies and custom walls. Destroy takes effect at the end of
    /// the frame, so clearing the lists right away drops the references at once.
    /// </summary>
    void ClearLevel()
    {
        Debug.Log("Clear Level!");
        foreach (GameObject g in _placedObstacles)
        {
            Destroy(g);
        }
        _placedObstacles.Clear();
        foreach (GameObject g in _wallDraw.CustomObjects)
        {
            Debug.Log("destroy wall " + g.name);
            Destroy(g);
        }
        _wallDraw.CustomObjects.Clear();
    }
    /// <summary>
    /// Removes o from whichever list owns it and destroys it. An object in neither list is only
    /// logged and left in the scene.
    /// </summary>
    public void RemoveObstacle(GameObject o)
    {
        if (_placedObstacles.Contains(o))
        {
            _placedObstacles.Remove(o);
            Destroy(o);

        }
        else if (_wallDraw.CustomObjects.Contains(o))//remove custom object
        {
            _wallDraw.CustomObjects.Remove(o);
            Destroy(o);

        }
        else
        {
            Debug.Log("Gameobject " + o.name + " not in a list? can't delete!");
        }
    }

    /// <summary>
    /// Runs only when the environment accepts the new world. Deactivate ends the session and Init
    /// starts a new one, rebuilding the menus from CurrentLevelPrefab's lists as they are then.
    /// </summary>
    private void SwitchLocation(WorldTypes w)
    {
        if (HyperConnector.ENV.SetLocation(w))
        {
            Deactivate();
            Init();
        }
    }
}

/// <summary>
/// Pairs one prefab with a fixed screen rect. The rect is copied at construction, so later changes
/// to the caller's Rect do not move the button.
/// </summary>
public class ObstacleButtonCreator
{

    public GameObject Obstacle;
    private Rect _rect;

    public ObstacleButtonCreator(Rect rect, GameObject obstacle)
    {
        _rect = rect;
        Obstacle = obstacle;
    }

    /// <summary>
    /// Draws an IMGUI button labelled with the prefab's name and returns true on the event in which
    /// it is clicked.
    /// </summary>
    public bool Dispaly()
    {
        return GUI.Button(_rect, Obstacle.name);
    }


}
