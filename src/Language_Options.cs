using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Texts of the options menu: the login button shows the log-in or log-out text.
/// </summary>
public class Language_Options : MonoBehaviour
{
    public Button btnLogIn;

    public void OnLanguageChange()
    {
        btnLogIn.transform.Find("Text").GetComponent<Text>().text = LanguageManager.logInStatus;
    }
}
