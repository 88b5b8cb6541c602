/*
 * Static state shared across the app: the current makeup mode and side, UI flags, the skin
 * parameter tables, the default GirlData, and lazily filled sprite caches with texture loading
 * from Resources.
 */
using UnityEngine;
using System.Collections.Generic;
public static class GlobalVariables
{
    public static ScrollItemLoad scrollLoadForDelete;


    public static bool disableGUI = false;

    public enum Mode { Idle = 0, Usta, Obrazi, Senka, Liner, ShareIdle, None };
    public static Mode currentMode = Mode.Idle;

    public static float timeForScrollRefresh = 0.5f;


    public static bool isUnlockAll = false;


    public static bool isLeftSide = true;
   
    public static int semafor = 0;

    public static int semaforLimit = 1;


    /// <summary>
    /// The three skin tables are parallel, 22 entries each, and line up by position. For example,
    /// HeadWidth at position 1 pairs with 37 in skinParamIndex and 36 in skinPiercingParamIndex.
    /// Adding a parameter means adding an entry at the same position in all three.
    /// </summary>
    public static string[] skinParamNames =  {"ForheadSize","HeadWidth", "CheeksRoundness", "Brows", "EyesSize", "AsianEyes", "EyeDialation", "EyeSize", "NoseNarrow",
                                                "NoseHump", "NoseShape", "NoseWide", "NostrillsSize", "NistrillTilt", "MouthSmall", "MouthSize", "MouthFullnessUpperLip",
                                                "MouthFullnessLowerLip", "ChinShape", "ChinHeight", "ChinPortruded", "JawWidth"};
	
    public static int[] skinParamIndex = {   21, 37, 5,  15, 26, 17, 0,  1,  2,
                                             22, 32, 20, 36, 3,  7,  16, 8,  10,
                                             0,  29, 27, 34};


    public static int[] skinPiercingParamIndex =  {20,	36,	5,	15,	25,	17,	0,	1,	2,
                                            22,	31,	19,	35,	3,	7,	16,	8,	10,
                                            1,	28,	26,	32};

    public static GirlData girlDataDefault;

    public static string GetDataPath()
    {
        return Application.persistentDataPath;
    }

    public static Dictionary<string, Sprite> dicSpriteThumb;
    /// <summary>
    /// On the first call it loads every sprite under Resources/Textures/HeadCustomize into the
    /// cache. Two sprites with the same name make Dictionary.Add throw, and an unknown name makes
    /// the indexer throw KeyNotFoundException.
    /// </summary>
    public static Sprite GetSpriteThumb(string name)
    {
        if (dicSpriteThumb == null)
        {
            Sprite[] allSprite = Resources.LoadAll<Sprite>("Textures/HeadCustomize");
            dicSpriteThumb = new Dictionary<string, Sprite>();
            foreach (Sprite s in allSprite)
            {
                dicSpriteThumb.Add(s.name, s);
            }
        }
        return dicSpriteThumb[name];
    }


    public static Dictionary<string, Sprite> dicSpritePaterenThumb;
    /// <summary>
    /// Works like GetSpriteThumb but uses its own cache filled from Textures/PatrenThumb.
    /// </summary>
    public static Sprite GetSpritePaternThumb(string name)
    {
        if (dicSpritePaterenThumb == null)
        {
            Sprite[] allSprite = Resources.LoadAll<Sprite>("Textures/PatrenThumb");
            dicSpritePaterenThumb = new Dictionary<string, Sprite>();
            foreach (Sprite s in allSprite)
            {
                dicSpritePaterenThumb.Add(s.name, s);
            }
        }
        return dicSpritePaterenThumb[name];
    }

    // ------ Texture

    public static Texture2D GetTexture2D(string texName)
    {
        // Nothing is cached, so each call goes to Resources again. A missing texture comes back as
        // null.
        Texture2D tex = (Texture2D)Resources.Load(@"Textures/" + texName);
        return tex;
    }
}
