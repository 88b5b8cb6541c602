/*
 * Connects the game to the Android activity and to an in-app purchase channel. Public request
 * methods get the current activity from UnityPlayer and call Java methods on it by name for
 * banners, CMS actions, server values, server time and the native ad id; any exception is logged
 * and swallowed. Handler methods take plain or #-separated strings, set the static flags cmsReady
 * and bannerReady or nativePlacmentID, and log a status text; some also start a follow-up request.
 * A single instance is kept across scenes and reached through Instance. Purchase results are
 * stored in PlayerPrefs and passed on to Aplikacija.
 */
using System;
using System.Globalization;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof(Input))]
public class ZenvirixCMS : MonoBehaviour
{

    //Variables for Debuging
    string statusText;
    /// <summary>
    /// Set by SetOptionID and SetFieldID and read by the parameterless GetValueFromServer. Both
    /// stay null until set.
    /// </summary>
    string optionID;
    string fieldID;
    public PopUpInfo popUpInfo;
    /// <summary>
    /// Starts as the text null, not a null reference, and is replaced by each non-null id passed to
    /// NativeAdsResults.
    /// </summary>
    public static string nativePlacmentID = "null"; //external string value var

    //Singleton implementation
    static ZenvirixCMS instance;
    /// <summary>
    /// Default price text, which PriceInApp sends to Aplikacija unless a message carries an
    /// unlockAll price.
    /// </summary>
    private string unlockAllPrice = "4.99$";

    /// <summary>
    /// Lazily finds the first ZenvirixCMS in the loaded scenes and caches it. If none exists it
    /// returns null and searches again on the next access.
    /// </summary>
    public static ZenvirixCMS Instance
    {
        get
        {
            if (instance == null) //if there is no instance already
            {
                instance = FindObjectOfType(typeof(ZenvirixCMS)) as ZenvirixCMS;
            }

            return instance;
        }
    }
    #region delcarations
    //Public variables
    public bool transferObjectsBetweenScenes = true;

    // Inicijalizacija statickih varijabli
    public static bool cmsReady = false;
    /// <summary>
    /// BannerAlert only ever sets bannerReady to true; an Unavailable message leaves it as it was.
    /// </summary>
    public static bool bannerReady = false;

    /// <summary>
    /// Renames the object to the class name, so it has the fixed name ZenvirixCMS in every scene.
    /// </summary>
    void Awake()
    {
        // Obavezno dodeliti ime GameObjectu
        this.gameObject.name = this.GetType().Name;

        if (transferObjectsBetweenScenes)
        {
            //this will allow us not to destroy this object when we switch the scenes.
            DontDestroyOnLoad(this.gameObject);

            // The count includes this object, so more than one means an instance already exists.
            // The newcomer then destroys itself and the first, persisted one is kept, for example
            // when a scene containing another copy is reloaded.
            if (FindObjectsOfType(this.GetType()).Length > 1)
            {
                DestroyImmediate(this.gameObject);
            }

        }
    }

    void Start()
    {
    }

    private void Logger(string text)
    {
        Debug.Log(text);
    }

    /// <summary>
    /// Only the exact strings true and false change cmsReady, and true also requests the native ad
    /// id. Any other message logs whatever status text was left from before.
    /// </summary>
    private void onCMSReady(string msg)
    {
        switch (msg)
        {
            case "true":
                cmsReady = true;
                statusText = "CMS je inicijalizovan :)";
                GetNativeAdID();
                break;
            case "false":
                statusText = "Doslo je do greske, CMS jos uvek nije inicijalizovan!";
                cmsReady = false;
                break;
        }

        Logger(statusText);
    }

    public void TurnOffUserInteraction()
    {
        Logger("TurnOffUserInteraction");
        Input.TurnOffUserInteraction();
    }
    public void TurnOnUserInteraction()
    {
        Logger("TurnOnUserInteraction");
        Input.TurnOnUserInteraction();
    }
    /// <summary>
    /// Expects option#field#value. For example, 7#dailyReward#5 gives option 7, field dailyReward
    /// and value 5. A message with fewer than three parts throws IndexOutOfRangeException.
    /// </summary>
    private void ValueFromServer(string msg)
    {
        string[] splittedMessages = msg.Split('#');

        string value = splittedMessages[2];
        string field = splittedMessages[1];
        string option = splittedMessages[0];

        statusText = "Procitana vrednost za option:" + option + " i field:" + field + " sa servera je: " + value;

        switch (field)
        {
            case ("dailyReward"):
                break;
            case ("facebookPostReward"):
                break;
        }

        Logger(statusText);
    }

