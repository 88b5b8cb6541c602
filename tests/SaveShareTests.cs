/*
 * These tests drive the game through text commands such as click, wait, slide, key, type, call,
 * pause and resume, and then check what followed. They look at the files written under data, the
 * UI state, PlayerPrefs, and the calls recorded by FB, AndroidJavaObject and Debug.logs.
 * SaveShareTests covers saving, listing, loading and deleting looks, and sharing a picture through
 * Facebook, Instagram and Twitter. It also covers Facebook login and the fan page.
 * FacebookInitTests passes 1/60 to the GameTest constructor and checks a login requested before
 * FB.Init has completed.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Facebook.Unity;
using Facebook.Unity.Samples;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts from a fresh game, so the first save takes index 2, the start value of the
/// SaveIndex pref.
/// </summary>
public class SaveShareTests : GameTest
{
    /// <summary>
    /// Tests add an item index and a child path to this prefix, as in Saves + "0/Images/Image".
    /// Index 0 is the top item, which holds the newest save.
    /// </summary>
    const string Saves = "Canvas/Load/ScrollView/Content/ButtonEmpty(Clone)#";
    /// <summary>
    /// LoadImage resizes the 2x2 texture to the image's own size, so width and height checks read
    /// the dimensions of the file on disk.
    /// </summary>
    static Texture2D Png(string file) { var t = new Texture2D(2, 2); t.LoadImage(File.ReadAllBytes(file)); return t; }
    /// <summary>
    /// Reads the load list's items in child order and returns each item's indexName, so the array
    /// shows the order on screen.
    /// </summary>
    static int[] Listed => Find("Canvas/Load/ScrollView/Content").transform.Cast<Transform>()
        .Where(t => t.name == "ButtonEmpty(Clone)").Select(t => t.GetComponent<ScrollItemLoad>().data.indexName).ToArray();

    [Fact]
    public void SaveWritesTheGirlTexturesListAndThumbnail()
    {
        // Picking hair item 1 before saving makes the saved XML hold Hair02.
        Run("click Canvas/FaceHairMenu/Hair", "click " + Item + "1", "click Canvas/ShareMenu/Save");
        // The UI camera is off right after Save and is back on after 0.2 s, so the save finishes
        // within that wait.
        Assert.False(Get<Camera>("UiCamera").enabled);
        Run("wait 0.2");
        Assert.True(Get<Camera>("UiCamera").enabled);
        Assert.Equal(2, Parser.saveIndex);

        string xml = File.ReadAllText(Path.Combine(data, "Save/XML/SakaSave2.xml"));
        GirlData saved = Parser.ReadXMLDesign(xml);
        Assert.Equal("Hair02", saved.hairItem.meshName);
        Assert.Equal(Girl.girlData.skinData.GetParam("HeadWidth"), saved.skinData.GetParam("HeadWidth"));
        Assert.Equal(Girl.girlData.hairItem.colorHair.color, saved.hairItem.colorHair.color);
        // A save always writes 16 piercing entries, one per slot, even when they are empty.
        Assert.Equal(16, XElement.Parse(xml).Element("Piercing_List").Elements("Piercing").Count());
        // Colour channels are stored as 0 to 1 floats. They are parsed with the invariant culture
        // so the decimal point does not depend on the machine's locale.
        Assert.True(float.Parse(XElement.Parse(xml).Element("Head").Element("COLOR").Attribute("red").Value, System.Globalization.CultureInfo.InvariantCulture) <= 1);

        // Each save writes four 512-wide paint textures whose names end in the save index.
        foreach (string tex in new[] { "RedTex2", "RedSljokiceTex2", "GreenTex2", "GreenSljokiceTex2" }) Assert.Equal(512, Png(Path.Combine(data, tex + ".png")).width);
        Assert.Equal(270, Png(Path.Combine(data, "thumbScreenShoot2.png")).width);
        // The newest save is the first saveItem in SavedItems.xml.
        Assert.Equal("2", XElement.Load(Path.Combine(data, "Save/XML/SavedItems.xml")).Element("saveItem").Attribute("indexName").Value);
    }

    [Fact]
    public void LoadListShowsSavesNewestFirstWithTheirThumbnails()
    {
        // The two saves take indices 2 and 3, and the list shows 3 above 2.
        Run("click Canvas/ShareMenu/Save", "wait 0.2", "click Canvas/ShareMenu/Save", "wait 0.2", "click Canvas/MainMenu/LoadButton");
        Assert.Equal(new[] { 3, 2 }, Listed);
        // Thumbnails load after the list opens, so they are checked only after the wait.
        Run("wait 0.5");
        Assert.NotNull(Get<Image>(Saves + "0/Images/Image").sprite);
        // A loaded thumbnail turns the image white, while an item that is not loaded stays black.
        Assert.Equal(Color.white, Get<Image>(Saves + "1/Images/Image").color);
        Assert.False(Find(Saves + "0/Images/Loading").activeSelf);
        Assert.Equal(LanguageManager.loadItem, Get<Text>(Saves + "0/Load/Text").text);

        // A restart reads the list back, and the next save takes the next index.
        Engine.Quit();
        Game.Start();
        Run("wait 0.5");
        // After the restart, the list read back from SavedItems.xml keeps the newest-first order.
        Assert.Equal(new[] { 3, 2 }, Parser.listSaveItem.Cast<SaveItem>().Select(s => s.indexName));
        Run("click Canvas/ShareMenu/Save", "wait 0.2");
        Assert.Equal(new[] { "4", "3", "2" }, XElement.Load(Path.Combine(data, "Save/XML/SavedItems.xml")).Elements("saveItem").Select(e => e.Attribute("indexName").Value));
    }

    [Fact]
    public void ItemsOutOfViewDropTheirThumbnails()
    {
        // Five saves take indices 2 to 6. Only the items in view load a thumbnail, and item 4
        // starts out of view.
        for (int i = 0; i < 5; i++) Run("click Canvas/ShareMenu/Save", "wait 0.2");
        Run("click Canvas/MainMenu/LoadButton", "wait 0.5");
        Assert.NotNull(Get<Image>(Saves + "0/Images/Image").sprite);
        Assert.Null(Get<Image>(Saves + "4/Images/Image").sprite);
        Assert.Equal(Color.black, Get<Image>(Saves + "4/Images/Image").color);

        // Scrolled to the bottom, the top save drops its thumbnail and the bottom one loads its own.
        Run("slide Canvas/Load/ScrollView/Scrollbar 0", "wait 0.5");
        // Scrolling to the bottom clears the sprite of the item that has left the view.
        Assert.Null(Get<Image>(Saves + "0/Images/Image").sprite);
        Assert.NotNull(Get<Image>(Saves + "4/Images/Image").sprite);
    }

    [Fact]
    public void LoadRestoresTheGirlAndHerPaint()
    {
        // The lips tool is opened and given 2.1 s before the stroke.
        Run("click Canvas/FaceHairMenu/Hair", "click " + Item + "1", "click Canvas/MakeUpDesk/Lips", "wait 2.1");
        Stroke(OnFace(0.5f, 0.3f), OnFace(0.52f, 0.3f));
        Run("click Canvas/ShareMenu/Save", "wait 0.2");
        Run("click Canvas/FaceHairMenu/Hair", "click " + Item + "2", "click Canvas/MakeUpDesk/ZoomOut", "click Canvas/MakeUpDesk/Reset", "click Canvas/PopUpYesNo/Yes");
        // After Reset, no pixel of the green paint texture is left with alpha above 0.
        Assert.DoesNotContain(Get<FaceShader>(Face).GetGreenTex().GetPixels32(), c => c.a > 0);

        Run("click Canvas/MainMenu/LoadButton", "click " + Saves + "0/Load");
        Assert.Equal("Hair02", Girl.girlData.hairItem.meshName);
        Assert.True(Get<SkinnedMeshRenderer>("FaceMakeupReady/Haircuts/Hair02").enabled);
        Texture2D green = Get<FaceShader>(Face).GetGreenTex();
        // The stroke at face point (0.5, 0.3) lands on the 512 texture at 0.5*512 = 256 and
        // 0.3*512 = 153.6, truncated to 153.
        Assert.True(green.GetPixel(256, 153).a > 0.5f);

        // Painting goes on in the loaded textures.
        Run("click Canvas/MakeUpDesk/Lips", "wait 2.1");
        Stroke(OnFace(0.4f, 0.3f));
        // The texture object fetched before the stroke is the one painted: 0.4*512 = 204.8 gives
        // column 204. Loading keeps painting in the loaded texture.
        Assert.True(green.GetPixel(204, 153).a > 0.5f);
    }

    [Fact]
    public void DeleteRemovesTheSaveEverywhere()
    {
        // The top save is deleted while its thumbnail loads.
        Run("click Canvas/ShareMenu/Save", "wait 0.2", "click Canvas/ShareMenu/Save", "wait 0.2", "click Canvas/MainMenu/LoadButton", "wait 0.07");
        // Deletes save 3, the top item.
        Run("click " + Saves + "0/Delete");
        // The question shown is entry 2 of LanguageManager.listPopUpText.
        Assert.Equal(LanguageManager.listPopUpText[2].pitanje, Get<Text>("Canvas/PopUpYesNo/Question").text);
        Run("click Canvas/PopUpYesNo/Yes", "wait 0.6");
        Assert.False(File.Exists(Path.Combine(data, "thumbScreenShoot3.png")));
        Assert.False(File.Exists(Path.Combine(data, "Save/XML/SakaSave3.xml")));
        // SavedItems.xml and the on-screen list both lose the deleted entry.
        Assert.Equal(new[] { "2" }, XElement.Load(Path.Combine(data, "Save/XML/SavedItems.xml")).Elements("saveItem").Select(e => e.Attribute("indexName").Value));
        Assert.Equal(new[] { 2 }, Listed);
        // The semafor counter is back at 0 even though the delete came while a thumbnail was
        // loading.
        Assert.Equal(0, GlobalVariables.semafor);
    }

    [Fact]
    public void DeleteWithNoItemChosenOnlyLogs()
    {
        // The delete popup is opened with no list item chosen, so Yes has nothing to remove and
        // only logs an error.
        Get<PopUpYesNo>("Canvas/PopUpYesNo").SetPopUp("deleteSave");
        Run("click Canvas/PopUpYesNo/Yes");
        Assert.Contains(Errors, e => e.StartsWith("Item za brisanje"));
        Debug.logs.Clear();
    }

    [Fact]
    public void SharePictureIsTheScreensMiddleSquare()
    {
        // During the capture the UI camera is off and the app logo is shown. The wait then
        // restores both.
        Run("click Canvas/ShareMenu/Capture");
        Assert.False(Get<Camera>("UiCamera").enabled);
        Assert.True(Find("Canvas/ShareMenu/AppLogo").activeSelf);
        Run("wait 0.2");
        // The saved picture and the sprite made from it are both 1080 a side, the square cut from
        // the middle of a 1080-tall screen.
        Assert.Equal(1080, Png(Path.Combine(data, "ShareScreenShoot.png")).height);
        Assert.Equal(1080, Get<Image>("Canvas/ShareMenu/ShareImage").sprite.texture.width);
        Assert.True(Get<Camera>("UiCamera").enabled);
        Assert.False(Find("Canvas/ShareMenu/AppLogo").activeSelf);

        // The back key closes the picture.
        Assert.Equal("sharePicture", Get<EscapeButton>("EscapeButton").StateToEscape);
        // Escape goes back from the sharePicture state to saveShare.
        Run("key Escape");
        Assert.Equal("saveShare", Get<EscapeButton>("EscapeButton").StateToEscape);
    }

    [Fact]
    public void FacebookShareLogsInAsksToPublishAndPosts()
    {
        Run("click Canvas/ShareMenu/Capture", "wait 0.2", "click Canvas/ShareMenu/Facebook", "type Canvas/ShareMenu/ShareText My new look",
            "click Canvas/ShareMenu/Send", "wait 1");
        Assert.Equal(new[] { "My new look" }, FB.feed);
        Assert.True(FB.IsLoggedIn);
        Assert.Single(Directory.GetFiles(data, "photo_*.png"));
        Assert.Equal(LanguageManager.postImage, Get<Text>("Canvas/PopUpInfo/Text").text);
        Assert.True(Find("Canvas/PopUpInfo").activeSelf);
        Assert.False(Find("Canvas/LoadingGear").activeSelf);
        // Two LoginCallback entries are expected: one for the login and one for the publish
        // permission request.
        Assert.Equal(2, Debug.logs.Count(l => l.message == "LoginCallback"));

        // A refused publish permission is asked for once, not again and again.
        FB.LogOut();
        FB.declined.Add("publish_actions");
        Run("click Canvas/ShareMenu/Send", "wait 1");
        // The second send adds exactly two callbacks, so the refused permission is not asked for
        // in a loop, and nothing more is posted.
        Assert.Equal(4, Debug.logs.Count(l => l.message == "LoginCallback"));
        Assert.Single(FB.feed);
    }

    [Fact]
    public void InstagramAndTwitterHandThePictureToTheDevice()
    {
        Run("click Canvas/ShareMenu/Capture", "wait 0.2", "click Canvas/ShareMenu/Instagram");
        // Instagram gets the full path of the captured ShareScreenShoot.png.
        Assert.Contains(AndroidJavaObject.calls, c => c.method == "ShareToInstagram" && (string)c.args[0] == data + "/ShareScreenShoot.png");
        Run("click Canvas/ShareMenu/Twitter", "click Canvas/ShareMenu/Send");
        // Twitter gets the app's Google Play rate URL as its second argument.
        Assert.Contains(AndroidJavaObject.calls, c => c.method == "ShareToTwitter" && (string)c.args[1] == Get<Aplikacija>("Aplikacija").rateUrlGooglePlay);
    }

    [Fact]
    public void LoginAndLogoutSwitchTheButtons()
    {
        Run("click Canvas/MainMenu/LogIn", "wait 2");
        Assert.True(FB.IsLoggedIn);
        Assert.Equal(LanguageManager.loginSuccesufull, Get<Text>("Canvas/PopUpInfo/Text").text);
        foreach (string menu in new[] { "MainMenu", "Options" })
        {
            // After login, listener 0 on each LogIn button is off and listener 1 runs, so the same
            // button now logs out.
            Assert.Equal(UnityEventCallState.Off, Get<Button>("Canvas/" + menu + "/LogIn").onClick.GetPersistentListenerState(0));
            Assert.Equal(UnityEventCallState.RuntimeOnly, Get<Button>("Canvas/" + menu + "/LogIn").onClick.GetPersistentListenerState(1));
            Assert.Equal(LanguageManager.logOut, Get<Text>("Canvas/" + menu + "/LogIn/Text").text);
        }
        Assert.True(Get<Image>("Canvas/MainMenu/ImgLogOut").enabled);

        Run("click Canvas/MainMenu/LogIn");
        Assert.False(FB.IsLoggedIn);
        // The buttons switch back to login only after the 1.1 s wait.
        Run("wait 1.1");
        Assert.Equal(UnityEventCallState.RuntimeOnly, Get<Button>("Canvas/Options/LogIn").onClick.GetPersistentListenerState(0));
        Assert.Equal(LanguageManager.logIn, Get<Text>("Canvas/MainMenu/LogIn/Text").text);
        Assert.True(Get<Image>("Canvas/MainMenu/ImgLogIn").enabled);
    }

    [Fact]
    public void FanPageOpensTheAppThenTheWebAndCountsTheVisitOnce()
    {
        Run("click Canvas/MainMenu/LogIn", "call FacebookManager OpenPage");
        Assert.True(PlayerPrefs.HasKey("otisaoDaLajkuje"));
        Assert.StartsWith("fb://page/", Application.lastURL);
        // The game waits a second of the clock.
        System.Threading.Thread.Sleep(1100);
        Run("wait 0.1");
        Assert.StartsWith("https://www.facebook.com/", Application.lastURL);
        // Coming back from a pause after the visit sets LikeStranica to 1 and removes the pending
        // key.
        Run("pause", "resume");
        Assert.Equal(1, PlayerPrefs.GetInt("LikeStranica"));
        Assert.False(PlayerPrefs.HasKey("otisaoDaLajkuje"));
        Run("pause", "resume");
        // A second return from pause only logs that the like was already counted.
        Assert.True(Logged("Vec lajkovao"));
    }

    [Fact]
    public void FanPageWhileLoggedOutLogsInFirstAndAnAppThatLeavesKeepsTheWebClosed()
    {
        // While logged out, OpenPage logs in first.
        Run("call FacebookManager OpenPage");
        Assert.True(FB.IsLoggedIn);
        Run("pause");
        System.Threading.Thread.Sleep(1100);
        Run("wait 0.1");
        Assert.StartsWith("fb://page/", Application.lastURL);
        Run("wait 0.5");
        Assert.Empty(FB.feed);
    }

    [Fact]
    public void TextPostLogsInThenPostsToTheFeed()
    {
        // The text is set directly on the manager before ShareTextPost, which logs in and then
        // posts it.
        Get<FacebookManager>("FacebookManager").textToShare = "My new look";
        Run("call FacebookManager ShareTextPost", "wait 1");
        Assert.Equal(new[] { "My new look" }, FB.feed);
        Assert.False(Find("Canvas/LoadingGear").activeSelf);
        Assert.Equal(LanguageManager.postImage, Get<Text>("Canvas/PopUpInfo/Text").text);
    }
}

public class FacebookInitTests : GameTest
{
    public FacebookInitTests() : base(1 / 60f) { }

    [Fact]
    public void AutoLoginBeforeInitLogsInWhenInitCompletes()
    {
        // At this point FB.Init has not completed, so AutoLogin is requested before init. The
        // login goes through once init completes within the 0.1 s wait.
        Assert.False(Logged("FB.Init completed"));
        Run("call FacebookManager AutoLogin", "wait 0.1");
        Assert.True(FB.IsLoggedIn);
    }
}
