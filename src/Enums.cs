// The project's own enums, with the values the code names.
// Where the code casts ints or indexes arrays, the order is kept as noted.


#region Panels

// The panel the remote/keyboard cursor works on (GameManager.curPanel).
public enum PanelType
{
    TitleScreen,
    ExitGamePop,
    FirstGuidePop,
    UpGrade1,
    UpGrade2,
    UpGrade2Buy,
    FreeUpGradePop,
    Skin,
    SkinBuy,
    FreeSkinPop,
    Shop,
    InfoPop,
    LevelSelect1,
    LevelSelect2,
    LevelSelect3,
    StoryTellPopup,
    Setting1,
    Setting2,
    Credit,
    InGame,
    TutorialPop,
    GamePausePop,
    GameSuccessPop,
    GameFailPop
}

// ToString() is a prefab under Resources/MenuInterfaces. TitleScreen is first, so a
// GameManager.menuToLoad left unset starts on the title screen. Null means "none".
public enum MenuInterfaces
{
    TitleScreen,
    Upgrades1,
    Upgrades2,
    Upgrades2_Menu,
    Upgrades2_Preview,
    Skins,
    Shop,
    LevelSelect,
    Settings,
    NavigationBar,
    Null
}

// ToString() is a prefab under Resources/Popups (LoadingPrefab: Resources/Loading).
public enum PopupNames
{
    ExitConfirmation_Popup,
    FirstGuide_Popup,
    FreeSkin_Popup,
    FreeUpgrade_Popup,
    Info_PopUp,
    InGameMenu_Popup,
    LevelCompleted_Popup,
    LevelFailed_Popup,
    LevelFailedContinue_Popup,
    LoadingPrefab,
    Rate_Popup,
    StoryTelling_Popup,
    StoryTelling_PopupLevel
}

// ToString() is a prefab under Resources/Interfaces.
public enum GUIInterfaceNames
{
    GameOver
}

// ToString() is the scene name.
public enum SceneNames
{
    MainMenu,
    TitleScreen,
    Garage_Small,
    Level1,
    EmptyScene,
    Credits
}

public enum LoadingDirection
{
    Default,
    Auto,
    TopToBottom
}

// ToString() is an Animator trigger.
public enum AnimTriggers
{
    Play,
    StartIntro,
    StartIntroReverse,
    StartTitleScreen,
    StartUpgrades1,
    StartUpgrades2,
    StartCar,
    StartCarReverse,
    StartCarReverse0,
    StartShop,
    ReverseAnimationShop,
    StartSettings,
    StartLevelSelect,
    StartSelectedLevel,
    StartReverseCylinder2,
    ReverseCylinder2,
    ReversePopUp,
    StartProjectorReverse
}

#endregion


#region Buttons

// ToString() is compared with the names of the button objects.
public enum AllButtons
{
    AccelerationButton_InGameInterface,
    BackButton_InGameInterface,
    BackButton_Menu,
    BackButton_TitleScreen,
    BrakeButton_InGameInterface,
    BuyButton_BG,
    CancelButton_BG,
    ClearData,
    CloseBtn_Info_PopUp,
    CloseButton_ShopPopup,
    CloseButton_StoryPopup,
    Credits_Settings,
    Drill_2_Trans_Button,
    FbLike,
    FbShare,
    FireButton_InGameInterface,
    FrontButton_InGameInterface,
    FxButton,
    Gun_1_Trans_Button,
    Helicopter_3_Trans_Button,
    LaterButton_Upgrades,
    MainMenuButton_GameOver,
    MenuButton_InGameGameCompletedPopup,
    MenuButton_InGameInterface,
    MenuButton_InGameLevelCompletedPopup,
    MenuButton_InGameMenuPopup,
    MusicButton,
    NeverButton_Upgrades,
    NextButton_Upgrades,
    NextButton_Upgrades2,
    NextCarButton_Upgrades,
    NextPage_Settings,
    NextWorldButton_LevelSelect,
    NoButton_ConfirmationPopup,
    Normal_0_Trans_Button,
    PlayButton_TitleScreen,
    PreviousCarButton_Upgrades,
    PreviousPage_Settings,
    PreviousWorldButton_LevelSelect,
    QL1,
    QL2,
    RateButton_Upgrades,
    RestartButton_GameOver,
    RestartButton_InGameGameCompletedPopup,
    RestartButton_InGameLevelCompletedPopup,
    RestartButton_InGameMenuPopup,
    ResumeButton_InGameMenuPopup,
    RewardButton_TitleScreen,
    SettingsButton_TitleScreen,
    ShopButton_Upgrades2,
    ShopNextPack,
    ShopPreviousPack,
    SkinsButton_Upgrades2,
    StoreButton_Upgrades2,
    UpgradeButton_Upgrades,
    UpgradesButton_Upgrades2,
    WatchVideo,
    YesButton_ConfirmationPopup
}

