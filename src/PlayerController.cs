/*
 * Keeps the player's saved data and session state in a Unity component and ties it to the
 * character in play. Awake loads saved data, makes a single persistent sound controller, and sets
 * up the shared HyperConnector services and money labels. Coins go through SetMoney: during a run
 * they collect in MoneyInSession, and EndGame adds them to the saved total. SetCharacter switches
 * between a playable character and a bonus object, keeping the last character as a backup.
 * Quitting saves the data.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;



public class PlayerController : MonoBehaviour
{
    public PlayerData PlayerInfo = new PlayerData();

    /// <summary>
    /// Reading returns the saved total, but assigning adds the assigned value to it, so assigning
    /// -3 lowers the total by 3.
    /// </summary>
    public int Money
    {
        get
        { return PlayerInfo.MoneyCount; }
        set
        {
            PlayerInfo.MoneyCount += value;
        }
    }
    [HideInInspector]
    public CharacterController_ CharacterController_;
    [HideInInspector]

    public BonusObject Bubble_;
    [HideInInspector]
    public bool InBonus = false;
    [HideInInspector]
    public GameObject CurrnetCharacter;
    [HideInInspector]
    public GameObject BackUpCharacter;

    [HideInInspector]
    public int BackUpLifes;


    [HideInInspector]
    public Transform CurrentCharacterTransform;

    [HideInInspector]
    public bool InGame = false;
    public int MoneyInSession = 0;
    public GameObject SoundController;
    void Awake()
    {

        PlayerInfo.Deserialize();

        Debug.Log("CREATEEEEEE");
        // Unity appends "(Clone)" to instantiated object names, so this finds a controller kept
        // from an earlier scene load and avoids making a second one.
        if (GameObject.Find("SoundController(Clone)") == null)
        {
            GameObject obj = Instantiate(SoundController);
            DontDestroyOnLoad(obj);
            obj.transform.parent = null;
        }


        // Init runs before the GUI labels and LC below are used.
        HyperConnector.Init();

        HyperConnector.GUI.MoneyCount.text = PlayerInfo.MoneyCount.ToString();
        HyperConnector.GUI.MoneyCountMainMenu.text = PlayerInfo.MoneyCount.ToString();



        HyperConnector.LC.Init();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        PlayerInfo.InitData();
        HyperConnector.SND.SetEvents();
    }
    /// <summary>
    /// Loads each XML file in turn from the Android package's StreamingAssets; every yield waits
    /// for one download, and a field is set only when its request is done.
    /// </summary>
    IEnumerator WWWreturn()
    {


        string filePath;

        WWW www = new WWW("jar:file://" + Application.dataPath + "!/assets/StreamingAssets/Player/CharactersInfo.xml");
        yield return www;
        if (www.isDone)
        {
            PlayerInfo.Profile = PlayerData.Deserialize<List<PlayerProfile>>(www.url);
        }

        // Only the file name of this path is used below, so IsDemo just picks between the demo and
        // full character list.
        if (PlayerInfo.IsDemo)
        {
            filePath = Path.Combine("jar:file://"
              + Application.streamingAssetsPath, "/Player/CharactersInfoDemo.xml");
        }
        else
        {
            filePath = Path.Combine("jar:file://"
                    + Application.streamingAssetsPath, "/Player/CharactersInfo.xml");

        }

        www = new WWW("jar:file://" + Application.dataPath + "!/assets/StreamingAssets/Player/" + Path.GetFileName(filePath));
        yield return www;
        if (www.isDone)
        {


            PlayerInfo.CharactersData = PlayerData.Deserialize<List<Data>>(www.url);

        }

        www = new WWW("jar:file://" + Application.dataPath + "!/assets/StreamingAssets/Player/player.xml");
        yield return www;
        if (www.isDone)
        {

            PlayerInfo.CharacterParams = PlayerData.Deserialize<CharacterPhysicsParams>(www.url);
        }



        www = new WWW("jar:file://" + Application.dataPath + "!/assets/StreamingAssets/Player/cage_bonus.xml");
        yield return www;
        if (www.isDone)
        {
            PlayerInfo.CageBonusParams = PlayerData.Deserialize<CharacterPhysicsParams>(www.url);

        }
        www = new WWW("jar:file://" + Application.dataPath + "!/assets/StreamingAssets/Player/bubble_bonus.xml");
        yield return www;
        if (www.isDone)
        {
            PlayerInfo.BubbleBonusParams = PlayerData.Deserialize<CharacterPhysicsParams>(www.url);
        }
        www = new WWW("jar:file://" + Application.dataPath + "!/assets/StreamingAssets/Player/armor_bonus.xml");
        yield return www;
        if (www.isDone)
        {
            PlayerInfo.ArmorBonusParams = PlayerData.Deserialize<CharacterPhysicsParams>(www.url);
        }
        // After loading, the money label is refreshed and InitData runs again on the new data.
        HyperConnector.Init();

        HyperConnector.GUI.MoneyCount.text = PlayerInfo.MoneyCount.ToString();

        PlayerInfo.InitData();
    }
    IEnumerator Start()
    {

        yield return new WaitForEndOfFrame();


    }


    public void StartGame()
    {
        CharacterController_.StartCharacterFall();
        InGame = true;
        // Cleared so that only coins from this run are banked by EndGame.
        MoneyInSession = 0;
    }
    public void EndGame()
    {
        InGame = false;
        // Called while InGame is already false, this banks the session coins once.
        SetMoney(MoneyInSession);
    }

    public void AddMoney(int value)
    {
        SetMoney(value);

        // The event gets the raw value whether it was banked or held for the session.
        HyperConnector.EV.MoneyReciever_I(value);
    }
    public void SetMoney(int value)
    {
        if (InGame)
        {
            MoneyInSession += value;
        }
        else
        {
            // The passed value is banked; the session coins were banked by EndGame. For
            // example, with a total of 100 and 5 passed, the total becomes 105.
            Money = value;
        }
    }
    void OnApplicationQuit()
    {
        // Cleared before saving so the stored data has it off.
        PlayerInfo.ShowLastDiedPos = false;
        PlayerInfo.Serialize();
    }
    public void SetCharacter(GameObject character)
    {

        CurrnetCharacter = character;
        CharacterController_ tmp;

        // An object with a CharacterController_ is a playable character; anything else counts as a
        // bonus object, and CharacterController_ and BackUpCharacter keep pointing to the last
        // character.
        if ((tmp = character.GetComponentInChildren<CharacterController_>()) != null)
        {

            PlayerInfo.CurrentCharacter = tmp.CharacterType;

            InBonus = false;


            if (BackUpCharacter != null)
            {
                // Read before CharacterController_ is replaced, so the new character takes over
                // the old one's lives; with no backup yet, the new character keeps its own.
                tmp.CurrentLifes = CharacterController_.CurrentLifes;
            }
            BackUpCharacter = character;
            CharacterController_ = character.GetComponentInChildren<CharacterController_>();
            CharacterController_._forceVec = new Vector3(300, 0, 0);

        }
        else
        {
            InBonus = true;
            Bubble_ = character.GetComponentInChildren<BonusObject>();
        }

        // Throws if the object has no Rigidbody in its children.
        CurrentCharacterTransform = (character.GetComponentInChildren<Rigidbody>()).transform;
    }
    public void Anim(string _anim_name)
    {
        GameObject go = new GameObject();
        CharacterController_.PlayAnimation(_anim_name, go);
        // Unity destroys objects at the end of the frame, so go still exists during PlayAnimation.
        Destroy(go);
    }

    public void BuyItem(Item i)
    {
        if (Money >= i.Price && !PlayerInfo.Inventory.isFull)
        {
            // Subtracted from MoneyCount directly because the Money setter adds; with 100 and a
            // price of 30 the total becomes 70.
            PlayerInfo.MoneyCount -= i.Price;
            PlayerInfo.Inventory.Add(i);
        }
    }

    public void BuyHealth()
    {
        HyperConnector.SHOP.BuyHealth();
    }

    public void Destroy()
    {
        // Calls Unity's static Object.Destroy on the current character or bonus object.
        Destroy(CurrnetCharacter);
    }
}
