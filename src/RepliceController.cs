/*
 * Shows the pit lord's speech cloud with localized lines. SetDialog picks a line for the current
 * level, and BossDefeatSay picks a defeat line by index. Each path runs a chain of coroutines:
 * open after 1 s, close about 4 s later (resetting the world's face indicator), then deactivate 1
 * s after that. The dialog lists are reloaded from Resources at Start and on every language
 * change. SetDialog also reloads them when the current level has no lines.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class RepliceController : MonoBehaviour
{

    public Text Dialog;
    public GameObject CloudDialog;
    [SerializeField] public List<LevelReplice> PitlordDialogs = new List<LevelReplice>();
    [SerializeField] public List<ReplicesAfterDead> PitlordDeadDialogs = new List<ReplicesAfterDead>();
    [SerializeField] public List<ReplicesAfterDead> HelpDialogs = new List<ReplicesAfterDead>();
    private LevelReplice lr;
    /// <summary>
    /// This keeps the last chosen line, so a level with no entry shows the previous text.
    /// </summary>
    private string _replica_text;

    public void SetDialog(string LevelNumber)
    {
        Debug.Log("NUMBERR   " + HyperConnector.PLC.PlayerInfo.curent_level_number);
        // The lookup uses PlayerInfo.curent_level_number, not the LevelNumber argument. For
        // example, level 7 matches an entry whose Level is "7".
        lr = PitlordDialogs.Find(x => x.Level == HyperConnector.PLC.PlayerInfo.curent_level_number.ToString());
        // This retries once after reloading from Resources, in case the lists were replaced or
        // empty.
        if (lr == null || lr.Replices.Length == 0)
        {
            Deserialize();
            lr = PitlordDialogs.Find(x => x.Level == HyperConnector.PLC.PlayerInfo.curent_level_number.ToString());
        }
        if (lr != null && lr.Replices.Length > 0)
        {
            _replica_text = lr.Replices[Random.Range(0, lr.Replices.Length)].PitlordSays;
        }
        Debug.Log("Replice TEXT   " + _replica_text);
        StartCoroutine(ShowCloud(LevelNumber));
    }

    public string GetRandomHelpReplice()
    {
        string s;
        // The int overload of Random.Range excludes the upper bound, so indices run from 0 to
        // Count-1. HelpDialogs needs at least one entry for this indexing to succeed.
        ReplicesAfterDead rad = HelpDialogs[Random.Range(0, HelpDialogs.Count)];
        if (rad != null && rad.PitlordSays != null)
        {
            s = rad.PitlordSays;
        }
        else
        {
            s = string.Empty;
        }
        return s;
    }

    public void BossDefeatSay(int number)
    {
        StartCoroutine(ShowCloudBossDefeat(number));
    }

    private IEnumerator ShowCloud(string LevelNumber)
    {
        yield return new WaitForSeconds(1f);
        CloudDialog.SetActive(true);
        // A value of 1 means the level was entered from a LevelChoiceButton, so the level line is
        // shown. Otherwise a random death line is used.
        if (PlayerPrefs.GetInt("SuccessLevelPath") == 1)
        {
            if (_replica_text != string.Empty)
            {
                Dialog.text = _replica_text;
            }
            else
            {
                Dialog.text = "DialogText is empty!";
            }
        }
        else
        {
            ReplicesAfterDead rad = PitlordDeadDialogs[Random.Range(0, PitlordDeadDialogs.Count)];
            if (rad != null && rad.PitlordSays != null)
            {
                Dialog.text = rad.PitlordSays;
            }
        }
        CloudDialog.GetComponent<Animator>().enabled = true;
        StartCoroutine(DissapearDialog());
    }

    private IEnumerator ShowCloudBossDefeat(int number)
    {
        yield return new WaitForSeconds(1f);
        // This stops player control and reparents the cloud under GameMenu so it appears over the
        // game view. number indexes PitlordDeadDialogs directly and must be in range.
        HyperConnector.PLC.CharacterController_.isControlled = false;
        CloudDialog.transform.SetParent(HyperConnector.MC.GameMenu.transform);
        CloudDialog.SetActive(true);
        ReplicesAfterDead rad = PitlordDeadDialogs[number];
        if (rad != null && rad.PitlordSays != null)
        {
            Dialog.text = rad.PitlordSays;
        }
        CloudDialog.GetComponent<Animator>().enabled = true;
        StartCoroutine(DissapearDialog());
    }

    void Start()
    {
        // Subscribing before the first load means later language switches refill all three lists
        // with the new language.
        HyperConnector.LC.OnLanguageChange += Deserialize;
        CloudDialog.SetActive(false);
        Deserialize();
    }

    private void OnApplicationQuit()
    {
    }

    private void Serialize()
    {
        Debug.Log("Serialization dialogs;");
        // This writes both pit lord lists as XML files into StreamingAssets.
        PlayerData.Serialize<List<LevelReplice>>(Application.streamingAssetsPath + "/PitlordDialogs.xml", PitlordDialogs);
        PlayerData.Serialize<List<ReplicesAfterDead>>(Application.streamingAssetsPath + "/PitlordDeadDialogs.xml", PitlordDeadDialogs);
    }

    private void Deserialize()
    {
        Debug.Log("LOAD TEXT");
        PitlordDialogs = Utilities.DeserializeFromResources<List<LevelReplice>>("Localization/" + HyperConnector.LC.Language.ToString() + "/PitlordDialogs");
        PitlordDeadDialogs = Utilities.DeserializeFromResources<List<ReplicesAfterDead>>("Localization/" + HyperConnector.LC.Language.ToString() + "/PitlordDeadDialogs");
        HelpDialogs = Utilities.DeserializeFromResources<List<ReplicesAfterDead>>("Localization/" + HyperConnector.LC.Language.ToString() + "/HelpDialogs");
    }

    private IEnumerator DissapearDialog()
    {
        yield return new WaitForSeconds(4f);

        // The face indicator reset is chosen by the current level prefab's world, with normal and
        // boss worlds sharing one indicator.
        switch (HyperConnector.ENV.CurrentLevelPrefab.WorldType)
        {
            case WorldTypes.FireHell:
            case WorldTypes.FireHellBoss:
                HyperConnector.GUI.Fire.GetComponent<PilLordIndicator>().Face_Back();
                break;
            case WorldTypes.TechnoHell:
            case WorldTypes.TehnoHellBoss:
                HyperConnector.GUI.Techno.GetComponent<PilLordIndicator>().Face_Back();
                break;
            case WorldTypes.Jungle:
            case WorldTypes.JungleHellBoss:
                HyperConnector.GUI.Jungle.GetComponent<PilLordIndicator>().Face_Back();
                break;
        }
        CloudDialog.GetComponent<Animator>().CrossFade("Close", 0.1f);
        StartCoroutine(HideCloud());
    }

    private IEnumerator DissapearDialogBossDefeat()
    {
        // Same close sequence as DissapearDialog, but after 6 s and without resetting a face
        // indicator.
        yield return new WaitForSeconds(6f);
        CloudDialog.GetComponent<Animator>().CrossFade("Close", 0.1f);
        StartCoroutine(HideCloud());
    }

    private IEnumerator HideCloud()
    {
        yield return new WaitForSeconds(1f);
        CloudDialog.SetActive(false);
    }

    public void ForcedClose(Menu m)
    {
        // Only the settings menu triggers this. It snaps the current world's indicator back to its
        // start_face_position.
        if (m == HyperConnector.MC.SettingsMenu)
        {
            switch (HyperConnector.ENV.CurrentLevelPrefab.WorldType)
            {
                case WorldTypes.FireHell:
                case WorldTypes.FireHellBoss:
                    HyperConnector.GUI.Fire.transform.position = HyperConnector.GUI.Fire.GetComponent<PilLordIndicator>().start_face_position;
                    break;
                case WorldTypes.TechnoHell:
                case WorldTypes.TehnoHellBoss:
                    HyperConnector.GUI.Techno.transform.position = HyperConnector.GUI.Techno.GetComponent<PilLordIndicator>().start_face_position;
                    break;
                case WorldTypes.Jungle:
                case WorldTypes.JungleHellBoss:
                    HyperConnector.GUI.Jungle.transform.position = HyperConnector.GUI.Jungle.GetComponent<PilLordIndicator>().start_face_position;
                    break;
            }
        }
    }
}

/// <summary>
/// Level holds a level number as text, matched against curent_level_number.ToString() in SetDialog.
/// </summary>
[System.Serializable]
public class LevelReplice
{
    public string Level;
    public Replice[] Replices;
}

[System.Serializable]
public class Replice
{
    public string PitlordSays;
}

[System.Serializable]
public class ReplicesAfterDead
{
    public string PitlordSays;
}
