using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The texts shown to the player; there is one language, English.
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public static string logIn = "Log in";
    public static string logOut = "Log out";
    public static string logInStatus = logIn;
    public static string loginSuccesufull = "You are logged in";
    public static string postImage = "Your picture is posted";
    public static string noVideoAvailable = "No video available right now";
    public static string loadItem = "Load";

    /// <summary>
    /// 0 reset, 1 reset everything, 2 delete a save.
    /// </summary>
    public static List<PopUpText> listPopUpText = new List<PopUpText>
    {
        new PopUpText("Do you want to reset?", "Reset"),
        new PopUpText("Do you want to reset everything?", "Reset all"),
        new PopUpText("Do you want to delete this save?", "Delete")
    };

    private static LanguageManager instance;

    public static LanguageManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(LanguageManager)) as LanguageManager;
            }
            return instance;
        }
    }

    /// <summary>
    /// The font to show a text in; with one language it is the text's own font.
    /// </summary>
    public Font GetFont(Font font)
    {
        return font;
    }
}

public class PopUpText
{
    public string pitanje;
    public string buttonYes;

    public PopUpText(string pitanje_C, string buttonYes_C)
    {
        pitanje = pitanje_C;
        buttonYes = buttonYes_C;
    }
}
