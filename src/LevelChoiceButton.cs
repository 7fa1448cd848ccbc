/*
 * Sets up one level-select button from saved progress: whether it is unlocked, how many stars are
 * lit, and which boss icon to show. Start reads PlayerInfo once, so the button does not refresh if
 * progress changes while it is alive. On click, StartLevel waits briefly and then writes the
 * chosen level, world and boss flag into PlayerInfo. It also sets the SuccessLevelPath preference,
 * which RepliceController reads to pick its dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LevelChoiceButton : MonoBehaviour
{

    public int level_number_base;
    private int level_number_cur;
    public bool isBoss;

    public string loaded_level_number;

    private Text number_text;
    public Image bossIMG;
    public GameObject[] Stars = new GameObject[3];

    void Start()
    {
        number_text = GetComponentInChildren<Text>();

        // loaded_level_number is the text form that StartLevel passes to SetChoicedLevel;
        // level_number_cur is the int stored in PlayerInfo.
        loaded_level_number = level_number_base.ToString();
        level_number_cur = level_number_base;

        if (isBoss)
        {
            // Each world's check compares the button's current sprite to that world's live icon,
            // so only the matching world can swap it to the defeated icon.
            if (bossIMG.sprite == HyperConnector.GUI.Fire.GetComponent<PilLordIndicator>().PitLordIcon && HyperConnector.PLC.PlayerInfo._FireHellBossKilled)
            {
                bossIMG.sprite = HyperConnector.GUI.Fire.GetComponent<PilLordIndicator>().PitLordDefeated;
            }

            if (bossIMG.sprite == HyperConnector.GUI.Techno.GetComponent<PilLordIndicator>().PitLordIcon && HyperConnector.PLC.PlayerInfo._TechnoHellBossKilled)
            {
                bossIMG.sprite = HyperConnector.GUI.Techno.GetComponent<PilLordIndicator>().PitLordDefeated;
            }
            if (bossIMG.sprite == HyperConnector.GUI.Jungle.GetComponent<PilLordIndicator>().PitLordIcon && HyperConnector.PLC.PlayerInfo._JungleHellBossKilled)
            {
                bossIMG.sprite = HyperConnector.GUI.Jungle.GetComponent<PilLordIndicator>().PitLordDefeated;
            }
        }

        // Levels are 1-based and LevelsStars is 0-based, so level N reads index N-2 for the
        // previous level. For example, level 5 unlocks once LevelsStars[3] (level 4) is above 0.
        // Level 1 gives -1 and falls to the else branch, so it is always unlocked.
        if (level_number_cur - 2 >= 0)
        {
            if (HyperConnector.PLC.PlayerInfo.open_levels || HyperConnector.PLC.PlayerInfo.LevelsStars[level_number_cur - 2] > 0 || level_number_cur - 1 == 0)
            {
                GetComponent<Button>().interactable = true;
                GetComponentInChildren<Text>().color = Color.white;
            }
            else
            {
                GetComponent<Button>().interactable = false;
                GetComponentInChildren<Text>().color = new Color(1, 1, 1, 0.3f);
            }
        }
        else
        {
            GetComponent<Button>().interactable = true;
            GetComponentInChildren<Text>().color = Color.white;
        }


                // Star s is lit when s+1 is at most the stars earned. For example, 2 earned lights
                // Stars[0] and Stars[1] and greys Stars[2].
                for (int s = 0; s < Stars.Length; s++)
                {
                    if (s + 1 <= HyperConnector.PLC.PlayerInfo.LevelsStars[level_number_cur - 1])
                    {
                        Stars[s].GetComponent<Image>().color = Color.white;
                    }
                    else
                    {
                        Stars[s].GetComponent<Image>().color = Color.gray;

                    }
        
            }

        // Boss buttons show no number, so only the boss image identifies them.
        if (!isBoss)
        number_text.text = loaded_level_number;
        else
        number_text.text = string.Empty;
    }


    public void OnClick()
    {
        StartCoroutine(StartLevel());
    }

    IEnumerator StartLevel()
    {
        // The preference is written only after the 0.3 s delay, so ShowCloud sees 1 only for
        // levels started through this button.
        yield return new WaitForSeconds(0.3f);
        PlayerPrefs.SetInt("SuccessLevelPath", 1);
        HyperConnector.PLC.PlayerInfo.curent_level_number = level_number_cur;
        HyperConnector.MC.ShowMenu(HyperConnector.MC.MainMenu);
        if (isBoss)
        {
            // Only the three normal worlds map to a boss world. Any other CurrentWorld leaves the
            // prefab and world as they were, though boss_play is still set.
            switch (HyperConnector.PLC.PlayerInfo.CurrentWorld)
            {
                case WorldTypes.FireHell:
                    HyperConnector.ENV._currentLevelPrefab = HyperConnector.ENV.LevelPrefabs.Find(x => x.WorldType == WorldTypes.FireHellBoss);
                    HyperConnector.PLC.PlayerInfo.CurrentWorld = WorldTypes.FireHellBoss;
                    break;
                case WorldTypes.TechnoHell:
                    HyperConnector.ENV._currentLevelPrefab = HyperConnector.ENV.LevelPrefabs.Find(x => x.WorldType == WorldTypes.TehnoHellBoss);
                    HyperConnector.PLC.PlayerInfo.CurrentWorld = WorldTypes.TehnoHellBoss;
                    break;
                case WorldTypes.Jungle:
                    HyperConnector.ENV._currentLevelPrefab = HyperConnector.ENV.LevelPrefabs.Find(x => x.WorldType == WorldTypes.JungleHellBoss);
                    HyperConnector.PLC.PlayerInfo.CurrentWorld = WorldTypes.JungleHellBoss;
                    break;
            }
            HyperConnector.PLC.PlayerInfo.boss_play = true;
        }
        else
        {
            HyperConnector.PLC.PlayerInfo.boss_play = false;
        }

        HyperConnector.ENV.SetChoicedLevel(loaded_level_number);
        HyperConnector.GUI.Show_ind_text();
        // reload_level is set last, after the level, world and boss flag are all in place.
        HyperConnector.PLC.PlayerInfo.reload_level = true;
    }
}
