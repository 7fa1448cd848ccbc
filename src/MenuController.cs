/*
 * Tracks which Menu is current and switches between them. Start hides the contents of every child
 * Menu, then picks the first screen from a saved PlayerPrefs flag and the player's reload_level
 * state. ShowMenu closes the previous screen, hides the indicator text, opens the new screen and
 * passes it to HyperConnector.EV. WaitStart does the same after a 0.2 second delay, and also
 * deactivates all of the old screen's children.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuController : MonoBehaviour
{
    public Menu CurrentMenu;

    public Menu StartGame;

    public Menu MainMenu;
    public Menu SettingsMenu;
    public Menu GameMenu;
    public Menu EndMenu;
    public Menu BonusGiveMenu;
    public Menu AchievesMenu;
    public Menu Shop;
    public Menu PhoneDriveMenu;
    public Menu LevelChoice;
    public Menu LevelWin;
    /// <summary>
    /// TestMenu
    /// </summary>
    public Menu TestMenu1;
    public Menu TestMenu2;
    public Menu TestMenu3;
    public Menu TestMenu4;

    public List<Menu> Menus = new List<Menu>();
    /// <summary>
    /// PlayerPrefs.GetInt returns 0 when the key has never been written, and 0 selects the
    /// StartGame screen.
    /// </summary>
    private int first_run;

    public void Start()
    {
        first_run = PlayerPrefs.GetInt("SavedFirstRun");

        // Clears every Menu's children up front, so only the menu opened below has its children
        // reactivated.
        foreach (Menu menu in GetComponentsInChildren<Menu>())
        {
                foreach (Transform child in menu.transform)
                {
                    child.gameObject.SetActive(false);
                }
        }
        if (first_run == 0)
        {
            ShowMenu(StartGame);
        }
        else
        {
            PlayerPrefs.SetInt("SavedFirstRun", 1);
            if (HyperConnector.PLC.PlayerInfo.reload_level == false)
            {
                ShowMenu(LevelChoice);
            }
            else
            {
                // Passing CurrentMenu closes it and then opens it again, because ShowMenu first
                // closes whatever is current.
                ShowMenu(CurrentMenu);
            }
        }
        HyperConnector.GUI.Show_ind_text();
    }
    IEnumerator DelayTime()
    {
        yield return new WaitForSeconds(0.5f);
        HyperConnector.GUI.Show_ind_text();
    }


    public void ShowMenu(Menu menu)
    {
        if (CurrentMenu != null)
            CurrentMenu.IsOpen = false;
        CurrentMenu = menu;
        HyperConnector.GUI.Hide_ind_text();
        CurrentMenu.IsOpen = true;
        HyperConnector.EV.MenuChangeRecieve_I(menu);
    }

    IEnumerator WaitStart(Menu menu)
    {
        yield return new WaitForSeconds(0.2f);
        if (CurrentMenu != null)
            CurrentMenu.IsOpen = false;
        // Unlike Menu.Activate, this loop also hides a child named AUnlockedTreasure.
        foreach (Transform child in CurrentMenu.transform)
        {
            child.gameObject.SetActive(false);
        }
        CurrentMenu = menu;
        HyperConnector.GUI.Hide_ind_text();
        CurrentMenu.IsOpen = true;
        HyperConnector.EV.MenuChangeRecieve_I(menu);
    }
}
