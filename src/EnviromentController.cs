/*
 * Builds and runs one vertical level environment. It picks a world prefab from the player's saved
 * world, spawns the player character inside a hanging cage, loads a level from XML, instantiates
 * that level's obstacles, bonuses, decorations and polygon walls below a start point, and stacks
 * parallax background layers. Start reads shared player state through HyperConnector and decides
 * whether to load a level. SetChoicedLevel and SetCustomLevel reset an obstacle cursor, and Update
 * then calls CreateNextObstacle each frame while isCreateAndDestroyObjects is set and a Level
 * exists. World switching steps around the fixed _worldSwitches ring, and character switching
 * replaces the cage and character behind a one-second lockout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using UnityEngine.UI;
using System;

public class EnviromentController : MonoBehaviour {

    private const float _GENERATE_NEW_OBSTACLE_OFFSET = -600;
    /// <summary>
    /// Margin used by RemoveNextObstacle: the first obstacle is dropped once its position minus its
    /// renderer height lies more than 20 units above the camera.
    /// </summary>
    private const float _DESTROY_OBSTACLE_OFFSET = 20;

    /// <summary>
    /// When true, Start chooses the prefab from the player's current world, spawns the character
    /// and builds the background; environments made by CreateNewEnviroment get their settings from
    /// Init instead.
    /// </summary>
    public bool IsMainEnviroment = false;

    public Transform EnviromentTransform;
    public Vector3 EnviromentStartPos;
    /// <summary>
    /// Lowest y of any spawned obstacle or wall; CreateNextObstacle only ever lowers it, and
    /// SetCustomLevel resets it to 0.
    /// </summary>
    public float LowPointOfLevel;

    /// <summary>
    /// Set by CreateNewEnviroment to the controller it creates.
    /// </summary>
    public EnviromentController Sublevel;

    public ToggleGroup Dots;

    public List<LevelPrefab> LevelPrefabs = new List<LevelPrefab>();
    /// <summary>
    /// Backing field for CurrentLevelPrefab; Start, SetChoicedLevel, the switch coroutines and
    /// SetLocation replace it.
    /// </summary>
    public LevelPrefab _currentLevelPrefab;
    public LevelPrefab CurrentLevelPrefab { get { return _currentLevelPrefab; } }

    /// <summary>
    /// Copied from the prefab in CreateParalax and handed to CustomObject.Init, so polygon walls
    /// use the current world's textures.
    /// </summary>
    private List<Texture2D> WallTextures = new List<Texture2D>();
    private Texture2D WallConerTExture;

    private List<GameObject> _parallaxLayers = new List<GameObject>();

    /// <summary>
    /// Template objects from the current prefab, looked up by name in CreateNextObstacle; the live
    /// copies go into _obstacles.
    /// </summary>
    public List<GameObject> _listOfObstacles = new List<GameObject>();
    List<GameObject> _listOfBonuces = new List<GameObject>();
    List<GameObject> _listOfDecor = new List<GameObject>();
    /// <summary>
    /// Live spawned objects in creation order; RemoveNextObstacle pops from the front and
    /// ClearCustomLevel destroys them all.
    /// </summary>
    public List<GameObject> _obstacles = new List<GameObject>();
    public List<GameObject> Obstacles { get { return _obstacles; } }
    Transform _cameraTransfrom;
    GameObject _obstaclesTransform;
    public GameObject ObstaclesTransform { get { return _obstaclesTransform; } }

    public GameObject Cage;
    public GameObject CageEnvironment;
    public List<GameObject> Characters = new List<GameObject>();
    public GameObject Cain;
    /// <summary>
    /// Cleared by SwitchCharacter and RecReateCurrentCharacter and set again by WaitSwitch one
    /// second later, so a switch cannot start while the previous one is in progress.
    /// </summary>
    private bool _enableSwitch = true;
    private GameObject _currentCage;
    private GameObject _currentCageEnvironment;
    public GameObject _currentCain;
    private GameObject _currentCharacter;

    /// <summary>
    /// Index into Characters of the character now in the cage; Start matches it to the saved
    /// character, and SwitchCharacter wraps it around the list.
    /// </summary>
    public int Character_id;
    float _characterYPositionOffset = 7;

    [HideInInspector]
    public bool isCreateAndDestroyObjects = true;

    float _maxDistanceY;

    int _customLevelNumber;
    /// <summary>
    /// The setter also writes PlayerInfo.CurrentLevel, so shared player state follows every
    /// assignment.
    /// </summary>
    private int CustomLevelNumber {
        get { return _customLevelNumber; }
        set {
            _customLevelNumber = value;
            HyperConnector.PLC.PlayerInfo.CurrentLevel = value;
        }
    }
    [HideInInspector]
    public int DefaultLevel = 1;
    [HideInInspector]
    public List<TextureInScences> Textures = new List<TextureInScences>();
    public bool OnlyGenerateCurrentLevel;
    /// <summary>
    /// Filled by WWWreturn and emptied by SetChoicedLevel.
    /// </summary>
    List<XmlLevel> _levels = new List<XmlLevel>();
    List<XmlLevel> _levelsEasy = new List<XmlLevel>();
    public XmlLevel Level;

    /// <summary>
    /// Ends the loop in CreateNextObstacle; set after a full pass through Level.Obstacles and while
    /// SetChoicedLevel is replacing the level.
    /// </summary>
    bool _stop_create_obstacles = false;
    /// <summary>
    /// Cursor into Level.Obstacles: the element to spawn next and its index.
    /// </summary>
    XmlLevelElement _nextCustomObstacle;
    int _nextelementId;

    /// <summary>
    /// Vertical offset added to every spawned element's y; it drops by Level.Length after each full
    /// pass, so a later pass lands below the previous one.
    /// </summary>
    float _blockShift = 0;

    /// <summary>
    /// Order used by SwitchLocation; stepping right from Angel (index 3) gives 4, which wraps to 0
    /// (FireHell).
    /// </summary>
    List<WorldTypes> _worldSwitches = new List<WorldTypes> { WorldTypes.FireHell, WorldTypes.TechnoHell, WorldTypes.Jungle, WorldTypes.Angel };

    [HideInInspector] public SublevelEnter LevelEnter;
    [HideInInspector] public Material WallMaterial;
    [HideInInspector] public Material BlueMat;
    [HideInInspector]
    public Material ParallaxTexture;

    private void Start() {
		
        Debug.Log("ENVIRONMENT CONTROLLER START");
        // Cached for RemoveNextObstacle, which compares obstacle heights with the camera's y.
        _cameraTransfrom = Camera.main.transform;
        WallMaterial = new Material(Shader.Find("Custom/Color"));
        WallMaterial.color = new Color(0, 0, 0);
        BlueMat = new Material(Shader.Find("Custom/Color"));
        BlueMat.color = new Color(0, 255, 255);
        Character_id = 0;
      

        // Counts Character_id up to the first entry whose CharacterController_ type equals the
        // saved character; the loop variable itself is not read. If nothing matches, Character_id
        // ends equal to Characters.Count.
        foreach (GameObject c in Characters) {

			if (Characters[Character_id].GetComponent<CharacterController_>().CharacterType == HyperConnector.PLC.PlayerInfo.CurrentCharacter) {

				Debug.Log(Character_id + "  ID "+Characters[Character_id].GetComponent<CharacterController_>().CharacterType + "  TYPE");

                break;
            }
            Character_id++;
        }
       
        // Only the main environment picks its prefab here; other environments got
        // _currentLevelPrefab from Init before Start ran.
        if (IsMainEnviroment) {
            _currentLevelPrefab = LevelPrefabs.Find(x => x.WorldType == HyperConnector.PLC.PlayerInfo.CurrentWorld);
            CreateCharacter(Character_id);
            CreateBackGround();
        }
        // Empty container that every spawned obstacle is parented to, named after the environment.
        _obstaclesTransform = new GameObject();
        _obstaclesTransform.name = EnviromentTransform.name + " Obstacles";
        _currentCage = Cage;
        // Random.Range with ints excludes the upper bound, so Wurm picks level 1, 2, 3 or 4.
        if (_currentLevelPrefab.WorldType == WorldTypes.Wurm) {
            Debug.Log("Create wurm level");
            SetChoicedLevel(UnityEngine.Random.Range(1, 5).ToString());
        } else {
            // Looks up the chain already in the scene by the template's name when no instance has
            // been assigned.
            if (_currentCain == null) {
                _currentCain = GameObject.Find(Cain.name);
            }
            _currentCageEnvironment = CageEnvironment;
            // Hidden until a level is chosen; SetChoicedLevel shows them again for worlds other
            // than Wurm.
            ShowChainCage(false);

            // Start loads a level only when the reload flag is set; otherwise no level is loaded
            // here.
            if (HyperConnector.PLC.PlayerInfo.reload_level) {
				 
                Debug.Log(HyperConnector.PLC.PlayerInfo.curent_level_number.ToString());
                // During a boss run, the prefab switches to the boss prefab of the saved world;
                // worlds without a case keep their prefab.
                if (HyperConnector.PLC.PlayerInfo.boss_play) {
                    switch (HyperConnector.PLC.PlayerInfo.CurrentWorld) {
                        case WorldTypes.FireHell :
                              _currentLevelPrefab = LevelPrefabs.Find(x => x.WorldType == WorldTypes.FireHellBoss);
                              
                            break;

                        case WorldTypes.TechnoHell:
                            _currentLevelPrefab = LevelPrefabs.Find(x => x.WorldType == WorldTypes.TehnoHellBoss);
                           
                            break;
                        case WorldTypes.Jungle :
                            _currentLevelPrefab = LevelPrefabs.Find(x => x.WorldType == WorldTypes.JungleHellBoss);
                            break;
                        
                    }
                }
                SetChoicedLevel(HyperConnector.PLC.PlayerInfo.curent_level_number.ToString());
            }
        }
    }

    /// <summary>
    /// Runs every frame, but CreateNextObstacle returns at once while _stop_create_obstacles is
    /// set, so objects are only created right after a level or pass is reset.
    /// </summary>
    private void Update() {
        if (isCreateAndDestroyObjects && Level!=null) {
			CreateNextObstacle();
        }
    }

    /// <summary>
    /// CreateNewEnviroment calls this right after AddComponent, so the values are in place before
    /// this instance's Start runs.
    /// </summary>
    public void Init(bool is_main_enviroment, Vector3 start_pos, LevelPrefab level_prafab, Transform enviroment_transform) {
        IsMainEnviroment = is_main_enviroment;
        EnviromentStartPos = start_pos;
        _currentLevelPrefab = level_prafab;
        EnviromentTransform = enviroment_transform;
    }

    /// <summary>
    /// For non-Wurm worlds the number also selects the world: 1–19 gives FireHell, 21–39
    /// TechnoHell, and 41–59 Jungle, so "25" loads Levels/Main/level25 with the TechnoHell prefab.
    /// 20, 40 and 60 or more keep the current prefab. int.Parse throws on text that is not a
    /// number.
    /// </summary>
    public void SetChoicedLevel(string level_number) {
		if (_currentLevelPrefab.WorldType != WorldTypes.Wurm) {
			int level_num = int.Parse(level_number);
			if (level_num >= 1 && level_num < 20) {
				if (_currentLevelPrefab.WorldType != WorldTypes.FireHell) {
					_currentLevelPrefab = LevelPrefabs.Find(x => x.WorldType == WorldTypes.FireHell);
				}
			} else if (level_num >= 21 && level_num < 40) {
				if (_currentLevelPrefab.WorldType != WorldTypes.TechnoHell) {
					_currentLevelPrefab = LevelPrefabs.Find(x => x.WorldType == WorldTypes.TechnoHell);
				}
			} else if (level_num >= 41 && level_num < 60) {
				if (_currentLevelPrefab.WorldType != WorldTypes.Jungle) {
					_currentLevelPrefab = LevelPrefabs.Find(x => x.WorldType == WorldTypes.Jungle);
				}
			} 
		}
		LevelPrefab TypedWorld = _currentLevelPrefab;
        if (TypedWorld.WorldType != WorldTypes.Wurm) {
            ShowChainCage(true);
        }
        // Halts spawning while the level, lists and cursor are being replaced.
        _stop_create_obstacles = true;
        XmlLevel l = new XmlLevel();
        string w_path = "";
        string l_path = "";
        string l_path1 = "";
        Debug.Log("TELEPOOOORT" + TypedWorld.WorldType);
        Debug.Log(level_number);
        // The three main worlds share one folder keyed by number; boss worlds ignore the number
        // and load a fixed file.
        switch (TypedWorld.WorldType) {
            case WorldTypes.FireHell:
                l_path = "Levels/Main/level" + level_number;
                break;
            case WorldTypes.TechnoHell:
                l_path = "Levels/Main/level" + level_number;
                break;
            case WorldTypes.Jungle:
			 l_path = "Levels/Main/level" + level_number;
			break;
            case WorldTypes.Wurm:
                l_path= "Levels/Wurm/level" + level_number;
                break;
            case WorldTypes.FireHellBoss:
                l_path = "Levels/Boss/level1";
                break;
            case WorldTypes.TehnoHellBoss:
                l_path = "Levels/Boss/level2";
                break;
            case WorldTypes.JungleHellBoss:
                l_path = "Levels/Boss/level3";
                break;
		}
        Debug.Log("LEVEL PATH " + l_path);
        // Outside Android this reads StreamingAssets/<path>.xml directly with XmlSerializer; when
        // the file is missing, l stays a new empty XmlLevel and only a log line is written.
        if (Application.platform != RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
             w_path = Application.streamingAssetsPath + "/";
            l_path1 = w_path + l_path + ".xml";
            
            if (File.Exists(l_path1)) {
                XmlSerializer xmls = new XmlSerializer(typeof(XmlLevel));
                FileStream file = new FileStream(l_path1, FileMode.Open, FileAccess.Read);
                XmlLevel serializedXML = xmls.Deserialize(file) as XmlLevel;
                file.Close();
                l = serializedXML;
            } else {
                Debug.Log("No Level " + l_path1);
            }
        } else {
            // This path has no ".xml" extension because it is passed to the Resources-based
            // loader.
            l_path1 = l_path;
            XmlLevel serializedXML = Utilities.DeserializeFromResources<XmlLevel>(l_path1);
            l = serializedXML;
        }

		// Stored in PlayerInfo.cashedLevel and read back into Level, so other code sees the same
		// loaded level.
		HyperConnector.PLC.PlayerInfo.cashedLevel = l;
        // Name lookups in CreateNextObstacle now use the new prefab's templates.
        _listOfObstacles = TypedWorld.Obstacles;
        _listOfBonuces = TypedWorld.Bonuses;
        _listOfDecor = TypedWorld.Decoration;
        _levels.Clear();
        Debug.Log(" CustomLevelNumber" + CustomLevelNumber);
		Level = HyperConnector.PLC.PlayerInfo.cashedLevel;
        _nextCustomObstacle = Level.Obstacles[0];
        foreach (GameObject g in _parallaxLayers) {
            Destroy(g);
        }
        _parallaxLayers.Clear();
        // ClearCustomLevel destroys old obstacles and turns isCreateAndDestroyObjects off, so it
        // must run before the flags below switch spawning back on.
        ClearCustomLevel();
        CreateParalax();
        // Resets the cursor and offset; the next Update spawns one full pass of the new level.
        _nextelementId = 0;
        _blockShift = 0;
        _stop_create_obstacles = false;
        isCreateAndDestroyObjects = true;
        HyperConnector.GUI.PitLordIconShow(HyperConnector.MC.MainMenu.transform);

		HyperConnector.RC.SetDialog(level_number);
    }

    /// <summary>
    /// Needs _currentCain and _currentCageEnvironment to be set, as Start does before it first
    /// calls this.
    /// </summary>
    public void ShowChainCage(bool value) {
        _currentCain.SetActive(value);
        _currentCageEnvironment.SetActive(value);
    }
    
    /// <summary>
    /// Loads level files one by one into _levels, then selects the entry for CustomLevelNumber and
    /// starts spawning.
    /// </summary>
    IEnumerator WWWreturn() {
        string path = Path.Combine(Application.streamingAssetsPath, "/Levels/" + _currentLevelPrefab.PathToLevels);
        WWW www = new WWW(path);
        yield return www;

        int level_count = (Path.Combine(Application.streamingAssetsPath, "/Levels/" + _currentLevelPrefab.PathToLevels)).Length;
        if (level_count < 1) {
            Debug.LogWarning("No Levels At Path " + path);
        }
        for (int i = 1; i < level_count + 1; i++) {
            string levpath = Path.Combine(Application.streamingAssetsPath, "/Levels/" + _currentLevelPrefab.PathToLevels + "/level" + i + ".xml");
            www = new WWW(levpath);
            yield return www;

            XmlSerializer xmls = new XmlSerializer(typeof(XmlLevel));
            FileStream fs = new FileStream(www.text, FileMode.Open, FileAccess.Read);
            XmlLevel l = xmls.Deserialize(fs) as XmlLevel;
            fs.Close();
            _levels.Add(l);

        }
        // CustomLevelNumber is 1-based, so level 1 is index 0; the loaded level's own LevelNumber
        // then overwrites it.
        Level = _levels[CustomLevelNumber - 1];
        CustomLevelNumber = Level.LevelNumber;
        _nextCustomObstacle = Level.Obstacles[0];
        CreateNextObstacle();
    }

    /// <summary>
    /// Reuses an existing child named Background if there is one; otherwise creates it 30 units
    /// behind the environment on the BackGround sorting layer. Nothing happens when the prefab has
    /// no background sprite.
    /// </summary>
    private void CreateBackGround() {
        if (_currentLevelPrefab.Background != null) {
            if (EnviromentTransform.FindChild("Background")) {
                EnviromentTransform.FindChild("Background").gameObject.GetComponent<SpriteRenderer>().sprite = _currentLevelPrefab.Background;
            } else {
                GameObject back_go = new GameObject("Background");
                back_go.transform.parent = EnviromentTransform;
                back_go.transform.position = new Vector3(EnviromentTransform.position.x,
                                                      EnviromentTransform.position.y,
                                                      EnviromentTransform.position.z + 30);
                SpriteRenderer back_sr = back_go.AddComponent<SpriteRenderer>();
                back_sr.sprite = _currentLevelPrefab.Background;
                back_sr.sortingLayerName = "BackGround";
            }
        }
    }

    private void CreateParalax() {
		Debug.Log("CreatePARALAXX");
        // Wall textures are copied here, so CreateParalax must run before polygon walls are
        // spawned for a new prefab.
        WallTextures = _currentLevelPrefab.WallTextures;
        WallConerTExture = _currentLevelPrefab.WallConerTexture;

        CreateBackGround();
		// Only FireHell and TechnoHell change the camera's clear color; other worlds keep the
		// current one.
		if (HyperConnector.PLC.PlayerInfo.CurrentWorld == WorldTypes.FireHell)
		{
			Camera.main.backgroundColor = new Color(0.443f, 0.121f, 0.047f);
		}else if (HyperConnector.PLC.PlayerInfo.CurrentWorld == WorldTypes.TechnoHell )
		{
			Camera.main.backgroundColor = new Color(0.203f,0.392f,0.521f);
		}
		float layers_y_offset = 30;

        int i = 0;
        foreach (ParallaxLayerPrefab p in _currentLevelPrefab.ParallaxLayers) {
            // Each layer is placed at z 15 - i, so layer 0 sits at z 15, layer 1 at 14, and later
            // layers sit nearer the camera.
            _parallaxLayers.Add(CreateParallaxLayer(new Vector3(0, 0, 15 - i) + EnviromentStartPos, p.SpriteLayerName, p.Speed, layers_y_offset, p.ParallaxLayerSprites, p.ParallaxSideTexture,p.MusicGroup, p.PartsOverlapSize,p.TranspositionTriggerOffsetY,p.Rotation));
            i += 1;
        }
    }

    /// <summary>
    /// Builds one Parallaxer layer made of four stacked parts and hands them to a
    /// ParallaxLayerManager. Each part is a new sprite object or, when musicGroup has prefabs, a
    /// random instance of one of them moved down 80 units. Parts step downward by the rendered
    /// height or by PartsOverapSize.
    /// </summary>
    private GameObject CreateParallaxLayer(Vector3 pos, string sortin_layer_name, float parallax_speed_mult, float start_pos_y_shift, List<Sprite> sprites, Texture2D side_texture,List <GameObject> musicGroup, float PartsOverapSize,float TRANSPOSITION,bool rotation_sprite) {
		Debug.Log("CreatePARALAXX LAYERS");
        GameObject parallayxer = new GameObject();
        parallayxer.name = sortin_layer_name;
        parallayxer.transform.position = pos;
        parallayxer.transform.parent = EnviromentTransform;
        parallayxer.AddComponent<Parallaxer>().SpeedMultiplayer = parallax_speed_mult;

        List<GameObject> parallax_parts = new List<GameObject>();
        for (int i = 0; i < 4; i++) {
			
            GameObject parallax_part = new GameObject();
            
            if (musicGroup.Count != 0) {
                Destroy(parallax_part);
                parallax_part = Instantiate(musicGroup[UnityEngine.Random.Range(0, musicGroup.Count)]);
                
            }
            // The y placement differs by mode: rotated layers use y - shift + TRANSPOSITION,
            // others use y + shift. With the start shift of 30 and no rotation, the first part
            // sits 30 units above the layer.
            if (rotation_sprite) {
                parallax_part.transform.position = new Vector3(parallayxer.transform.position.x,
                                                    parallayxer.transform.position.y - start_pos_y_shift+TRANSPOSITION,
                                                    parallayxer.transform.position.z);
            } else {
                parallax_part.transform.position = new Vector3(parallayxer.transform.position.x,
                                                    parallayxer.transform.position.y + start_pos_y_shift,
                                                    parallayxer.transform.position.z);
            }
            if (musicGroup.Count != 0) {
				parallax_part.transform.position = parallax_part.transform.position - new Vector3(0,80,0);
            }
            parallax_part.transform.parent = parallayxer.transform;
            if (rotation_sprite) {
                float z_rot;
                // Tilts the part by up to 30 degrees either way: 330–360 on one coin flip and 0–30
                // on the other.
                int znak_rot = UnityEngine.Random.Range(0, 2);
                if (znak_rot == 1) {
                    z_rot = UnityEngine.Random.Range(360f, 330f);
                } else {
                    z_rot = UnityEngine.Random.Range(0f, 30f);
                }
                parallax_part.transform.rotation = Quaternion.Euler(new Vector3(0, 0, z_rot));
                parallax_part.AddComponent<ParallaxObjectTiling>();

            }
            parallax_part.name = parallayxer.name + " part " + i;
            if (musicGroup.Count == 0) {
                
                SpriteRenderer sr_part = parallax_part.AddComponent<SpriteRenderer>();
                // Layers faster than 1 are drawn on Default with order 10, in front of layers that
                // keep their own sorting layer at order 0.
                if (parallax_speed_mult > 1) {
                    sr_part.sortingLayerName = "Default";
                    sr_part.sortingOrder = 10;
                } else {
                    sr_part.sortingLayerName = sortin_layer_name;
                    sr_part.sortingOrder = 0;
                }
                sr_part.sprite = sprites[UnityEngine.Random.Range(0, sprites.Count)];
            }
            // An overlap of exactly 1 means "use the part's rendered height"; any other value is
            // the fixed step. For example, a step of 20 places parts at +30, +10, -10 and -30.
            if (PartsOverapSize == 1) {
                start_pos_y_shift -= parallax_part.GetComponent<Renderer>().bounds.size.y;
            } else {
                start_pos_y_shift -= PartsOverapSize;
            }
            if (side_texture != null) {
                CreateParallaxSides(parallax_part, side_texture, 1);
                CreateParallaxSides(parallax_part, side_texture, 2);
            }
            parallax_parts.Add(parallax_part);
        }
        ParallaxLayerManager plm = parallayxer.AddComponent<ParallaxLayerManager>();
        plm.MusicGroups = musicGroup;
        plm.ParallaxLayerParts = parallax_parts;
        plm.PartsOverlapSize = PartsOverapSize;
        plm._TRANSPOSITION_TRIGGERING_Y_OFFSET = TRANSPOSITION;
        return parallayxer;
    }

    /// <summary>
    /// Adds two square quads, each as wide as the part is tall, to the left and right of the part.
    /// The offset is (width/2 + height/2) × multiplier, so a 10×6 part with multiplier 1 gets quads
    /// centred 8 units out, spanning 5 to 11, next to its edge at 5. The part needs a
    /// SpriteRenderer to copy the sorting from.
    /// </summary>
    private void CreateParallaxSides(GameObject parallax_part, Texture2D texture, int pos_multylayer = 1) {
        float _start_pos_x = (parallax_part.GetComponent<Renderer>().bounds.size.x/2 + parallax_part.GetComponent<Renderer>().bounds.size.y/2 )* pos_multylayer;
        Vector3 pos_left_side = new Vector3(parallax_part.transform.position.x - _start_pos_x,
                                            parallax_part.transform.position.y,
                                            parallax_part.transform.position.z);
        GameObject left_side = CustomObject.CreateQuad(
                                pos_left_side,
                                parallax_part.GetComponent<Renderer>().bounds.size.y,
                                parallax_part.GetComponent<Renderer>().bounds.size.y,
                                texture,
                                parallax_part.name + " left side");
        left_side.transform.parent = parallax_part.transform;
        SortingLayerController left_sortLC = left_side.AddComponent<SortingLayerController>();
        left_sortLC.SortingLayerName = parallax_part.GetComponent<SpriteRenderer>().sortingLayerName;
        // One below the part's order, so the sides draw behind it.
        left_sortLC.SortingOrder = parallax_part.GetComponent<SpriteRenderer>().sortingOrder - 1;
        Vector3 pos_right_side = new Vector3(parallax_part.transform.position.x + _start_pos_x,
                                            parallax_part.transform.position.y,
                                            parallax_part.transform.position.z);
        GameObject right_side = CustomObject.CreateQuad(
            pos_right_side,
            parallax_part.GetComponent<Renderer>().bounds.size.y,
            parallax_part.GetComponent<Renderer>().bounds.size.y,
            texture,
            parallax_part.name + " right side");
        right_side.transform.parent = parallax_part.transform;
        SortingLayerController rigth_sortLC = right_side.AddComponent<SortingLayerController>();
        rigth_sortLC.SortingLayerName = parallax_part.GetComponent<SpriteRenderer>().sortingLayerName;
        rigth_sortLC.SortingOrder = parallax_part.GetComponent<SpriteRenderer>().sortingOrder - 1;
    }
    /// <summary>
    /// Spawns elements from the cursor until the stop flag is set. Each name is looked up in the
    /// obstacle, bonus and decoration templates in that order, and the first match wins. An
    /// unmatched element with vertices becomes a polygon wall, and anything else is logged and
    /// skipped.
    /// </summary>
    private void CreateNextObstacle() {
        while (!_stop_create_obstacles) {
            GameObject g = _listOfObstacles.Find(x => x.name == _nextCustomObstacle.Name);
            if (g == null) {
                g = _listOfBonuces.Find(x => x.name == _nextCustomObstacle.Name);
            }
            if (g == null) {
                g = _listOfDecor.Find(x => x.name == _nextCustomObstacle.Name);
            }
            if (g != null) {
                g.name = _nextCustomObstacle.Name;

                // The template itself is posed before cloning, so its rotation and scale are saved
                // here and restored after Instantiate; its position is left at the last element's.
                Quaternion rot = g.transform.rotation;
                Vector3 origin_scale = g.transform.localScale;

                // Level coordinates are offset by the pass shift on y and then by the
                // environment's start point.
                g.transform.position = new Vector3(_nextCustomObstacle.Position.x, _nextCustomObstacle.Position.y + _blockShift, _nextCustomObstacle.Position.z) + EnviromentStartPos;
                g.transform.rotation = Quaternion.Euler(_nextCustomObstacle.Rotation);
                g.transform.localScale = _nextCustomObstacle.Scale;
                if (g.transform.position.y < LowPointOfLevel) {
                    LowPointOfLevel = g.transform.position.y;
                }
                GameObject c = Instantiate(g);
                c.transform.parent = _obstaclesTransform.transform;
                // Instantiate adds "(Clone)" to the name, so this counts copies of the template
                // named Coin.
                if (c.name == "Coin(Clone)") {
                    HyperConnector.PLC.PlayerInfo.all_coin_count++;
                }
                _obstacles.Add(c);

                g.transform.rotation = rot;
                g.transform.localScale = origin_scale;

            } else if (_nextCustomObstacle.Vertices != null && _nextCustomObstacle.Vertices.Length > 0) {
                GameObject g1 = new GameObject();
                CustomObject co = g1.AddComponent<CustomObject>();
                co.Init(WallTextures, WallConerTExture, 0);
                co.SetVertexes(_nextCustomObstacle.Vertices);
                co.CreateObject(0, "Polygon", false);
                g1.name = _nextCustomObstacle.Name;
                g1.transform.position = new Vector3(_nextCustomObstacle.Position.x, _nextCustomObstacle.Position.y + _blockShift, _nextCustomObstacle.Position.z) + EnviromentStartPos;
                g1.transform.rotation = Quaternion.Euler(_nextCustomObstacle.Rotation);
                g1.transform.localScale = _nextCustomObstacle.Scale;
                g1.transform.parent = _obstaclesTransform.transform;
                // Only the children built by CustomObject get the Wall layer; the parent g1 keeps
                // its layer.
                foreach (Transform child in g1.transform) {
                    child.gameObject.layer = LayerMask.NameToLayer("Wall");
                }
                if (g1.transform.position.y < LowPointOfLevel) {
                    LowPointOfLevel = g1.transform.position.y;
                }
                _obstacles.Add(g1);

                // Only the builder component is removed; the generated mesh children stay.
                Destroy(co);
            } else {
                Debug.LogWarning("Can't create " + _nextCustomObstacle.Name);
            }
            _nextelementId++;
            // After the last element, ordinary levels rewind the cursor, move the next pass down
            // by Level.Length (for example, 100 puts pass two at y - 100) and stop. The
            // WurmSublocation prefab stops and leaves the loop at once.
            if (_nextelementId >= Level.Obstacles.Count) {

                if (_currentLevelPrefab.name != "WurmSublocation") {
                    _nextelementId = 0;
                    _blockShift -= Level.Length;
                    _stop_create_obstacles = true;
                } else {
                    _stop_create_obstacles = true;
                    break;
                }
            }
            // For ordinary levels this reloads element 0 so the cursor is ready, and the loop then
            // exits on the stop flag.
            _nextCustomObstacle = Level.Obstacles[_nextelementId];
        }
    }

    private void RemoveNextObstacle() {
        // Only the front object's child renderer is checked, once; the loop then removes front
        // entries while each one lies entirely above the camera plus the margin.
        if (_obstacles[0].GetComponentInChildren<Renderer>()) {
            while (_obstacles[0].transform.position.y - _obstacles[0].GetComponentInChildren<Renderer>().bounds.size.y
                > _cameraTransfrom.position.y + _DESTROY_OBSTACLE_OFFSET) {
                // Objects with a WurmObstacle are dropped from the list but not destroyed.
                if (_obstacles[0].GetComponent<WurmObstacle>() == null) {
                    Destroy(_obstacles[0]);
                }
                _obstacles.RemoveAt(0);
            }
        }
    }

    public void DestroyCharacter() {
        Destroy(_currentCharacter);
    }

    /// <summary>
    /// Replaces the level with the given one and spawns a full pass immediately, rather than
    /// waiting for Update. ClearCustomLevel leaves isCreateAndDestroyObjects off, so Update adds
    /// nothing afterwards.
    /// </summary>
    public void SetCustomLevel(XmlLevel l) {
        Debug.Log("SET CUSTOM LEVEL");
        ClearCustomLevel();
        Level = l;
        CustomLevelNumber = Level.LevelNumber;
        _nextCustomObstacle = Level.Obstacles[0];
        _blockShift = 0;
        _nextelementId = 0;
        _stop_create_obstacles = false;
        LowPointOfLevel = 0;
        CreateNextObstacle();
    }

    /// <summary>
    /// Destroys every spawned obstacle and parallax layer and turns per-frame spawning off until
    /// SetChoicedLevel turns it back on.
    /// </summary>
    public void ClearCustomLevel() {
        Debug.Log("CLEAR CUSTOM LEVEL");
        foreach (GameObject g in _obstacles) {
            Destroy(g);
        }
        _obstacles.Clear();
        foreach (GameObject g in _parallaxLayers) {
            Destroy(g);
        }
        _parallaxLayers.Clear();
        isCreateAndDestroyObjects = false;
    }

    public void SwitchLocation(bool left) {
         // Stores 1 under SavedFirstRun in PlayerPrefs before the switch starts.
         PlayerPrefs.SetInt("SavedFirstRun", 1);
			StartCoroutine(SwitchLocationCoroutine(left));
    }

    IEnumerator SwitchLocationCoroutine(bool left) {
	
			yield return new WaitForEndOfFrame();
		// Boss worlds are first mapped to their base world, so stepping right from FireHellBoss
		// lands on TechnoHell.
		if (HyperConnector.PLC.PlayerInfo.CurrentWorld == WorldTypes.FireHellBoss) {
			HyperConnector.PLC.PlayerInfo.CurrentWorld =WorldTypes.FireHell;
		}
		if (HyperConnector.PLC.PlayerInfo.CurrentWorld == WorldTypes.TehnoHellBoss) {
			HyperConnector.PLC.PlayerInfo.CurrentWorld =WorldTypes.TechnoHell;
		}
		if (HyperConnector.PLC.PlayerInfo.CurrentWorld == WorldTypes.JungleHellBoss) {
			HyperConnector.PLC.PlayerInfo.CurrentWorld =WorldTypes.Jungle;
		}
		if (!left) {
		
            // FindIndex gives -1 for a world not in the ring, so stepping right from such a world
            // picks index 0 and stepping left wraps to the last entry.
            int id = _worldSwitches.FindIndex(x => x == HyperConnector.PLC.PlayerInfo.CurrentWorld) + 1;
            if (id > _worldSwitches.Count - 1) {
                id = 0;
            }
            _currentLevelPrefab = LevelPrefabs.Find(x => x.WorldType == _worldSwitches[id]);
        } else {

            int id = _worldSwitches.FindIndex(x => x == HyperConnector.PLC.PlayerInfo.CurrentWorld) - 1;
            if (id < 0) {
                id = _worldSwitches.Count - 1;
            }
            _currentLevelPrefab = LevelPrefabs.Find(x => x.WorldType == _worldSwitches[id]);
        }
        // The saved world follows the new prefab; only the background is rebuilt here, and EV is
        // told about the new world type.
        HyperConnector.PLC.PlayerInfo.CurrentWorld = _currentLevelPrefab.WorldType;
        CreateBackGround();
        HyperConnector.EV.SwitchLocationReciever_I(_currentLevelPrefab.WorldType);
    }
    public void SwitchLocationByType(WorldTypes typ)
    {
        StartCoroutine(SwitchLocationByTypeCoroutine(typ));
    }

    /// <summary>
    /// Waits to the end of the frame, saves the chosen world and restarts through GFC, so the new
    /// world is built on restart.
    /// </summary>
    IEnumerator SwitchLocationByTypeCoroutine(WorldTypes typ)
    {
        yield return new WaitForEndOfFrame();
        int id = _worldSwitches.FindIndex(x => x == typ);
        _currentLevelPrefab = LevelPrefabs.Find(x => x.WorldType == _worldSwitches[id]);
        HyperConnector.PLC.PlayerInfo.CurrentWorld = _currentLevelPrefab.WorldType;
        HyperConnector.GFC.Restart();
    }


	/// <summary>
	/// Loads the starting level of w's prefab; returns false and leaves _currentLevelPrefab null
	/// when no prefab has that world.
	/// </summary>
	public  bool SetLocation(WorldTypes w) {
		_currentLevelPrefab = LevelPrefabs.Find(x => x.WorldType == w);
		if (_currentLevelPrefab != null) {
			// SetChoicedLevel turns numbers 1 to 19 into FireHell, so each world starts at its own
			// first number; 20 keeps a boss world.
			SetChoicedLevel(w == WorldTypes.TechnoHell ? "21" : w == WorldTypes.Jungle ? "41" : w >= WorldTypes.FireHellBoss ? "20" : "1");
			return true;
		} else {
			Debug.Log("Can't find prefab for World "+w);
			return false;
		}
	}

    /// <summary>
    /// Turning this off stops following the character, freezes parallax scrolling and disables this
    /// component, so Update stops spawning as well.
    /// </summary>
    public void ActiveEnviroment(bool state) {

        if (!state) {
            EnviromentTransform.GetComponent<ObjectPositionLinker>().TargetTransform = null;
        } else {
            EnviromentTransform.GetComponent<ObjectPositionLinker>().TargetTransform = HyperConnector.PLC.CurrentCharacterTransform;
        }

        foreach (Parallaxer p in EnviromentTransform.GetComponentsInChildren<Parallaxer>()) {
            p.enabled = state;
        }

        foreach (ParallaxLayerManager plm in EnviromentTransform.GetComponentsInChildren<ParallaxLayerManager>()) {
            plm.enabled = state;
        }
        enabled = state;
    }

    /// <summary>
    /// Creates a second environment whose controller is configured through Init before its Start
    /// runs. The main camera is moved to the new environment's x and y, keeps its own z offset, and
    /// is parented there. The new environment follows the current character.
    /// </summary>
    public EnviromentController CreateNewEnviroment(string env_name, Vector3 pos, bool is_main_enviroment, LevelPrefab level_prefab) {
        GameObject enviroment = new GameObject(env_name);
        enviroment.transform.position = pos;

        EnviromentController enviroment_controller = enviroment.AddComponent<EnviromentController>();
        enviroment_controller.Init(is_main_enviroment, pos, level_prefab, enviroment.transform);

        ObjectPositionLinker enviroment_linker = enviroment.AddComponent<ObjectPositionLinker>();
        enviroment_linker.Init(null, true, true, 7f);

        Sublevel = enviroment_controller;

        Transform camera_transform = Camera.main.transform;
        camera_transform.position = new Vector3(enviroment_controller.transform.position.x, enviroment_controller.transform.position.y, enviroment_controller.transform.position.z + camera_transform.position.z);
        camera_transform.parent = enviroment_controller.transform;

        enviroment_controller.GetComponent<ObjectPositionLinker>().TargetTransform = HyperConnector.PLC.CurrentCharacterTransform;
        return enviroment_controller;
    }

    /// <summary>
    /// Spawns the named bonus 0.5 units below the character; it is not added to _obstacles, so
    /// ClearCustomLevel leaves it in place.
    /// </summary>
    public void AddBonus(string bonus_name) {
        GameObject bonus = _listOfBonuces.Find(x => x.name == bonus_name);
        if (bonus != null) {
            bonus = Instantiate(bonus);
            Vector3 character_pos = HyperConnector.PLC.CurrentCharacterTransform.position;
            bonus.transform.position = new Vector3(character_pos.x, character_pos.y - 0.5f, character_pos.z);
        } else {
            Debug.Log("Can't add " + bonus_name);
        }
    }

    /// <summary>
    /// Puts the character at the cage's position as its child and makes the environment follow the
    /// first Rigidbody found in the character's children. The character is then registered with
    /// PLC, and the GUI updates the character name.
    /// </summary>
    private void CreateCharacter(int char_id) {
        Debug.Log("Try create Character with id " + char_id);
        _currentCharacter = Instantiate(Characters[char_id]);
        _currentCharacter.transform.position = Cage.transform.position;
        _currentCharacter.transform.parent = Cage.transform;
        EnviromentTransform.gameObject.GetComponent<ObjectPositionLinker>().TargetTransform = _currentCharacter.GetComponentInChildren<Rigidbody>().transform;
        HyperConnector.PLC.SetCharacter(_currentCharacter);
        HyperConnector.GUI.CSwitcher.SwitchName();
    }

    /// <summary>
    /// Destroys the caged character and the cage's parent, brings in a fresh chain 17 units to the
    /// right, and tweens it back to the old x over 2 seconds. The child holding the HingeJoint
    /// becomes the new cage, and the index wraps: with 3 characters, going right from 2 gives 0.
    /// </summary>
    public void SwitchCharacter(bool isSwitchToRight) {
        if (_enableSwitch) {
            Destroy(_currentCharacter);
            Destroy(Cage.transform.parent.gameObject);
            HyperConnector.SND.PlaySound("iron_bridge2", 0, true);
            _enableSwitch = false;
            GameObject new_cage = Instantiate(Cain);
            float old_cage_pos_x = _currentCain.transform.position.x;
            new_cage.transform.position = new Vector3(_currentCain.transform.position.x + 17, _currentCain.transform.position.y, _currentCain.transform.position.z);
            Destroy(_currentCharacter);
            Destroy(Cage.transform.parent.gameObject);
            iTween.MoveTo(new_cage, iTween.Hash("x", old_cage_pos_x, "time", 2f));
            _currentCain = new_cage;
            _currentCage = new_cage.GetComponentInChildren<HingeJoint>().gameObject;
            Cage = _currentCage;
            int next_character_id;
            if (isSwitchToRight) {
                next_character_id = Character_id + 1;
                if (next_character_id > Characters.Count - 1) {
                    next_character_id = 0;
                }
            } else {
                next_character_id = Character_id - 1;
                if (next_character_id < 0) {
                    next_character_id = Characters.Count - 1;
                }
            }
            Character_id = next_character_id;
            Debug.Log("Character ID " + Character_id);
            
            CreateCharacter(next_character_id);
            StartCoroutine(WaitSwitch());
            HyperConnector.GUI.ClearFeatureButtons();
            HyperConnector.PLC.PlayerInfo.SetCharacterEquip();
        }
    }

    /// <summary>
    /// Spawns the current character again without destroying an existing one; DestroyCharacter
    /// handles removal. Switching stays locked for one second.
    /// </summary>
    public void RecReateCurrentCharacter(){
        _enableSwitch = false;
        CreateCharacter(Character_id);
        StartCoroutine(WaitSwitch());
        HyperConnector.PLC.PlayerInfo.SetCharacterEquip();
    }

    /// <summary>
    /// Re-enables switching one second after a switch or recreation.
    /// </summary>
    IEnumerator WaitSwitch() {
        yield return new WaitForSeconds(1);
        _enableSwitch = true;

    }
}
