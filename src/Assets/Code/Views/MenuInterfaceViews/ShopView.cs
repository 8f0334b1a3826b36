/*
 * Handles clicks in the shop menu, passing purchases, page changes, video watching and social
 * actions to a ShopController taken from the same GameObject in Start. Navigation buttons load the
 * Upgrades2 or LevelSelect menus and then disable this view. The checks are independent ifs, so
 * every branch whose test matches a button name runs. The two social buttons can act only once per
 * instance because of two flags set on the first click.
 */
using UnityEngine;

public class ShopView : GenericMenuInterfaceView
{
    private ShopController shopController;
    /// <summary>
    /// Set on the first FbLike or FbShare click; nothing here clears them, so later clicks on those
    /// buttons are ignored.
    /// </summary>
    private bool fbLikeClicked;
    private bool fbShareClicked;

    public override void Start()
    {
        base.Start();

        // Taken after base.Start has run.
        shopController = GetComponent<ShopController>();
        Debug.Log("In momentul in care ma uit la un video, cand se termina, tre sa apelez functia de resume!!!!");
    }

    public override void PerformClickActions(GameObject button)
    {
        DebugMessages.Write("button pressed " + button.name);

        base.PerformClickActions(button);

        if (button.name == AllButtons.BackButton_Menu.ToString())
        {
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Back, false);

            menuController.LoadMenu(MenuInterfaces.Upgrades2, gameObject, 1.0f);
            DisableGenericInterfaceView();
        }

        if (button.name == AllButtons.NextButton_Upgrades2.ToString())
        {
            Debug.Log("LevelSelect");
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Small, false);

            menuController.LoadMenu(MenuInterfaces.LevelSelect, gameObject, 1.0f);
            DisableGenericInterfaceView();
        }
        if (button.name == AllButtons.UpgradesButton_Upgrades2.ToString())
        {
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Small, false);

            Debug.Log("Upgrade");
            menuController.LoadMenu(MenuInterfaces.Upgrades2, gameObject, 1.0f);
            DisableGenericInterfaceView();
        }
        if (button.name == AllButtons.SkinsButton_Upgrades2.ToString())
        {
            Debug.Log("skins");
            // A static flag on Upgrades2Controller is set before loading Upgrades2, so it stays
            // set across the menu change.
            Upgrades2Controller.showSkinsPrefab = true;
            menuController.LoadMenu(MenuInterfaces.Upgrades2, gameObject, 1.0f);
            DisableGenericInterfaceView();
        }


        // Substring matches are ordinal and case-sensitive: any name containing "Page" goes to
        // ChangePage(string) and any containing lowercase "pack" goes to BuyItem. ShopNextPack
        // contains "Pack", not "pack", so it reaches only its own branch below.
        if (button.name.Contains("Page"))
        {
            shopController.ChangePage(button.name);
        }

        if (button.name.Contains("pack"))
        {
            shopController.BuyItem(button.name);
        }

        if (button.name == AllButtons.ShopNextPack.ToString())
        {
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Shop_Page, false);

            // Steps the page by +1 here and by -1 for the previous button.
            shopController.ChangePage(1);
        }

        if (button.name == AllButtons.ShopPreviousPack.ToString())
        {
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Shop_Page, false);
            shopController.ChangePage(-1);
        }

        if (button.name == AllButtons.WatchVideo.ToString())
        {
            shopController.WatchVideo();
        }
        // The flag is set before the call, so a second click is blocked even if the share does not
        // finish.
        if ((button.name == AllButtons.FbShare.ToString()) && (!fbShareClicked))
        {
            fbShareClicked = true;
            shopController.ShareOnFacebook();
        }
        if ((button.name == AllButtons.FbLike.ToString()) && (!fbLikeClicked))
        {
            fbLikeClicked = true;
            DebugMessages.Write("WTF???");
            shopController.FbLike();
        }
    }
}