// ToString() is compared with the names of the in-game transform buttons.
public enum TransformButtons
{
    TruckButton,
    GunButton,
    DrillButton,
    HelicopterButton
}

#endregion


#region Texts

// Order = the columns of LanguageXMLColumns. The code casts ints to it
// (saved language, LanguageChecker cycling 0..13) and indexes a 14-entry array with it.
public enum SuportedLanguages
{
    EN,
    FR,
    ES,
    DE,
    IT,
    RU,
    JP,
    KR,
    CN,
    SV,
    TH,
    PL,
    PT,
    AR
}

// ToString() is the StringID of the text XML.
public enum TextIds
{
    backButton_id,
    buy_id,
    coins_id,
    coinsReward_id,
    fbLike_id,
    fbShare_id,
    free_id,
    gameCompleteStoryPopup_id,
    heliTutorial_id,
    level_id,
    music_id,
    nameCarPreview_id,
    nameSelectLevel_id,
    nameSettings_id,
    nameUpgrades_id,
    pack1StoryPopup_id,
    pack2StoryPopup_id,
    pack3StoryPopup_id,
    pack4StoryPopup_id,
    pack5StoryPopup_id,
    popup_id,
    purchaseFailed_id,
    purchaseSuccessful_id,
    ratepopupText_id,
    settings_id,
    shop_id,
    skinName_id,
    skinsTutorial_id,
    soundFx_id,
    transformTutorial_id,
    tweet_id,
    upgradelevel_id,
    upgradeTutorial_id,
    watchVideo_id,
    world_id
}

// Parameter type of GameManager.LanguageSetIsDone only.
public enum LanguageMessages
{
    NoError
}

#endregion


#region Sounds

// AllSounds.GetSoundName indexes its serialized name list with (int)SoundNames,
// so that list must hold the clip names in this order.
public enum SoundNames
{
    Buttons_Arrow,
    Buttons_Back,
    Buttons_Small,
    Buttons_Square,
    Collect_Experience,
    Collectables_Coin,
    HUD_ButtonPause,
    HUD_ButtonTransform,
    HUD_Fx,
    InGame_CarTeleport,
    InGame_MusicDesert,
    InGame_MusicForest,
    InGame_MusicVulcan,
    LS_Music,
    LS_RotatePanel,
    MusicCinematic,
    Obstacle_Explosion01,
    Obstacle_StoneMultipleHit,
    Sett_ButtonArrow_Click,
    Sett_ButtonBig_Click,
    Shop_Page,
    Skins_SelectSkin,
    Skins_SkinConfirmation,
    Truck_EngineTruck,
    Truck_MenuTransformation_DrillIn,
    Truck_MenuTransformation_DrillOut,
    Truck_MenuTransformation_GunIn,
    Truck_MenuTransformation_GunOut,
    Truck_MenuTransformation_HeliIn,
    Truck_MenuTransformation_HeliOut,
    Truck_MenuTransformation_TruckIn,
    Truck_MenuTransformation_TruckOut,
    Truck_Transformation_DrillIn,
    Truck_Transformation_DrillOut,
    Truck_Transformation_GunIn,
    Truck_Transformation_GunOut,
    Truck_Transformation_HeliIn,
    Truck_Transformation_HeliOut,
    Truck_Transformation_TruckIn,
    Truck_Transformation_TruckOut,
    TS_Music,
    U1_Music,
    U2_ButtonPlus_Click,
    U2_ButtonSmallBuy_Click,
    U2_ButtonSmallCancel_Click,
    U2_Music,
    U2_PopUp_UpgradesSkinsDetails,
    U2_UpgradeConfirmation,
    VO_Story1,
    VO_Story2,
    VO_Story3,
    VO_Story4,
    VO_Story5,
    VO_Story6
}