    //Banner
    void BannerAlert(string message)
    {
        // Only Ready sets the flag. A message other than Ready or Unavailable keeps the previous
        // status text for the log.
        switch (message)
        {
            case "Ready":
                statusText = "Banner ready!";
                bannerReady = true;
                break;
            case "Unavailable":
                statusText = "Banner unavailable!";
                break;
        }
        Logger(statusText);
    }
    //Videao: callback za nagradu
    void RewardFinished(string amount)
    {
        string prikaz = string.Empty;

        // An empty amount leaves only the fixed text, so the log shows Reward finnished with
        // nothing after it.
        if (amount != string.Empty)
        {
            prikaz = "Nagrade : " + amount;
        }

        statusText = "Reward finnished " + prikaz;
        Logger(statusText);
    }

    /// <summary>
    /// Expects message#action, for example Ready#reward. The action name is compared exactly, so
    /// Reward with a capital letter takes the general branch. A message without # throws
    /// IndexOutOfRangeException.
    /// </summary>
    private void isActionLoadedResult(string fullMessage)
    {
        string[] splittedMessages = fullMessage.Split('#');
        string messsage = splittedMessages[0];
        string actioName = splittedMessages[1];

        if (actioName == "reward")
        {
            switch (messsage)
            {
                // A ready reward action is started at once through StartCMSAction with the name
                // Reward. NotReady shows the no-video alert in popUpInfo instead.
                case "Ready":
                    //Pokrecemo taj akciju
                    Instance.StartCMSAction("Reward");
                    break;
                case "NotReady":
                    popUpInfo.ShowAlert(LanguageManager.noVideoAvailable);
                    break;

            }
        }
        else {

            switch (messsage)
            {
                case "Ready":
                    statusText = "Action sa imenom: " + actioName + " je dostupan";
                    break;
                case "NotReady":
                    statusText = "Action sa imenom: " + actioName + " nije dostupan";
                    break;
            }
        }
        Logger(statusText);
    }

