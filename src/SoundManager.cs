/*
 * Plays the app's four UI sounds through static methods, gated by a setting stored in PlayerPrefs
 * under SoundOn as 1 or 0. The first instance persists across scenes and binds the static
 * references to its children SoundClick, SoundShutter, SoundBuy and SoundPopout.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static GameObject click,shutter,buy,popout;

    public static bool soundOn;

    private void Awake()
    {
        if (PlayerPrefs.HasKey("SoundOn"))
        {
            // Without a stored value, sound is turned on and 1 is stored.
            soundOn = (PlayerPrefs.GetInt("SoundOn") == 0)?false:true;
        }
        else
        {
            SoundOn();
        }

        // The object survives scene loads. Any later copy destroys itself in Awake, before it
        // can point the static sounds at its own children.
        DontDestroyOnLoad(gameObject);
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            DestroyImmediate(gameObject);
            return;
        }
        click = transform.Find("SoundClick").gameObject;
        shutter = transform.Find("SoundShutter").gameObject;
        buy = transform.Find("SoundBuy").gameObject;
        popout = transform.Find("SoundPopout").gameObject;
    }

    /// <summary>
    /// Repeats the lookups from Awake for the instance that survives.
    /// </summary>
    void Start()
    {
        click = transform.Find("SoundClick").gameObject;
        shutter = transform.Find("SoundShutter").gameObject;
        buy = transform.Find("SoundBuy").gameObject;
        popout = transform.Find("SoundPopout").gameObject;
    }

    /// <summary>
    /// Flips the setting and saves it at once with PlayerPrefs.Save.
    /// </summary>
    public static void SoundSwitch()
    {
        if (soundOn)
        {
            SoundOff();
        }
        else
        {
            SoundOn();
        }

    }

    public static void SoundOff()
    {
        soundOn = false;
        PlayerPrefs.SetInt("SoundOn", 0);
        PlayerPrefs.Save();
    }

    public static void SoundOn()
    {
        soundOn = true;
        PlayerPrefs.SetInt("SoundOn", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Each Play method needs some instance's Awake to have run first. Before that the static
    /// reference is null and the GetComponent call throws.
    /// </summary>
    public static void PlayClick()
    {
        if(click.GetComponent<AudioSource>()!=null && soundOn)
        click.GetComponent<AudioSource>().Play();
    }

    public static void PlayShutter()
    {
        if (shutter.GetComponent<AudioSource>() != null && soundOn)
        shutter.GetComponent<AudioSource>().Play();
    }

    public static void PlayBuy()
    {
        if (buy.GetComponent<AudioSource>() != null && soundOn)
        buy.GetComponent<AudioSource>().Play();
    }

    public static void PlayPopout()
    {
        if (popout.GetComponent<AudioSource>() != null && soundOn)
        popout.GetComponent<AudioSource>().Play();
    }

    public static void PlayThumbnail()
    {
        PlayClick();
    }
}