#endregion


#region Loading

public enum LoadMessages
{
    NoError
}

#endregion


#region Ads

// The value order is the default ad order (AdvertisementManager casts the index),
// and ToString() is matched against the names in the ad-order config file.
public enum SuportedAdsSKDs
{
    CHARTBOOST,
    ADCOLONY,
    APPLOVIN
}

public enum SuportedVIdeoAdsSKDs
{
    CHARTBOOST,
    ADCOLONY,
    APPLOVIN
}

#endregion


#region Car

// The four truck forms of the garage are cast from 0..3 (stock = 0, speedster = 3);
// the names are part of asset paths, text ids and a PlayerPrefs key.
public enum CarTransforms
{
    stock,
    monster,
    polycarbonate,
    speedster,
    Truck
}

// In-game forms, in the order of the car script slots (CarScriptsManager):
// 0 Truck, 1 FireTruck (gun), 2 Drill, 3 Chopper. ToString() is matched with button names.
public enum TransformMode
{
    Truck,
    Gun,
    Drill,
    Helicopter
}

// Screen controls sent through IPlayerInput.
public enum Keys
{
    up,
    down,
    left,
    right,
    fire,
    transformTruck,
    transformGun,
    transformDrill,
    Helicopter,
    Automatic
}

public enum Colectables
{
    Gold,
    Artefact,
    TimeBonus
}

// Upgrade tiers: index into carUpgrades[car] (0 = none bought yet, 1 and 2 = the two tiers).
public enum UpgradesTypes
{
    BulletSteel = 0,
    Steel = 1,
    BuletSteel = 2
}

// Colours of the first upgrade tier: 4 prices each (SavedProperties.carUpgrades).
public enum Upgrade1Color
{
    First = 0,
    Second = 1,
    Third = 2,
    Last = 3,
    Count = 4
}

// Colours of the second upgrade tier.
public enum Upgrade2Color
{
    First = 0,
    Second = 1,
    Third = 2,
    Last = 3,
    Count = 4
}

// Skin state. carSkins holds 0 for a skin owned and its price for one not bought.
public enum Product
{
    Bought = 0,
    NotBought = 1
}

// PlayerPrefs int flags.
public enum State
{
    False = 0,
    True = 1
}

#endregion


#region Tweens

public enum MoveTween
{
    MoveTo,
    MoveFrom,
    ScaleTo,
    ScaleFrom,
    RotateTo,
    RotateFrom,
    RotateBy
}

public enum ColorTween
{
    ColorTo,
    ColorFrom
}

public enum FadeTween
{
    FadeTo,
    FadeFrom
}

#endregion


#region Layout

public enum AlignPosition
{
    TopLeft,
    TopRight,
    MiddleLeft,
    MiddleRight,
    BottomLeft,
    BottomRight
}

public enum ScaleType
{
    Both,
    Horizontal,
    Vertical
}

#endregion


#region Analytics

// Event ids sent to the Android side with GameManager.sendUmengEvent(int, ...).
public static class UmengEventID
{
    // First coin purchase (ShopController, "FirstBuyCoin"). No id for it in the code:
    // 117 is the one free number among the "first time" ids (77-116 upgrades, 118 first skin bought).
    public const int Payment_enter = 117;
}

#endregion
