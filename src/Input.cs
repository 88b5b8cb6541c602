using UnityEngine;

/// <summary>
/// Hides UnityEngine.Input for the game's scripts, so that touches and keys can be switched off
/// while the ad plug-in shows something.
/// </summary>
public class Input : MonoBehaviour
{
    private static bool userInteraction = true;

    public static Vector3 mousePosition
    {
        get
        {
            return UnityEngine.Input.mousePosition;
        }
    }

    public static void TurnOffUserInteraction()
    {
        userInteraction = false;
    }

    public static void TurnOnUserInteraction()
    {
        userInteraction = true;
    }

    public static bool GetMouseButtonDown(int button)
    {
        return userInteraction && UnityEngine.Input.GetMouseButtonDown(button);
    }

    public static bool GetMouseButtonUp(int button)
    {
        return userInteraction && UnityEngine.Input.GetMouseButtonUp(button);
    }

    public static bool GetMouseButton(int button)
    {
        return userInteraction && UnityEngine.Input.GetMouseButton(button);
    }

    public static bool GetKeyDown(KeyCode key)
    {
        return userInteraction && UnityEngine.Input.GetKeyDown(key);
    }
}