    void CurrentTime(string date)
    {
        //ocekuje se: dd.MM.yyyy hh:mm:ss
        DateTime dateTime = DateTime.ParseExact(date, "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);

        // Reached only when the text matches dd.MM.yyyy HH:mm:ss exactly, with a 24-hour hour.
        // Otherwise ParseExact throws FormatException and nothing is logged.
        statusText = "Trenutno vreme na serveru je: " + dateTime.ToString();
        Logger(statusText);
    }

    /// <summary>
    /// Like the other Android calls below, this gets the current activity from UnityPlayer and
    /// calls a method on it by name. Any exception on the way is caught and only logged, so callers
    /// get no error.
    /// </summary>
    public void ShowBanner(string actionName)
    {
        statusText = "Kliknut je ShowBanner";
        Logger(statusText);
        try
        {
            // The using blocks dispose both Java references right after the call.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("showBanner", actionName);
            }

        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }
    /// <summary>
    /// Also called by InAppPurchased after a RemoveAds purchase.
    /// </summary>
    public void HideBanner()
    {
        statusText = "Kliknut je HideBanner";
        Logger(statusText);
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("hideBanner");
            }

        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }
    public void GetCurrentTimeFromServer()
    {
        statusText = "Kliknuto je GetCurrentTimeFromServer";
        Logger(statusText);
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("getCurrentTimeFromServer");
            }

        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }
    /// <summary>
    /// Used by ShowAd and by isActionLoadedResult for a ready reward action.
    /// </summary>
    public void StartCMSAction(string actionName)
    {
        statusText = "Kliknut je StartCMSAction za " + actionName;
        Logger(statusText);
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("startAction", actionName);
            }

        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }
    /// <summary>
    /// The status line runs before the try block, so a null actionName throws
    /// NullReferenceException there rather than being caught.
    /// </summary>
    public void IsActionLoaded(string actionName)
    {
        statusText = "Kliknut je isActionLoaded za ID " + actionName.ToString();
        Logger(statusText);
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("isActionLoaded", actionName.ToString());
            }

        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }
    /// <summary>
    /// Calls the Java method getValue, not the getValueFromServer used by the integer overloads. A
    /// null argument throws before the try block.
    /// </summary>
    public void GetValueFromServer(string optionName, string valueName)
    {
        statusText = "Kliknut je GetValueFromServer sa optionName-om: : " + optionName.ToString() + " valueName-om: " + valueName.ToString();
        Logger(statusText);
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("getValue", optionName, valueName);
            }

        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }
    [Obsolete]
    void VideoADAlert(string message)
    {
        switch (message)
        {
            case "Ready":
                statusText = "VIDEO IS READY";
                break;
            case "NotReady":
                statusText = "VIDEO IS NOT READY";
                statusText = "Video nije dostupan";
                break;
            case "Started":
                statusText = "VIDEO AD STARTED";
                break;
            case "Ended":
                statusText = "VIDEO AD ENDED";
                break;
            case "Reward":
                statusText = "Dobio si nagradu od XXX coin-a";
                break;
        }

        Logger(statusText);
    }
    /// <summary>
    /// Expects message#ID, for example Ready#3.
    /// </summary>
    [Obsolete]
    void InterstitialStatus(string fullMessage)
    {
        string[] splittedMessages = fullMessage.Split('#');
        string messsage = splittedMessages[0];
        string ID = splittedMessages[1];

        switch (messsage)
        {
            case "Ready":
                statusText = "Interstitial sa ID-jem: " + ID + " je dostupan";
                break;
            case "NotReady":
                statusText = "Interstitial sa ID-jem: " + ID + " nije dostupan";
                break;
        }
        Logger(statusText);
    }
    /// <summary>
    /// Expects value#optionID#fieldID, a different order from ValueFromServer. Its locals optionID
    /// and fieldID hide the fields of the same names.
    /// </summary>
    [Obsolete]
    void ReturnedValueFromServer(string msg)
    {
        string[] splittedMessages = msg.Split('#');

        string value = splittedMessages[0];
        string optionID = splittedMessages[1];
        string fieldID = splittedMessages[2];

        switch (optionID)
        {
            // The status text is set only for option 10 with field 83 or 102, and for option 12
            // with field 100. Other pairs leave it unchanged.
            case ("10"):
                switch (fieldID)
                {
                    case ("83"):
                        statusText = "Procitana vrednost 1 sa servera je: " + value + " , za optionID: " + optionID + " , za fieldID: " + fieldID;
                        break;
                    case ("102"):
                        statusText = "Procitana vrednost 2 sa servera je: " + value + " , za optionID: " + optionID + " , za fieldID: " + fieldID;
                        break;
                }
                break;
            case ("12"):
                switch (fieldID)
                {
                    case ("100"):
                        statusText = value + " , optionID: " + optionID + " , fieldID: " + fieldID;
                        break;
                }
                break;
        }
    }
    #endregion

    #region obsoleteSecton
    //Banner

    [Obsolete]
    public void ShowBanner(int ID)
    {
        // The ID is not passed on: showBanner is called with no argument, and unlike
        // ShowBanner(string) nothing is logged before the call.
        statusText = "Kliknut je ShowBanner";
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("showBanner");
            }

        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }

    /// <summary>
    /// Must be called, together with SetFieldID, before the parameterless GetValueFromServer.
    /// </summary>
    [Obsolete]
    public void SetOptionID(int option_ID)
    {
        optionID = option_ID.ToString();
    }

    [Obsolete]
    public void SetFieldID(int field_ID)
    {
        fieldID = field_ID.ToString();
    }

    [Obsolete]
    public void ShowVideoAd(int ID)
    {
    }
    /// <summary>
    /// The integer ID is sent as a string to isVideoReady.
    /// </summary>
    [Obsolete]
    public void IsVideoReady(int ID)
    {
        statusText = "Kliknut je isVideoReady za ID " + ID.ToString();
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("isVideoReady", ID.ToString());
            }

        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }
    [Obsolete]
    public void IsInterstitialReady(int ID)
    {
        statusText = "Kliknut je IsInterstitialReady za ID " + ID.ToString();
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("IsInterstitialReady", ID.ToString());
            }

        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }
    /// <summary>
    /// Sends both ids as strings to getValueFromServer, without using the stored optionID and
    /// fieldID.
    /// </summary>
    [Obsolete]
    public void GetValueFromServerWithValues(int option_ID, int field_ID)
    {
        statusText = "Kliknut je GetValueFromServer sa optionID-jem: " + option_ID.ToString() + " , i fieldID-jem: " + field_ID.ToString();
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("getValueFromServer", option_ID.ToString(), field_ID.ToString());
            }

        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }
    [Obsolete]
    public void GetValueFromServer()
    {
        // This line is outside the try block, so if SetOptionID or SetFieldID has not run,
        // optionID.ToString() throws NullReferenceException.
        statusText = "Kliknut je GetValueFromServer sa optionID-jem: " + optionID.ToString() + " , i fieldID-jem: " + fieldID.ToString();
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("getValueFromServer", optionID.ToString(), fieldID.ToString());
            }

        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }
    /// <summary>
    /// Sends the ID as a string to the activity method ShowZenvirixCMSInterstitial.
    /// </summary>
    [Obsolete]
    public void ShowZenvirixCMSInterstial(int ID)
    {
        statusText = "Kliknut je ShowInterstial/VideoAd sa ID-jem: " + ID.ToString();
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ShowZenvirixCMSInterstitial", ID.ToString());
            }

        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }
    #endregion

    //Popusti
    public void PriceInApp(string message)
    {
        // Expects name#price; for example, unlockAll#2.99$ stores 2.99$. Another name, or
        // unlockAll without a price, keeps the current price.
        string[] splittedMessages = message.Split(new[] { "#" }, StringSplitOptions.None);

        if (splittedMessages.Length > 0)
        {
            var iapName = splittedMessages[0];
            if (iapName == "unlockAll" && splittedMessages.Length > 1)
            {
                unlockAllPrice = splittedMessages[1];
            }
        }

        // Runs for every message, so Aplikacija always receives a price, which is the default one
        // if none was parsed.
        Aplikacija.Instance.SetUnlockPrice(unlockAllPrice);
    }

    /// <summary>
    /// Handles only the exact names unlockAll and RemoveAds; any other message is just logged.
    /// </summary>
    public void InAppPurchased(string message)
    {
        Debug.Log("InAppPurchased: " + message);
        if (message == "unlockAll")
        {
            PlayerPrefs.SetInt("unlockAll", 1);
            // PlayerPrefs.Save writes the flag to disk immediately, so the purchase is kept even
            // if the app exits before Unity saves on quit.
            PlayerPrefs.Save();
            GlobalVariables.isUnlockAll = true;
            Aplikacija.Instance.SetUnlockAll();
            Aplikacija.Instance.RefreshScrollAfterUnlockAll();

        }
        else if (message == "RemoveAds")
        {
            PlayerPrefs.SetInt("RemoveAds", 1);
            PlayerPrefs.Save();
            // After storing the flag, it passes removeADs to ZenvirixCMSBinding.sendMessage, hides
            // the current banner and then updates Aplikacija.
            ZenvirixCMSBinding.sendMessage("removeADs");
            HideBanner();
            Aplikacija.Instance.SetRemoveAds();
        }
    }

    /// <summary>
    /// Goes through Instance rather than this, so the call reaches the cached singleton.
    /// EscapeButton calls it with Exit.
    /// </summary>
    public void ShowAd(string akcija)
    {
        Instance.StartCMSAction(akcija);
    }


    /// <summary>
    /// Every purchase request, including Restore, is just the product name handed to
    /// ZenvirixInAppBinding.sendMessage.
    /// </summary>
    public void Buy(string product)
    {
        ZenvirixInAppBinding.sendMessage(product);
    }

    public void BuyUnlockAll()
    {
        Buy("unlockAll");
    }

    public void BuyRemoveAds()
    {
        Buy("RemoveAds");
    }

    public void Restore()
    {
        Buy("Restore");
    }

    /// <summary>
    /// A null id is only reported as an error and keeps the previous nativePlacmentID. An empty
    /// string is stored like any other value.
    /// </summary>
    public void NativeAdsResults(string placmentID)
    {
        if (placmentID != null)
        {
            nativePlacmentID = placmentID;
               Debug.Log("NativeAdsResults : " + placmentID);

        }
        else
        {
            Debug.LogError("NativeAdsResults : Error: Null value");
        }
     
    }
    /// <summary>
    /// Requested automatically when onCMSReady receives true.
    /// </summary>
    public void GetNativeAdID()
    {
        try
        {
            Debug.Log("Call GetNativeAdID() on WamsReady");
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("getNativeId");
            }

        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }
}
