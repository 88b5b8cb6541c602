/*
 * Checks how the game meets its native plugin layer: messages sent to ZenvirixCMS by name, calls
 * it passes on to the device, purchases, native ad covers and the icon pool, the back key,
 * pop-ups, the FPS HUD and editor helpers. Most tests send text commands such as "call Object
 * Method args" through Run. They then read static flags, PlayerPrefs, logged lines, object parents
 * or the calls recorded in AndroidJavaObject.calls. Waits advance time so that delayed work, such
 * as icon refills, cover reloads and alert timers, finishes before anything is asserted.
 */
using System.IO;
using System.Linq;
using UnityEditor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class PluginTests : GameTest
{
    /// <summary>
    /// Matches a recorded call only when the method name is equal and the arguments are equal in
    /// count, order and value. Device("startAction", "Reward") does not match a startAction call
    /// made with "Back", and with no arguments only calls with empty argument lists match.
    /// </summary>
    static bool Device(string method, params object[] args) => AndroidJavaObject.calls.Any(c => c.method == method && c.args.SequenceEqual(args));
    static Transform Holder(string path) => Find(path).transform;
    /// <summary>
    /// Fetched again on each use, so it sees the covers and pool as they currently are.
    /// </summary>
    static NativeManager Ads => Get<NativeManager>("Canvas");

    [Fact]
    public void PlugInMessagesAreRead()
    {
        // A true ready message sets cmsReady and asks the device for the native id.
        Run("call ZenvirixCMS onCMSReady true");
        Assert.True(ZenvirixCMS.cmsReady);
        Assert.True(Device("getNativeId"));
        // daily#dailyReward#7 is split on '#', and the logged line carries the field name and the
        // value 7.
        Run("call ZenvirixCMS onCMSReady false", "call ZenvirixCMS BannerAlert Ready", "call ZenvirixCMS ValueFromServer daily#dailyReward#7",
            "call ZenvirixCMS RewardFinished 5", "call ZenvirixCMS CurrentTime 13.12.2026 10:00:00", "call ZenvirixCMS NativeAdsResults place_1");
        Assert.False(ZenvirixCMS.cmsReady);
        Assert.True(ZenvirixCMS.bannerReady);
        Assert.True(Logged("field:dailyReward sa servera je: 7"));
        Assert.True(Logged("Reward finnished Nagrade : 5"));
        // Only the start of the time line is checked, not the parsed time.
        Assert.True(Logged("Trenutno vreme na serveru je: "));
        Assert.Equal("place_1", ZenvirixCMS.nativePlacmentID);
    }

    [Fact]
    public void ActionResultsShowTheAlertStartTheRewardOrLog()
    {
        // NotReady shows the info pop-up with the no-video text. Ready for reward starts the
        // device action "Reward". Ready for any other name only logs it.
        Run("call ZenvirixCMS isActionLoadedResult NotReady#reward");
        Assert.True(Find("Canvas/PopUpInfo").activeSelf);
        Assert.Equal(LanguageManager.noVideoAvailable, Get<Text>("Canvas/PopUpInfo/Text").text);
        Run("call ZenvirixCMS isActionLoadedResult Ready#reward");
        Assert.True(Device("startAction", "Reward"));
        Run("call ZenvirixCMS isActionLoadedResult Ready#interstitial");
        Assert.True(Logged("Action sa imenom: interstitial je dostupan"));
    }

    [Fact]
    public void PriceIsShownForUnlockAllOnly()
    {
        // Only the unlockAll price is written to the shop label; the RemoveAds price leaves
        // "2.99$" in place.
        Run("call ZenvirixCMS PriceInApp unlockAll#2.99$");
        Assert.Equal("2.99$", Get<Text>("Canvas/Shop/Price").text);
        Run("call ZenvirixCMS PriceInApp RemoveAds#0.99$");
        Assert.Equal("2.99$", Get<Text>("Canvas/Shop/Price").text);
    }

    [Fact]
    public void CallsReachTheDevice()
    {
        var cms = Get<ZenvirixCMS>("ZenvirixCMS");
        cms.ShowBanner("top");
        cms.HideBanner();
        cms.IsActionLoaded("reward");
        cms.GetValueFromServer("daily", "dailyReward");
        cms.GetCurrentTimeFromServer();
#pragma warning disable CS0612
        // Suppresses the obsolete-member warning for this call.
        cms.GetValueFromServerWithValues(3, 4);
#pragma warning restore CS0612
        Assert.True(Device("showBanner", "top"));
        Assert.True(Device("hideBanner"));
        Assert.True(Device("isActionLoaded", "reward"));
        Assert.True(Device("getValue", "daily", "dailyReward"));
        Assert.True(Device("getCurrentTimeFromServer"));
        // The integer arguments reach the device as the strings "3" and "4".
        Assert.True(Device("getValueFromServer", "3", "4"));

        // Every button under the canvas plays the click and asks for the ad of its tag.
        Find("Canvas/FaceHairMenu/Back").tag = "Back";
        // The counter is read before the click so that exactly one extra play can be checked.
        int played = Get<AudioSource>("SoundManager/SoundClick").played;
        Run("click Canvas/FaceHairMenu/Back");
        Assert.Equal(played + 1, Get<AudioSource>("SoundManager/SoundClick").played);
        Assert.True(Device("startAction", "Back"));
    }

    [Fact]
    public void BuyingGoesToBillingWhichAnswersUnpaid()
    {
        // Each purchase request is recorded under its product name, in order, and no unlock keys
        // are written to PlayerPrefs.
        Run("call ZenvirixCMS BuyUnlockAll", "call ZenvirixCMS BuyRemoveAds", "call ZenvirixCMS Restore");
        Assert.Equal(new[] { "unlockAll", "RemoveAds", "Restore" }, ZenvirixInAppBinding.messages);
        Assert.False(PlayerPrefs.HasKey("unlockAll"));
        Assert.False(PlayerPrefs.HasKey("RemoveAds"));
    }

    [Fact]
    public void PurchasesUnlockAndRemoveAds()
    {
        // Shows all shop buttons first so that their hiding after each purchase can be observed.
        foreach (string b in new[] { "UnlockAll", "RemoveAds", "Restore" }) Find("Canvas/Shop/" + b).SetActive(true);
        // Clears the unlock flag so that item 2 starts locked.
        GlobalVariables.isUnlockAll = false;
        Run("click Canvas/FaceHairMenu/Hair");
        Assert.True(Find(Item + "2/Lock").activeSelf);

        Get<ZenvirixCMS>("ZenvirixCMS").InAppPurchased("unlockAll");
        // The short wait lets the item locks refresh after the flag is set.
        Run("wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("unlockAll"));
        Assert.True(GlobalVariables.isUnlockAll);
        Assert.False(Find("Canvas/Shop/UnlockAll").activeSelf);
        // Restore stays visible after unlockAll alone and is hidden only once RemoveAds has also
        // been bought.
        Assert.True(Find("Canvas/Shop/Restore").activeSelf);
        Assert.False(Find(Item + "2/Lock").activeSelf);

        Get<ZenvirixCMS>("ZenvirixCMS").InAppPurchased("RemoveAds");
        // RemoveAds is passed on as "removeADs" and also hides the banner on the device.
        Assert.Equal(new[] { "removeADs" }, ZenvirixCMSBinding.messages);
        Assert.True(Device("hideBanner"));
        Assert.False(Find("Canvas/Shop/RemoveAds").activeSelf);
        Assert.False(Find("Canvas/Shop/Restore").activeSelf);

        // An unknown product writes no PlayerPrefs key.
        Get<ZenvirixCMS>("ZenvirixCMS").InAppPurchased("coins");
        Assert.False(PlayerPrefs.HasKey("coins"));
    }

    [Fact]
    public void CoversGoToTheHolderOfTheScreenShown()
    {
        // Traced below: Play puts cover1 in FaceCustomMenu's holder. The piercing menu takes
        // cover2 and sends cover1 back to the master holder. The share menu takes cover2, the main
        // menu puts cover1 under Play, and Options parks both covers in the master holder.
        Transform cover1 = Ads.nativeCoverScena1.transform, cover2 = Ads.nativeCoverScena2.transform;
        Run("click Canvas/MainMenu/Play");
        Assert.Same(Holder("Canvas/FaceCustomMenu/NativeAdsHolder"), cover1.parent);
        Run("call Canvas ShowMenu PiercingTattoMenu");
        Assert.Same(Holder("Canvas/PiercingTattoMenu/NativeAdsHolder"), cover2.parent);
        Assert.Same(Holder("Canvas/NativeAdsMasterHolder"), cover1.parent);
        Run("call Canvas ShowMenu ShareMenu");
        Assert.Same(Holder("Canvas/ShareMenu/NativeAdsHolder"), cover2.parent);
        Run("call Canvas ShowMenu MainMenu");
        Assert.Same(Holder("Canvas/MainMenu/Play/NativeAdsHolder"), cover1.parent);
        Run("call Canvas ShowMenu Options");
        Assert.Same(Holder("Canvas/NativeAdsMasterHolder"), cover1.parent);
        Assert.Same(Holder("Canvas/NativeAdsMasterHolder"), cover2.parent);
    }

    [Fact]
    public void IconPoolFillsListsAndIsRefilled()
    {
        // With loadTime set to 1, one icon exists after 0.2 seconds and five after 6 seconds, all
        // kept under the scroll holder.
        NativeManager.loadTime = 1;
        Run("wait 0.2");
        Assert.Single(Ads.listScrollIems);
        Run("wait 6");
        Assert.Equal(5, Ads.listScrollIems.Count);
        Assert.All(Ads.listScrollIems, i => Assert.Same(Holder("Canvas/NativeAdsMasterHolder/NativeAdsScrollHolder"), i.transform.parent));

        // A list gets an icon after every third item.
        Run("click Canvas/MakeUpDesk/Lips", "wait 0.1");
        Transform content = Holder("Canvas/List/ScrollView/Content");
        // The child at index 4 is an ad icon and index 5 is a list item again.
        Assert.Equal("NativeAd_4", content.GetChild(4).name);
        Assert.Equal("ButtonEmpty(Clone)", content.GetChild(5).name);

        // A removed icon is replaced by a spare one, and the pool is refilled.
        GameObject shown = content.GetChild(4).gameObject;
        // The removed icon's place at index 4 is taken at once by a spare named "cNativeAd_4". The
        // removed one counts as destroyed 0.2 seconds later, and the pool is back to five after
        // 1.5 seconds.
        Ads.RemoveItemScroll(shown);
        Assert.Equal("cNativeAd_4", content.GetChild(4).name);
        Run("wait 0.2");
        Assert.False(shown);
        Run("wait 1.5");
        Assert.Equal(5, Ads.listScrollIems.Count);

        GameObject spare = Ads.listScrollIems.Last();
        // Removing from the pool lowers the count to 4 at once; within 1.5 seconds the object is
        // destroyed and the pool is back to five.
        Ads.RemoveItemScrollFromPool(spare);
        Assert.Equal(4, Ads.listScrollIems.Count);
        Run("wait 1.5");
        Assert.False(spare);
        Assert.Equal(5, Ads.listScrollIems.Count);

        // A list opened after another gets its icons after every third item only.
        Run("click Canvas/FaceHairMenu/Hair", "wait 0.1");
        // For each child index i, an ad is expected exactly when i > 0 and i % 4 == 0. So indices
        // 4 and 8 are ads, while 0 and 5 are not.
        Assert.All(content.Cast<Transform>().Select((t, i) => (t.name, i)), c => Assert.Equal(c.i > 0 && c.i % 4 == 0, c.name.StartsWith("NativeAd")));
        Assert.Equal("NativeAd_4", content.GetChild(4).name);
    }

    [Fact]
    public void ClearedCoverIsLoadedAgain()
    {
        NativeAdTest cover = Ads.nativeCoverScena1;
        // The cleared cover counts as destroyed at once. After 1.2 seconds a new one named
        // NativeAdCover fills nativeCoverScena1 and sits under the master holder.
        Ads.ClearLoadCover(cover);
        Assert.False(cover);
        Run("wait 1.2");
        Assert.True(Ads.nativeCoverScena1);
        Assert.Equal("NativeAdCover", Ads.nativeCoverScena1.name);
        Assert.Same(Holder("Canvas/NativeAdsMasterHolder"), Ads.nativeCoverScena1.transform.parent);
    }

    [Fact]
    public void FaceCustomHolderIsShownAndReplaysItsAnimation()
    {
        // Showing the holder fires Stop at once and Open only after about 0.6 seconds.
        Ads.ShowFaceCustomMenuHolder(false);
        Assert.False(Find("Canvas/FaceCustomMenu/NativeAdsHolder").activeSelf);
        Ads.ShowFaceCustomMenuHolder(true);
        var animator = Get<Animator>("Canvas/FaceCustomMenu/NativeAdsHolder");
        Assert.Equal(new[] { "Stop" }, animator.triggers);
        Run("wait 0.6");
        Assert.Equal(new[] { "Stop", "Open" }, animator.triggers);
    }

    [Fact]
    public void SoundSwitchTurnsClicksOffAndOn()
    {
        Assert.True(SoundManager.soundOn);
        var click = Get<AudioSource>("SoundManager/SoundClick");
        // Each switch flips the click sound and saves the state as SoundOn: 0 when off, 1 when on.
        Run("call SoundManager SoundSwitch");
        Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));
        int played = click.played;
        Run("click Canvas/FaceHairMenu/Back");
        Assert.Equal(played, click.played);
        Run("call SoundManager SoundSwitch", "click Canvas/FaceHairMenu/Back");
        Assert.Equal(played + 1, click.played);
        Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));
    }

    [Theory]
    [InlineData("faceMorf", "Canvas/FaceCustomMenu/Back")]
    [InlineData("faceHair", "Canvas/FaceHairMenu/Back")]
    [InlineData("faceMakeUp", "Canvas/MakeUpDesk/Back")]
    [InlineData("facePiercing", "Canvas/PiercingTattoMenu/Back")]
    [InlineData("saveShare", "Canvas/ShareMenu/Back")]
    [InlineData("sharePicture", "Canvas/ShareMenu/PictureExit")]
    [InlineData("shareText", "Canvas/ShareMenu/TextExit")]
    [InlineData("loadMenu", "Canvas/Load/Exit")]
    [InlineData("options", "Canvas/Options/Exit")]
    [InlineData("popUpTemplate", "Canvas/PopUpYesNo/No")]
    public void BackKeyPressesTheScreensBackButton(string state, string button)
    {
        // Escape must press the button chosen by StateToEscape exactly once.
        int pressed = 0;
        Get<Button>(button).onClick.AddListener(() => pressed++);
        Get<EscapeButton>("EscapeButton").StateToEscape = state;
        Run("key Escape");
        Assert.Equal(1, pressed);
    }

    [Fact]
    public void BackKeyAtTheMainMenuAsksForTheExitAdAndInCopyHidesTheSlots()
    {
        // In the start state Escape asks for the Exit action. From the face menu it returns to the
        // main menu, and in the "copy" state it hides the slots.
        Run("key Escape");
        Assert.True(Device("startAction", "Exit"));
        Run("click Canvas/MainMenu/Play", "key Escape");
        Assert.True(Find("Canvas/MainMenu").activeSelf);
        Assert.False(Find("Canvas/FaceCustomMenu").activeSelf);

        Tap("CopyPaste/Copy");
        Get<EscapeButton>("EscapeButton").StateToEscape = "copy";
        Run("key Escape");
        Assert.Equal(-1, CopyComandHolder.copyActiveState);
    }

    [Fact]
    public void AfterAPopUpTheBackKeyReturnsToTheScreenShowing()
    {
        string[] screens = { "MainMenu", "FaceCustomMenu", "FaceHairMenu", "MakeUpDesk", "PiercingTattoMenu", "ShareMenu", "Load", "Options" };
        // Only the main menu is active at the start.
        Assert.Equal(new[] { "MainMenu" }, screens.Where(s => Find("Canvas/" + s).activeSelf));
        // Saves, deletes the save from the Load screen through the pop-up, then presses Escape,
        // which closes Load and returns to the main menu.
        Run("click Canvas/ShareMenu/Save", "wait 0.2", "click Canvas/MainMenu/LoadButton", "click Canvas/Load/ScrollView/Content/ButtonEmpty(Clone)/Delete",
            "click Canvas/PopUpYesNo/Yes", "key Escape");
        Assert.False(Find("Canvas/Load").activeSelf);
        Assert.True(Find("Canvas/MainMenu").activeSelf);

        Run("click Canvas/MainMenu/Play", "click Canvas/FaceCustomMenu/Next", "click Canvas/FaceHairMenu/Next", "click Canvas/MakeUpDesk/Reset");
        // Opening a pop-up switches the escape state to popUpTemplate. Escape closes the pop-up
        // and restores the state of the screen beneath, here faceMakeUp.
        Assert.Equal("popUpTemplate", Get<EscapeButton>("EscapeButton").StateToEscape);
        Run("key Escape");
        Assert.Equal("faceMakeUp", Get<EscapeButton>("EscapeButton").StateToEscape);
        Assert.False(Get<Animator>("Canvas/PopUpYesNo").GetBool("IsOpen"));
    }

    [Theory]
    [InlineData("resetHairFaceMenu", 0, new[] { 1 })]
    [InlineData("resetMakeUp", 0, new[] { 2, 3 })]
    [InlineData("resetMakeUpAll", 1, new[] { 2, 3 })]
    [InlineData("resetPiercing", 0, new[] { 4, 5 })]
    [InlineData("deleteSave", 2, new[] { 6 })]
    public void PopUpShowsItsTextsAndOnlyItsListeners(string name, int text, int[] on)
    {
        var popUp = Get<PopUpYesNo>("Canvas/PopUpYesNo");
        // Setting resetPiercing first means any listeners it switched on must be switched off
        // again by the second call.
        popUp.SetPopUp("resetPiercing");
        popUp.SetPopUp(name);
        Assert.Equal(LanguageManager.listPopUpText[text].pitanje, Get<Text>("Canvas/PopUpYesNo/Question").text);
        Assert.Equal(LanguageManager.listPopUpText[text].buttonYes, Get<Text>("Canvas/PopUpYesNo/Yes/Text").text);
        var yes = Get<Button>("Canvas/PopUpYesNo/Yes").onClick;
        // Listener 0 is always on, the listed indices are on and the rest are off. For
        // resetMakeUpAll, 0, 2 and 3 are RuntimeOnly while 1, 4, 5 and 6 are Off.
        for (int i = 0; i < yes.GetPersistentEventCount(); i++)
            Assert.Equal(i == 0 || on.Contains(i) ? UnityEventCallState.RuntimeOnly : UnityEventCallState.Off, yes.GetPersistentListenerState(i));
    }

    [Fact]
    public void UnknownPopUpLogsAndChangesNothing()
    {
        var popUp = Get<PopUpYesNo>("Canvas/PopUpYesNo");
        popUp.SetPopUp("deleteSave");
        // An unknown name logs an error naming it between dashes and keeps the deleteSave texts
        // and listener 6.
        popUp.SetPopUp("nothing");
        Assert.Equal(LanguageManager.listPopUpText[2].pitanje, Get<Text>("Canvas/PopUpYesNo/Question").text);
        Assert.Equal(UnityEventCallState.RuntimeOnly, Get<Button>("Canvas/PopUpYesNo/Yes").onClick.GetPersistentListenerState(6));
        Assert.Contains(Errors, e => e.Contains("-nothing-"));
        // Clears the expected error from the log after it has been checked.
        Debug.logs.Clear();
    }

    [Fact]
    public void AlertHidesAfterThreeSecondsAndANewOneStartsThemAgain()
    {
        var alert = Get<PopUpInfo>("Canvas/PopUpInfo");
        // The alert hides 3 seconds after the latest call. The second alert at 2 seconds is still
        // shown at 4 seconds and hidden by 5.1 seconds.
        alert.ShowAlert("first");
        Run("wait 2");
        alert.ShowAlert("second");
        Assert.Equal("second", Get<Text>("Canvas/PopUpInfo/Text").text);
        Run("wait 2");
        Assert.True(Find("Canvas/PopUpInfo").activeSelf);
        Run("wait 1.1");
        Assert.False(Find("Canvas/PopUpInfo").activeSelf);
    }

    [Fact]
    public void HudShowsTheFrameRateInItsBandColour()
    {
        var hud = Get<GUIText>("HUDFPS");
        // The font size is one twentieth of the screen height, for example 54 on a screen 1080
        // pixels high.
        Assert.Equal(Screen.height / 20, hud.fontSize);
        Run("wait 0.5");
        Assert.Equal("60.00 FPS", hud.text);
        Assert.Equal(Color.green, hud.material.color);
        // Lowering timeScale moves the shown rate into the red band at 0.2 and the yellow band at
        // 0.4.
        Time.timeScale = 0.2f;
        Run("wait 0.6");
        Assert.Equal(Color.red, hud.material.color);
        Time.timeScale = 0.4f;
        Run("wait 0.6");
        Assert.Equal(Color.yellow, hud.material.color);
    }

    [Fact]
    public void EditorHelpersManagePrefsHoldersTagsAndScreenshots()
    {
        Run("call HelpTest RemoveHolders");
        Assert.Null(Find("Canvas/MainMenu/Play").transform.Find("NativeAdsHolder"));
        Assert.Null(Find("Canvas").transform.Find("NativeAdsMasterHolder"));
        // Renaming ShareMenu makes AddHolders fail to find it, so the path error below is logged.
        Find("Canvas/ShareMenu").name = "ShareMenuOld";
        Run("call HelpTest AddHolders");
        Assert.NotNull(Find("Canvas/MainMenu/Play/NativeAdsHolder"));
        // AddHolders sets the FaceCustomMenu holder at (0, 50) and places the master holder at y
        // -1000.
        Assert.Equal(new Vector2(0, 50), Find("Canvas/FaceCustomMenu/NativeAdsHolder").GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(-1000, Find("Canvas/NativeAdsMasterHolder").transform.localPosition.y);
        Assert.Contains(Errors, e => e == "Nepostoji putanja: ShareMenu");
        Debug.logs.Clear();

        Run("call HelpTest SaveScreenShoot");
        // Exactly one scr_*.png screenshot is written to the DataSave folder.
        Assert.Single(Directory.GetFiles(Path.Combine(Application.dataPath, "DataSave"), "scr_*.png"));
        Run("call HelpTest ResetPlayerPrefs");
        Assert.False(PlayerPrefs.HasKey("isFirstStart"));

        Run("call Canvas EditTagToGuiELements Canvas/FaceHairMenu hair");
        Assert.Equal("hair", Find("Canvas/FaceHairMenu/Back").tag);
        // After the previous call tagged the menu's elements "hair", this call capitalizes the
        // first letter to "Hair".
        Run("call Canvas EditTagFirstLetterBig Canvas/FaceHairMenu");
        Assert.Equal("Hair", Find("Canvas/FaceHairMenu/Reset").tag);
        Run("call HelpTest AddScirptToGuiELements Canvas/FaceCustomMenu");
        Assert.NotNull(Get<ScrollBarDisableRotOfModel>("Canvas/FaceCustomMenu/SkinSlider"));
        Assert.NotNull(Get<ScrollBarDisableRotOfModel>("Canvas/FaceCustomMenu/Back"));
        // The script is added to the slider and the button but not to the ad holder.
        Assert.Null(Get<ScrollBarDisableRotOfModel>("Canvas/FaceCustomMenu/NativeAdsHolder"));
    }

    [Fact]
    public void AddCurveCopiesTheFacesCurvesToThePiercingZones()
    {
        AnimationClip[] clips = Get<AnimationAddCurve>("FaceMakeupReady").clips;
        Run("call FaceMakeupReady AddCurve");
        // Each clip ends with exactly three bindings. The one copied to the piercing zones path
        // has the face binding's property and the very same curve object.
        Assert.All(clips, clip =>
        {
            EditorCurveBinding[] bindings = AnimationUtility.GetCurveBindings(clip);
            var face = bindings.Single(b => b.path == "PLAYER/PLAYER_Girl_Face_Mesh_UVs");
            var copied = bindings.Single(b => b.path == "PLAYER/PLAYER_Girl_Face_Mesh_Piercing_Zones");
            Assert.Equal(face.propertyName, copied.propertyName);
            Assert.Same(AnimationUtility.GetEditorCurve(clip, face), AnimationUtility.GetEditorCurve(clip, copied));
            Assert.Equal(3, bindings.Length);
        });
    }
}
