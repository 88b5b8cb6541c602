/*
 * Plain data types describing a character's saved look (face type, skin, hair, brows, eyes,
 * lashes, pattern and piercings), with colors held in ColorID. The GirlData constructor fills
 * every slot with a default object, so no slot is null, but each item's own color field stays null
 * until set. The SetItemNoColor methods copy an item's shape fields from another item while
 * keeping this item's color, so a shape can change without losing a chosen color.
 */
using UnityEngine;

/// <summary>
/// podaci o devojci
/// kada se model ponovo otvori iz ovog fajla se popunjavaju svi podaci o devojci
/// </summary>
public class GirlData
{
    /// <summary>
    /// tip lica
    /// </summary>
    public string faceType;
    /// <summary>
    /// podaci o kozi
    /// </summary>
    public SkinData skinData;
    /// <summary>
    /// podaci o kosi
    /// </summary>
    public HairItem hairItem;
    /// <summary>
    /// podaci o obrvama
    /// </summary>
    public BrowItem browItem;
    /// <summary>
    /// podaci o oku
    /// </summary>
    public EyeItem eyeItem;
    /// <summary>
    /// podaci o trepavicama
    /// </summary>
    public EyelasheItem eyelasheItem;
    /// <summary>
    /// podaci za patern
    /// </summary>
    public PaternItem paternItem;
    /// <summary>
    /// podaci o piercingu
    /// </summary>
    public PiercingItem[] listPiercingItem;

    public GirlData()
    {
        faceType = "FaceEuropeTexture";
        skinData = new SkinData();
        hairItem = new HairItem();
        browItem = new BrowItem();
        eyeItem = new EyeItem();
        eyelasheItem = new EyelasheItem();
        paternItem = new PaternItem();
        // Sixteen piercing slots, each filled by the loop below so that none is null.
        listPiercingItem = new PiercingItem[16];

        for (int i = 0; i < listPiercingItem.Length; i++)
        {
            PiercingItem item = new PiercingItem();
            listPiercingItem[i] = item;
        }
    }
}

/// <summary>
/// Id i cena za svaki item + boja i parametri vezani za boju
/// </summary>
public class ColorID
{
    public string idColor;
    public int price;
    public Color color;

    /// <summary>
    /// This constructor leaves price at 0.
    /// </summary>
    public ColorID(string id, Color col)
    {
        idColor = id;
        color = col;
    }

    public ColorID()
    {
        idColor = "0";
        price = 0;
        color = Color.white;
    }
}

/// <summary>
/// Podaci za kosu
/// </summary>
public class HairItem
{
    public string idHair;
    public int price;
    /// <summary>
    /// ime mesta za promenu skina
    /// </summary>
    public string meshName;
    public bool isOverFace;
    public ColorID colorHair;

    public HairItem()
    {
        idHair = "0";
        price = 0;
        meshName = "mesh";
        isOverFace = false;
        colorHair = null;
    }

    /// <summary>
    /// Copies id, mesh name and the over-face flag; price and colorHair keep their current values.
    /// </summary>
    public void SetItemNoColor(HairItem obj)
    {
        idHair = obj.idHair;
        meshName = obj.meshName;
        isOverFace = obj.isOverFace;
    }
}

public class BrowItem
{
    public string idBrow;
    public int price;
    public float positionY;
    public ColorID colorBrow;

    public BrowItem()
    {
        idBrow = "0";
        price = 0;
        positionY = 0f;
        colorBrow = null;
    }

    /// <summary>
    /// price is left at 0 by this constructor.
    /// </summary>
    public BrowItem(string id, float y, string idCol, Color col)
    {
        idBrow = id;
        positionY = y;
        colorBrow = new ColorID(idCol, col);
    }

    public void SetItemNoColor(BrowItem obj)
    {
        idBrow = obj.idBrow;
        positionY = obj.positionY;
    }
}


public class EyeItem
{
    public ColorID colorEye;

    public EyeItem()
    {
        colorEye = null;
    }

    public EyeItem(string idCol, Color col)
    {
        colorEye = new ColorID(idCol, col);
    }
}

public class EyelasheItem
{
    public string idEyelashe;
    public int price;
    public ColorID colorBase;
    public ColorID colorEdge;
    public string texName;

    public EyelasheItem()
    {
        idEyelashe = "0";
        price = 0;
        colorBase = null;
        colorEdge = null;
        texName = "tex";
    }

    public void SetItemNoColor(EyelasheItem obj)
    {
        idEyelashe = obj.idEyelashe;
        texName = obj.texName;
    }
}

public class LipstickItem
{
    public ColorID colorLipstick;
    public string type;

    public LipstickItem()
    {
        // Aplikacija's color tag setters read colorLipstick.color, so an item built here needs a
        // color before it is shown on a tag.
        colorLipstick = null;
        // "regular" is the only value that Aplikacija.ShowGlitter treats as having no glitter.
        type = "regular";
    }

    public LipstickItem(string idCol, Color col, string tip)
    {
        colorLipstick = new ColorID(idCol, col);
        type = tip;
    }
}

public class PaternItem
{
    public ColorID colorPatern;

    public string idPatern;
    public int price;
    public string materialTextura;
    public int texOffsetX;
    public int texOffsetY;

    public int position;
    public int size;

    public PaternItem()
    {
        idPatern = "0";
        price = 0;
        // The default is the text "null", not a null reference, so checks for an unset texture
        // must compare against that string.
        materialTextura = "null";
        texOffsetX = 0;
        texOffsetY = 0;

        position = 0;
        size = 0;

        colorPatern = null;
    }

    /// <summary>
    /// Unlike the other SetItemNoColor methods, this one also copies price and size; position and
    /// colorPatern are kept.
    /// </summary>
    public void SetItemNoColor(PaternItem obj)
    {
        idPatern = obj.idPatern;
        price = obj.price;
        materialTextura = obj.materialTextura;
        texOffsetX = obj.texOffsetX;
        texOffsetY = obj.texOffsetY;
        size = obj.size;
    }
}

public class PiercingItem
{
    public string idPiercing;
    public int price;
    public string meshName;
    public bool isSecond_RGB;
    public bool isRing;
    public ColorID colorPiercing;

    public PiercingItem()
    {
        idPiercing = "0";
        price = 0;
        meshName = "mesh";
        isSecond_RGB = false;
        // A new piercing slot counts as a ring by default.
        isRing = true;
        colorPiercing = null;
    }

    /// <summary>
    /// Copies id, mesh name and both flags; price and colorPiercing keep their current values.
    /// </summary>
    public void SetItemNoColor(PiercingItem obj)
    {
        idPiercing = obj.idPiercing;
        meshName = obj.meshName;
        isSecond_RGB = obj.isSecond_RGB;
        isRing = obj.isRing;
    }
}
