/*
 * Builds the whole UI under one canvas that carries both GUIController and MenuController. It
 * registers the eleven menus, fills each with buttons whose callbacks go to those controllers or
 * to the services passed in, and assigns the labels and bars GUIController updates. Level-choice
 * buttons, the boss faces, dialog, tutorial, score and progress objects are then created and
 * linked. The inventory is made last as world-space sprites with colliders rather than canvas
 * elements. Several links rely on child names or list positions created earlier in the same
 * method, so the order of steps matters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UiButton = UnityEngine.UI.Button;

/// <summary>
/// The canvas: GUIController and MenuController, the menus with their buttons as the scene wires
/// them, the HUD, the pit lord's face and dialog, the tutorial's blackout, and the inventory in
/// front of the GUI camera.
/// </summary>
public static partial class SceneBuilder
{
    private static void BuildUi(PlayerController plc, EventController ev, EnviromentController env, BonusController bc, Shop shop,
        GameFlowController gfc, Purchaser purchaser, OKController ok, Camera guiCamera, Item potion)
    {
        GameObject canvas = Ui("Canvas", null);
        // Both controllers share the canvas object, which is a RectTransform root because it comes
        // from Ui.
        GUIController gui = canvas.AddComponent<GUIController>();
        MenuController mc = canvas.AddComponent<MenuController>();
        gui.GUICamera = guiCamera;
        gui.Event = ev;
        Transform c = canvas.transform;

        mc.StartGame = MakeMenu<Menu>("StartGame", c);
        mc.MainMenu = MakeMenu<Menu>("MainMenu", c);
        mc.SettingsMenu = MakeMenu<Menu>("SettingsMenu", c);
        mc.GameMenu = MakeMenu<Menu>("GameMenu", c);
        mc.EndMenu = MakeMenu<Menu>("EndSession", c);
        mc.BonusGiveMenu = MakeMenu<Menu>("BonusGiveMenu", c);
        mc.AchievesMenu = MakeMenu<Menu>("AchievesMenu", c);
        mc.Shop = MakeMenu<Menu>("ShopMenu", c);
        PhoneDriveMenu phone = MakeMenu<PhoneDriveMenu>("PhoneDriveMenu", c);
        mc.PhoneDriveMenu = phone;
        mc.LevelChoice = MakeMenu<Menu>("LevelChoice", c);
        mc.LevelWin = MakeMenu<Menu>("LevelWin", c);
        // This list has all eleven menus in creation order; CurrentMenu starts as MainMenu, not
        // StartGame.
        mc.Menus = ListOf(mc.StartGame, mc.MainMenu, mc.SettingsMenu, mc.GameMenu, mc.EndMenu, mc.BonusGiveMenu,
            mc.AchievesMenu, mc.Shop, mc.PhoneDriveMenu, mc.LevelChoice, mc.LevelWin);
        mc.CurrentMenu = mc.MainMenu;

        Transform start = mc.StartGame.transform;
        UiButton("StartButton", start, gui.PressMainStart);
        UiButton("StartShopButton", start, gui.OpenShop);
        UiButton("StartSettingsButton", start, () => mc.ShowMenu(mc.SettingsMenu));
        UiButton("StartAchievesButton", start, () => mc.ShowMenu(mc.AchievesMenu));
        UiButton("StartExitButton", start, () => gui.DisplayExitMenu(true));

        Transform choice = mc.LevelChoice.transform;
        UiButton("SwitchLocationButton", choice, gui.SwitchLocation);
        UiButton("LevelChoiceBack", choice, gui.BackToStartMenu);
        UiButton("LevelChoiceShop", choice, gui.OpenShop);
        UiButton("LevelChoiceSettings", choice, () => mc.ShowMenu(mc.SettingsMenu));
        UiButton("LevelChoiceAchieves", choice, () => mc.ShowMenu(mc.AchievesMenu));
        gui.BestScoreLocationMenu = Label("BestScoreLocation", choice);

        Transform main = mc.MainMenu.transform;
        // What the game hides and shows itself sits under a panel, so opening the menu leaves it as it is.
        Transform mainPanel = Ui("MainPanel", main).transform;
        UiButton("PlayButton", main, () => gui.Play(mc.GameMenu));
        UiButton("MainShopButton", main, gui.OpenShop);
        UiButton("MainSettingsButton", main, () => mc.ShowMenu(mc.SettingsMenu));
        UiButton("MainBackButton", main, gui.BackToLevelChoice);
        gui.MoneyCountMainMenu = Label("MainMoney", mainPanel);
        gui.DistanceMainMenu_count = Label("MainDistance", mainPanel);
        // Chest and card counters sit directly under the menu, outside MainPanel, and each carries
        // a ShowChestCount for its bonus type.
        gui.ChestMainMenu_count = Label("MainChests", main);
        gui.ChestMainMenu_count.gameObject.AddComponent<ShowChestCount>().type = BonusTypes.Chest;
        gui.CardMainMenu_count = Label("MainCards", main);
        gui.CardMainMenu_count.gameObject.AddComponent<ShowChestCount>().type = BonusTypes.Card;
        gui.BestScoreMenu = Label("BestScoreMenu", main);

        Transform game = mc.GameMenu.transform;
        GameButton<Button>("PauseButton", game, gui.PauseButton);
        // The power button's GameObject is kept so the tutorial can list it later; the power icon
        // is its child.
        gui.SlowButton = GameButton<Button>("PowerButton", game, gui.UsePower).gameObject;
        Picture("PowerIcon", gui.SlowButton.transform);
        GameButton<Button>("BottleButton", game, gui.UseBottle);
        Button left = GameButton<Button>("LeftButton", game, gui.MoveLeft);
        Button right = GameButton<Button>("RightButton", game, gui.MoveRight);
        Button left2 = GameButton<Button>("LeftButton2", game, gui.MoveLeft);
        Button right2 = GameButton<Button>("RightButton2", game, gui.MoveRight);
        // The crystal button has no click handler; it is kept only for the tutorial's Crystal
        // step.
        Button crystal = GameButton<Button>("CrystalButton", game, null);
        gui.ScoreText = Label("ScoreText", game);
        gui.LifesProgressBar = Picture("LifesBar", game);
        gui.EnergyProgressBar = Picture("EnergyBar", game);
        // The lifes bonus bar is nested two levels down, inside BonusTimer and then
        // BonusTimerFrame.
        gui.LifesBonusProgressBar = Picture("LifesBonusBar", Ui("BonusTimerFrame", Ui("BonusTimer", game).transform).transform);
        gui.MoneyIndicatorText = Label("MoneyIndicator", game);
        gui.BonusMenuSessionText = Label("BonusMenuSession", game);
        gui.SubstrateOfBottle = Ui("BottleSubstrate", Ui("GamePanel", game).transform);
        Slider progress = MakeSlider("ProgressSlider", game, 100, null);
        Slider died = MakeSlider("DiedSlider", game, 100, null);
        // The died slider's handle is hidden but still used below as ScoreController's
        // UI_Died_Pos.
        died.handleRect.gameObject.SetActive(false);
        Text lastDied = Label("LastDiedScore", game);
        gui.AUnlocked_treasure = Achievement("AUnlockedTreasure", game);

        Transform end = mc.EndMenu.transform;
        UiButton("RestartButton", end, gui.Restart);
        UiButton("EndBackButton", end, gui.BackToLevelChoice);
        gui.ScoreSessionText = Label("EndScore", end);
        gui.MoneySessionText = Label("EndMoney", end);
        gui.ScoreCountBest = Label("BestScoreCount", end);

        Transform win = mc.LevelWin.transform;
        UiButton("NextButton", win, gui.PlayNextLevel);
        UiButton("WinRestartButton", win, gui.Restart);
        UiButton("WinBackButton", win, gui.BackToLevelChoice);
        gui.ScoreSessionTextWin = Label("WinScore", win);
        for (int i = 0; i < 3; i++)
            gui.Stars[i] = Picture("WinStar" + (i + 1), win).gameObject;

        Transform settings = mc.SettingsMenu.transform;
        // Both volume sliders run from 0 to 1 and have no onChange; SoundSliderReciever is added
        // to each with its sound type.
        MakeSlider("SoundSlider", settings, 1, null).gameObject.AddComponent<SoundSliderReciever>().TypeOfSound = SoundSliderReciever.typesound.sound;
        MakeSlider("MusicSlider", settings, 1, null).gameObject.AddComponent<SoundSliderReciever>().TypeOfSound = SoundSliderReciever.typesound.music;
        UiButton("DriveButton", settings, () => mc.ShowMenu(mc.PhoneDriveMenu));
        UiButton("CloseSettings", settings, gui.Close_Shop_Settings_Achive_menu);
        // Resume calls ReturnGameplay, then TimePlay, then shows the game menu, in that order.
        UiButton("ResumeButton", settings, () => { bc.ReturnGameplay(); bc.TimePlay(); mc.ShowMenu(mc.GameMenu); });
        UiButton("FeedbackButton", settings, gui.Feedback);
        UiButton("SettingsExitButton", settings, () => gui.DisplayExitMenu(true));

        Transform drive = phone.transform;
        // Sensitivity runs from 0 to 3 and reports changes to phone.SensivityChange; Touch and Acc
        // call SetDrive with false and true.
        phone.Sensivity = MakeSlider("Sensivity", drive, 3, phone.SensivityChange);
        phone.Touch = UiButton("Touch", drive, () => phone.SetDrive(false)).gameObject.AddComponent<CanvasRenderer>();
        phone.Acc = UiButton("Acc", drive, () => phone.SetDrive(true)).gameObject.AddComponent<CanvasRenderer>();
        phone.textSensivity = Label("SensivityText", drive, "Sensitivity").gameObject.AddComponent<CanvasRenderer>();
        UiButton("CloseDrive", drive, () => mc.ShowMenu(mc.SettingsMenu));

        UiButton("CloseAchieves", mc.AchievesMenu.transform, gui.Close_Shop_Settings_Achive_menu);

        // BuildShop needs gui and mc already set up, since it fills mc.Shop and assigns more gui
        // fields.
        BuildShop(gui, mc, plc, env, shop, purchaser, ok, potion);

        // The exit menu is a plain canvas child, not a Menu, so it is not in mc.Menus;
        // DisplayExitMenu toggles it.
        GameObject exitMenu = Ui("ExitMenu", c);
        exitMenu.AddComponent<Animator>();
        UiButton("ExitYes", exitMenu.transform, gui.Exit);
        UiButton("ExitNo", exitMenu.transform, () => gui.DisplayExitMenu(false));
        gui.ExitMenu = exitMenu;
        gui.AUnlocked = Achievement("AUnlocked", c);
        gui.SubstrateMenu = Ui("Substrate", c);
        gui.GetSlowAbilityText = Ui("GetSlowAbilityText", c);
        gui.GetSlowAbilityText.AddComponent<Animator>();
        Label("SlowAbilityText", gui.GetSlowAbilityText.transform);
        gui.PlayComplex = Ui("PlayComplex", c);
        gui.Pill = Ui("Pill", c);
        gui.PillButton = UiButton("PillButton", c, null).gameObject;
        gui.CameraBlackout = Ui("CameraBlackout", c).AddComponent<CameraBlackout>();
        gui.X2 = Ui("X2", c).AddComponent<Animator>();

        Sprite[] icons = new Sprite[3];
        GameObject[] faces = new GameObject[3];
        WorldTypes[] bossWorlds = { WorldTypes.FireHell, WorldTypes.TechnoHell, WorldTypes.Jungle };
        string[] faceNames = { "Fire", "Techno", "Jungle" };
        // Index i matches across faceNames, bossWorlds and icons: 0 is Fire, 1 Techno, 2 Jungle.
        // The icons are reused by the boss level buttons below.
        for (int i = 0; i < 3; i++)
        {
            faces[i] = Ui(faceNames[i], c);
            // Each face starts 6 units above the canvas center.
            faces[i].transform.localPosition = new Vector3(0, 6, 0);
            faces[i].AddComponent<CanvasGroup>();
            PilLordIndicator face = faces[i].AddComponent<PilLordIndicator>();
            face.PitLordIcon = icons[i] = Art(faceNames[i] + " pit lord", 1, 1);
            face.PitLordDefeated = Art(faceNames[i] + " pit lord defeated", 1, 1);
            face.Anim = faces[i].AddComponent<Animator>();
            face.Type = bossWorlds[i];
            face.Pill = Ui(faceNames[i] + " pill", faces[i].transform).AddComponent<Pill>();
        }
        gui.Fire = faces[0];
        gui.Techno = faces[1];
        gui.Jungle = faces[2];

        for (int n = 1; n <= 60; n++)
        {
            // Every twentieth level is a boss. For n = 40, n/20-1 = 1, so the button is named
            // BossTechno and shows icons[1]; ordinary levels are named Level1 and so on.
            bool boss = n % 20 == 0;
            string name = boss ? "Boss" + faceNames[n / 20 - 1] : "Level" + n;
            Button b = GameButton<Button>(name, choice, null);
            LevelChoiceButton level = b.gameObject.AddComponent<LevelChoiceButton>();
            level.level_number_base = n;
            level.isBoss = boss;
            Label(name + " Number", b.transform);
            // level.Stars must already hold at least three slots.
            for (int s = 0; s < 3; s++)
                level.Stars[s] = Picture(name + " Star" + (s + 1), b.transform).gameObject;
            if (boss)
                level.bossIMG = Picture(name + " Icon", b.transform, icons[n / 20 - 1]);
            b.onClick.AddListener(level.OnClick);
            // Only the first boss, level 20, becomes gui.BossButton.
            if (n == 20)
                gui.BossButton = b.gameObject;
        }

        RepliceController rc = Go("RepliceController", null).AddComponent<RepliceController>();
        rc.CloudDialog = Ui("CloudDialog", c);
        rc.CloudDialog.AddComponent<Animator>();
        rc.Dialog = Label("DialogText", rc.CloudDialog.transform);

        TrainingController tc = Go("TrainingController", null).AddComponent<TrainingController>();
        // The blackout starts fully transparent and lets clicks through.
        tc.BLackOut = Ui("BlackOut", c).AddComponent<CanvasGroup>();
        tc.BLackOut.alpha = 0;
        tc.BLackOut.blocksRaycasts = false;
        // Trainings indices 0 to 3 follow the order of these Training calls: DriceAcc, Drive,
        // Time, Crystal. Reordering the calls pairs the Objects with the wrong step.
        GameObject accText = Training(tc, TriggerTypes.DriceAcc, "DriveAccText", c);
        tc.Trainings[0].Objects = new[] { GameButton<Button>("AccOkButton", accText.transform, null).gameObject };
        Training(tc, TriggerTypes.Drive, "DriveText", c).SetActive(false);
        tc.Trainings[1].Objects = new[] { left.gameObject, right.gameObject, left2.gameObject, right2.gameObject };
        Training(tc, TriggerTypes.Time, "TimeText", c).SetActive(false);
        // These Find calls depend on the names given to the buttons above; renaming either button
        // makes Find return null.
        tc.Trainings[2].Objects = new[] { gui.SlowButton, game.Find("BottleButton").gameObject, game.Find("PauseButton").gameObject };
        Training(tc, TriggerTypes.Crystal, "CrystalText", c).SetActive(false);
        tc.Trainings[3].Objects = new[] { crystal.gameObject };
        accText.SetActive(false);

        // ScoreController lives on a Grave object inside the game menu and reads both sliders. The
        // casts to RectTransform hold because the progress slider and the canvas come from Ui.
        ScoreController score = Ui("Grave", game).AddComponent<ScoreController>();
        gfc.Score = score;
        score.DiedSlider = died;
        score.LastDiedScoreText = lastDied;
        score.UI_Died_Pos = died.handleRect;
        score.UI_Best_Score_Pos = (RectTransform)progress.transform;
        score.CanvasRect = (RectTransform)c;
        Go("ProgressController", null).AddComponent<ProgressController>().Progress = progress;

        // The inventory is a world-space group around x 998 to 1005, drawn as sprites with
        // BoxColliders rather than canvas elements.
        InventoryViewer viewer = Go("InventoryViewer", null, new Vector3(998, -4, 0)).AddComponent<InventoryViewer>();
        Draw(viewer.gameObject, 7, 2);
        for (int i = 0; i < 3; i++)
        {
            // Slots sit at x -2, 0 and 2, half a unit nearer in z than the viewer. With
            // sortingOrder 1 they draw over its sprite.
            GameObject slot = Go("Slot" + i, viewer.transform, new Vector3(i * 2 - 2, 0, -0.5f));
            Draw(slot, 1.5f, 1.5f).sortingOrder = 1;
            Box(slot, new Vector3(1.5f, 1.5f, 1), false);
            slot.AddComponent<InventoryButton>().SlotNumber = i;
            viewer.Slots.Add(slot);
        }
        GameObject bar = Go("ProgressBar", null, new Vector3(1000, 4, 0));
        Draw(bar, 6, 0.5f);
        bar.AddComponent<ProgressBar>();
        GameObject refill = Go("RefillButton", null, new Vector3(1005, -4, 0));
        Draw(refill, 1.5f, 1.5f);
        Box(refill, new Vector3(1.5f, 1.5f, 1), false);
        refill.AddComponent<UseInventoryButton>();
        Go("RefillCount", refill.transform).AddComponent<TextMesh>().text = "3";
    }

    private static GameObject Training(TrainingController tc, TriggerTypes type, string textName, Transform canvas)
    {
        // The label text is the enum value followed by " training", for example Crystal training.
        GameObject text = Label(textName, canvas, type + " training").gameObject;
        // Each call appends one entry, so the entry's index is the number of earlier calls.
        tc.Trainings.Add(new TrainObjectsAssotiations { Type = type, TrainText = text });
        return text;
    }

    /// <summary>The achievement popup: child 1 holds the quest's image.</summary>
    private static GameObject Achievement(string name, Transform parent)
    {
        GameObject popup = Ui(name, parent);
        popup.AddComponent<Animator>();
        Label(name + " Title", popup.transform, "Achievement unlocked");
        // The image is nested inside an Icon child, which is the popup's second child after the
        // title, as the summary requires.
        Picture(name + " Image", Ui(name + " Icon", popup.transform).transform);
        return popup;
    }

    private static void BuildShop(GUIController gui, MenuController mc, PlayerController plc, EnviromentController env, Shop shop,
        Purchaser purchaser, OKController ok, Item potion)
    {
        Transform s = mc.Shop.transform;
        Transform shopPanel = Ui("ShopPanel", s).transform;
        gui.MoneyCount = Label("ShopMoney", s);
        gui.HealthPanel = Upgrades("Health", s);
        gui.EnergyPanel = Upgrades("Energy", s);
        // The cost labels go under ShopPanel, while the money label and upgrade panels sit
        // directly under the shop.
        gui.HelthCost = Label("HealthCost", shopPanel);
        gui.EnergyCost = Label("EnergyCost", shopPanel);
        gui.Health_bar_parts = new Scrollbar[3];
        gui.Energy_bar_parts = new Scrollbar[3];
        for (int i = 0; i < 3; i++)
        {
            gui.Health_bar_parts[i] = Ui("HealthBar" + i, s).AddComponent<Scrollbar>();
            gui.Energy_bar_parts[i] = Ui("EnergyBar" + i, s).AddComponent<Scrollbar>();
        }
        UiButton("BuyHealthButton", s, shop.BuyHealth);
        UiButton("BuyEnergyButton", s, shop.BuyEnergy);
        UiButton("BuyBottleButton", s, shop.BuyBottle);

        gui.FeaturePanel = Ui("FeaturePanel", s);
        RectTransform[] featureRects = new RectTransform[3];
        for (int i = 0; i < 3; i++)
        {
            // The loop variable is copied because one for-loop variable is shared by all
            // iterations. Without the copy, all three lambdas would pass 3 to FeaturePutOn.
            int number = i;
            UiButton feature = UiButton("Feature" + i, gui.FeaturePanel.transform, () => shop.FeaturePutOn(number));
            feature.transform.localPosition = new Vector3(i * 2, 0, 0);
            Looks(feature.gameObject);
            featureRects[i] = (RectTransform)feature.transform;
        }
        gui.SelectableQuad = Ui("SelectQuad", s).AddComponent<SelectQuard>();
        // SelectQuard receives the three feature buttons' RectTransforms in slot order.
        gui.SelectableQuad.Buttons = featureRects;

        gui.ShopSpecialMenu = Ui("ShopSpecial", s);
        Transform special = gui.ShopSpecialMenu.transform;
        UiButton buyCrystal = UiButton("BuyCrystalButton", special, shop.BuyBossCrystall);
        Looks(buyCrystal.gameObject);
        BossCrystalShardController shards = buyCrystal.gameObject.AddComponent<BossCrystalShardController>();
        shards.Shards = new Image[5];
        for (int i = 0; i < 5; i++)
            shards.Shards[i] = Picture("Shard" + i, buyCrystal.transform);
        gui.Buy_AllShop_Button = UiButton("BuyAllShopButton", special, purchaser.BuyAllShop).gameObject;
        Looks(gui.Buy_AllShop_Button);
        Picture("AllShopIcon", gui.Buy_AllShop_Button.transform);
        gui.Buy_NoADS_Button = UiButton("BuyNoAdsButton", special, purchaser.BuyNoADS).gameObject;
        Looks(gui.Buy_NoADS_Button);

        UiButton("SkullsButton", s, null);
        GameObject skulls = Ui("SkullSubMenu", s);
        skulls.AddComponent<Animator>();
        BuySkullSubMenu skullMenu = skulls.AddComponent<BuySkullSubMenu>();
        // The skulls button is looked up by name because its listener must reference skullMenu,
        // which does not exist until after the button is made.
        s.Find("SkullsButton").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => skullMenu.IsOpen(true));
        UiButton("Buy40Button", skulls.transform, purchaser.Buy40Skulls);
        UiButton("Buy100Button", skulls.transform, purchaser.Buy100Skulls);
        UiButton("CloseSkulls", skulls.transform, () => skullMenu.IsOpen(false));
        gui.IOSRestorePurchaseButton = UiButton("RestoreButton", shopPanel, purchaser.RestorePurchases).gameObject;
        UiButton("OKLoginButton", s, ok.OKLogin);

        UiButton("SwitchLeft", s, () => env.SwitchCharacter(false));
        UiButton("SwitchRight", s, () => env.SwitchCharacter(true));
        gui.CSwitcher = Label("CharacterName", s).gameObject.AddComponent<CharacterNameSwitcher>();
        UiButton("CloseShop", s, gui.Close_Shop_Settings_Achive_menu);

        GameObject minus = Ui("MoneyMinus", s);
        Money_Minus_Animation animation = minus.AddComponent<Money_Minus_Animation>();
        animation.Anim = minus.AddComponent<Animator>();
        animation.Text_money = Label("MoneyMinusText", minus.transform);

        ShopGUI shopGui = Ui("ShopGUI", s).AddComponent<ShopGUI>();
        shopGui.CurrentItem = potion;
        // The lambda reads shopGui.CurrentItem at click time, so a later change of item is the one
        // bought.
        UiButton("BuyItemButton", shopGui.transform, () => plc.BuyItem(shopGui.CurrentItem));
    }

    /// <summary>A panel of eight upgrade steps, each a ButtonActive.</summary>
    private static GameObject Upgrades(string name, Transform shop)
    {
        GameObject panel = Ui(name + "Panel", shop);
        for (int i = 0; i < 8; i++)
            Looks(UiButton(name + i, panel.transform, null).gameObject);
        return panel;
    }

    private static void Looks(GameObject button)
    {
        ButtonActive looks = button.AddComponent<ButtonActive>();
        // Both sprites are blank 1-by-1-unit art named after the button.
        looks.ActiveSprite = Art(button.name + " active", 1, 1);
        looks.PushedSprite = Art(button.name + " pushed", 1, 1);
    }
}
