using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Texts of the main menu: the login button shows the log-in or log-out text.
/// </summary>
public class Language_MainMenu : MonoBehaviour
{
    public Button btnLogIn;
    public Image imgLogIn;
    public Image imgLogOut;

    public void OnLanguageChange()
    {
        btnLogIn.transform.Find("Text").GetComponent<Text>().text = LanguageManager.logInStatus;
    }
}
