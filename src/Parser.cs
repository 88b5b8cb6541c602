/*
 * Loads the shop catalog from the XML/Shop resource into a dictionary keyed by category. From each
 * category's first entries it builds a default GirlData, and it sets start colors for the makeup
 * tools. It also reads and writes the list of saved designs and each saved design as XML files
 * under the data path. ReadXMLShopItems must run before GetCategoryShop, and ReadXMLsavedDesign
 * must fill listSaveItem before saves are added, deleted or written. saveIndex links a list entry
 * to its design file, SakaSave plus the index. Catalog colors are 0–255 values, but designs are
 * saved and reread as 0–1 components.
 */
using System;
using System.Collections;
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Collections.Generic;
using UnityEngine.UI;
using Facebook;
using Facebook.Unity;

public class Parser {
	
	/// <summary>
	/// Holds SaveItem entries, newest first after AddSaveItemXML; it is null until
	/// ReadXMLsavedDesign runs, so adding, deleting or writing saves needs that call first.
	/// </summary>
	static public List<object> listSaveItem;
	/// <summary>
	/// Maps category names and derived keys such as "Hair_RGB", "Eyelashe_RGB_Base" or
	/// "Piercing_Ring" to their item lists; each ReadXMLShopItems call rebuilds it from scratch.
	/// </summary>
	static private Dictionary<string, List<object>> dicCategoryShop;
	/// <summary>
	/// Numbers the current design file and list entry; it is 2 until SetSaveIndex overwrites it
	/// from PlayerPrefs.
	/// </summary>
	static public int saveIndex = 2;

    public Parser()
    {
	}

    /// <summary>
    /// Returns the list stored under the key, or null for an unknown key such as "Eye", which has
    /// only "Eye_RGB". Calling it before ReadXMLShopItems fails because the dictionary is still
    /// null.
    /// </summary>
    static public List<object> GetCategoryShop(string category)
    {
        if (dicCategoryShop.ContainsKey(category))
        {
            return dicCategoryShop[category];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Reads every COLOR child of the given element into ColorIDs. Catalog channels are 0–255 and
    /// are divided by 255, so red 255 gives 1.0 and 128 gives about 0.502.
    /// </summary>
    private static List<object> GetListColorIDs(XElement xmls)
    {
        List<object> listTemp = new List<object>();

        IEnumerable<XElement> levels = xmls.Elements("COLOR");
        foreach (XElement xmlColor in levels)
        {
            ColorID colorTemp = new ColorID();
            colorTemp.idColor = xmlColor.Attribute("id").Value;

            // A color whose id exists as a PlayerPrefs key is listed at price 0 instead of its
            // catalog price.
            if (PlayerPrefs.HasKey(colorTemp.idColor))
            {
                colorTemp.price = 0;
            }
            else
            {
                colorTemp.price = int.Parse(xmlColor.Attribute("price").Value);
            }
			
			// InvariantCulture makes a decimal point parse the same on devices whose locale uses a
			// comma.
			float red = float.Parse(xmlColor.Attribute("red").Value, System.Globalization.CultureInfo.InvariantCulture);
			float green = float.Parse(xmlColor.Attribute("green").Value, System.Globalization.CultureInfo.InvariantCulture);
			float blue = float.Parse(xmlColor.Attribute("blue").Value, System.Globalization.CultureInfo.InvariantCulture);
			float alpha = float.Parse(xmlColor.Attribute("alpha").Value, System.Globalization.CultureInfo.InvariantCulture);
			colorTemp.color = new Color(red / 255f, green / 255f, blue / 255f, alpha / 255f);

			listTemp.Add(colorTemp);
        }

        return listTemp;
    }

    /// <summary>
    /// Reads a color from a saved design. GetColorXElement wrote these channels as 0–1 components,
    /// so unlike catalog colors they are not divided by 255; price is left unset.
    /// </summary>
    private static ColorID GetColorID(XElement xmlColor)
    {
        ColorID colorTemp = new ColorID();
        colorTemp.idColor = xmlColor.Attribute("id").Value;

		float red = float.Parse(xmlColor.Attribute("red").Value, System.Globalization.CultureInfo.InvariantCulture);
		float green = float.Parse(xmlColor.Attribute("green").Value, System.Globalization.CultureInfo.InvariantCulture);
		float blue = float.Parse(xmlColor.Attribute("blue").Value, System.Globalization.CultureInfo.InvariantCulture);
		float alpha = float.Parse(xmlColor.Attribute("alpha").Value, System.Globalization.CultureInfo.InvariantCulture);
		colorTemp.color = new Color(red, green, blue, alpha);

        return colorTemp;
    }

    /// <summary>
    /// Writes a color as attributes on an element named COLOR plus the suffix. For example, "_BASE"
    /// gives COLOR_BASE, which ReadXMLDesign then looks up by that name.
    /// </summary>
    private static XElement GetColorXElement(ColorID tempCol, string sufix)
    {
        XElement colorXml = new XElement("COLOR" + sufix);
        colorXml.SetAttributeValue("id", tempCol.idColor);
        colorXml.SetAttributeValue("red", tempCol.color.r);
        colorXml.SetAttributeValue("green", tempCol.color.g);
        colorXml.SetAttributeValue("blue", tempCol.color.b);
        colorXml.SetAttributeValue("alpha", tempCol.color.a);

        return colorXml;
    }
	

	/// <summary>
	/// Parses Resources XML/Shop, building dicCategoryShop and a fresh
	/// GlobalVariables.girlDataDefault from the first item and first color of each category. A
	/// duplicate category name makes Dictionary.Add throw, and a category with no items or colors
	/// fails at index 0. Category names not handled here are skipped.
	/// </summary>
	public static void ReadXMLShopItems() {
		// The tools manager is used only by the makeup categories to receive their start colors;
		// the scene must contain an object named ToolHolder.
		ToolsManager tm = GameObject.Find("ToolHolder").GetComponentInChildren<ToolsManager>();
        GlobalVariables.girlDataDefault = new GirlData();

		TextAsset text = (TextAsset)Resources.Load("XML/Shop");
		XElement xmls = XElement.Parse(text.ToString());
		
		IEnumerable<XElement> categories = xmls.Elements("category");
		dicCategoryShop = new Dictionary<string, List<object>>();
		
		foreach (XElement xmlCategory in categories)
		{
			string categoryName = xmlCategory.Attribute("name").Value;
			switch (categoryName)
			{
			case "Hair":
				List<object> listTemp = new List<object>();
				// Items are the child elements named like the category itself, e.g. Hair elements
				// inside the Hair category.
				IEnumerable<XElement> itemsLevel = xmlCategory.Elements(categoryName);
				foreach (XElement xmlItem in itemsLevel)
				{
					HairItem hairItemTemp = new HairItem();
                    hairItemTemp.idHair = xmlItem.Attribute("id").Value;
                    hairItemTemp.price = int.Parse(xmlItem.Attribute("price").Value);
                    hairItemTemp.meshName = xmlItem.Attribute("meshName").Value;
                    int numIsOver = int.Parse(xmlItem.Attribute("isOverFace").Value);
                    // Only the value 1 marks hair as over the face; any other integer gives false.
                    hairItemTemp.isOverFace = (numIsOver == 1)? true : false;

					listTemp.Add(hairItemTemp);

                }

				dicCategoryShop.Add(categoryName, listTemp);

                // Hair colors are the COLOR elements sitting directly inside the category, stored
                // apart from the items under "Hair_RGB".
                List<object> listTempColors = GetListColorIDs(xmlCategory);
                dicCategoryShop.Add(categoryName+"_RGB", listTempColors);
                
                // The default look takes the first hair item and the first hair color.
                GlobalVariables.girlDataDefault.hairItem.SetItemNoColor(listTemp[0] as HairItem);
                GlobalVariables.girlDataDefault.hairItem.colorHair = listTempColors[0] as ColorID;

                break;
			case "Brow":
				listTemp = new List<object>();
				itemsLevel = xmlCategory.Elements(categoryName);
				foreach (XElement xmlItem in itemsLevel)
				{
					BrowItem browItemTemp = new BrowItem();
					browItemTemp.idBrow = xmlItem.Attribute("id").Value;
					browItemTemp.price = int.Parse(xmlItem.Attribute("price").Value);

					browItemTemp.positionY = float.Parse(xmlItem.Attribute("positionY").Value, System.Globalization.CultureInfo.InvariantCulture);

					listTemp.Add(browItemTemp);
				}
				dicCategoryShop.Add(categoryName, listTemp);

                listTempColors = GetListColorIDs(xmlCategory);
                dicCategoryShop.Add(categoryName + "_RGB", listTempColors);

                GlobalVariables.girlDataDefault.browItem.SetItemNoColor(listTemp[0] as BrowItem);
                GlobalVariables.girlDataDefault.browItem.colorBrow = listTempColors[0] as ColorID;

				break;
            // Eye has no item list, only colors, so GetCategoryShop("Eye") returns null and the
            // eye colors sit under "Eye_RGB".
            case "Eye":
                listTempColors = GetListColorIDs(xmlCategory);
                dicCategoryShop.Add(categoryName + "_RGB", listTempColors);

                GlobalVariables.girlDataDefault.eyeItem.colorEye = listTempColors[0] as ColorID;
                break;
            case "Eyelashe":
                listTemp = new List<object>();
                itemsLevel = xmlCategory.Elements(categoryName);
                foreach (XElement xmlItem in itemsLevel)
                {
                    EyelasheItem eyelasheItemTemp = new EyelasheItem();
                    eyelasheItemTemp.idEyelashe = xmlItem.Attribute("id").Value;
                    eyelasheItemTemp.price = int.Parse(xmlItem.Attribute("price").Value);
                    eyelasheItemTemp.texName = xmlItem.Attribute("texName").Value;

                    listTemp.Add(eyelasheItemTemp);
                }
                dicCategoryShop.Add(categoryName, listTemp);

                // Eyelash colors come in two groups, a COLOR_BASE and a COLOR_EDGE element, and
                // the COLOR children of each are read. A missing group passes a null element to
                // GetListColorIDs.
                XElement xmlTempColor = xmlCategory.Element("COLOR_BASE");
                listTempColors = GetListColorIDs(xmlTempColor);
                dicCategoryShop.Add(categoryName + "_RGB_Base", listTempColors);

                GlobalVariables.girlDataDefault.eyelasheItem.SetItemNoColor(listTemp[0] as EyelasheItem);
                GlobalVariables.girlDataDefault.eyelasheItem.colorBase = listTempColors[0] as ColorID;

                xmlTempColor = xmlCategory.Element("COLOR_EDGE");
                listTempColors = GetListColorIDs(xmlTempColor);
                dicCategoryShop.Add(categoryName + "_RGB_Edge", listTempColors);

                GlobalVariables.girlDataDefault.eyelasheItem.colorEdge = listTempColors[0] as ColorID;
                break;
            // These four makeup categories share one shape: each COLOR element becomes a
            // LipstickItem carrying its type and a ColorID, with the same 0–255 scaling and
            // PlayerPrefs price rule as GetListColorIDs.
            case "Powder":
            case "Eyeshadow":
            case "Eyeliner":
            case "Lipstick":
                listTemp = new List<object>();
                // Unlike the other categories, the items here are the COLOR elements themselves
                // rather than child elements named after the category.
                itemsLevel = xmlCategory.Elements("COLOR");
                foreach (XElement xmlItem in itemsLevel)
                {
                    ColorID tempColorID = new ColorID();
                    LipstickItem lipItem = new LipstickItem();
                    lipItem.type = xmlItem.Attribute("type").Value;
                    tempColorID.idColor = xmlItem.Attribute("id").Value;

                    if (PlayerPrefs.HasKey(tempColorID.idColor))
                    {
                        tempColorID.price = 0;
                    }
                    else
                    {
                        tempColorID.price = int.Parse(xmlItem.Attribute("price").Value);
                    }

                    float red = float.Parse(xmlItem.Attribute("red").Value, System.Globalization.CultureInfo.InvariantCulture);
                    float green = float.Parse(xmlItem.Attribute("green").Value, System.Globalization.CultureInfo.InvariantCulture);
                    float blue = float.Parse(xmlItem.Attribute("blue").Value, System.Globalization.CultureInfo.InvariantCulture);
                    float alpha = float.Parse(xmlItem.Attribute("alpha").Value, System.Globalization.CultureInfo.InvariantCulture);
                    tempColorID.color = new Color(red / 255f, green / 255f, blue / 255f, alpha / 255f);

                    lipItem.colorLipstick = tempColorID;

                    listTemp.Add(lipItem);
                }
                dicCategoryShop.Add(categoryName, listTemp);

                // The second entry, index 1, becomes the start color, so each of these categories
                // needs at least two COLOR elements or ArgumentOutOfRangeException is thrown.
                LipstickItem lipItemTemp = (listTemp[1] as LipstickItem);
                // Each category sets both the static FarbanjeManager color and the matching tool's
                // start color; Lipstick maps to Tool.Lipsticker.
                switch (categoryName)
                {
                    case "Powder":
                        FarbanjeManager.colorPowder = lipItemTemp;
                        tm.SetStartColor(lipItemTemp.colorLipstick.color, ToolsManager.Tool.Powder);
                        break;
                    case "Eyeshadow":
                        FarbanjeManager.colorEyeshadow = lipItemTemp;
                        tm.SetStartColor(lipItemTemp.colorLipstick.color, ToolsManager.Tool.Eyeshadow);
                        break;
                    case "Eyeliner":
                        FarbanjeManager.colorEyeliner = lipItemTemp;
                        tm.SetStartColor(lipItemTemp.colorLipstick.color, ToolsManager.Tool.Eyeliner);
                        break;
                    case "Lipstick":
                        FarbanjeManager.colorLipstick = lipItemTemp;
                        tm.SetStartColor(lipItemTemp.colorLipstick.color, ToolsManager.Tool.Lipsticker);
                        break;
                }
                break;

            case "Skin":
                listTemp = new List<object>();
                itemsLevel = xmlCategory.Elements(categoryName);
                foreach (XElement xmlItem in itemsLevel)
                {
                    SkinData skinDataTemp = new SkinData();
                    // Skin entries use their id as the texture name.
                    skinDataTemp.texName = xmlItem.Attribute("id").Value;

                    // Every name in GlobalVariables.skinParamNames must appear as a child element
                    // with a value attribute; a missing one gives a null reference.
                    foreach (string param in GlobalVariables.skinParamNames)
                    {
                        XElement xmlParam = xmlItem.Element(param);
                        float paramValue = float.Parse(xmlParam.Attribute("value").Value, System.Globalization.CultureInfo.InvariantCulture);
                        skinDataTemp.SetParam(param, paramValue);
                    }

                    listTemp.Add(skinDataTemp);
                }
                dicCategoryShop.Add(categoryName, listTemp);
                
                // Skin has no color list; the default look takes the first skin entry.
                GlobalVariables.girlDataDefault.skinData = listTemp[0] as SkinData;

                break;
            case "Patern":
                listTemp = new List<object>();
                itemsLevel = xmlCategory.Elements(categoryName);
                foreach (XElement xmlItem in itemsLevel)
                {
                    PaternItem paternItemTemp = new PaternItem();
                    paternItemTemp.idPatern = xmlItem.Attribute("id").Value;
                    paternItemTemp.materialTextura = xmlItem.Attribute("materialTextura").Value;

                    // int.Parse rejects fractional offsets or sizes such as "1.5" with a
                    // FormatException.
                    paternItemTemp.texOffsetX = int.Parse(xmlItem.Attribute("texOffsetX").Value);
                    paternItemTemp.texOffsetY = int.Parse(xmlItem.Attribute("texOffsetY").Value);
                    paternItemTemp.price = int.Parse(xmlItem.Attribute("price").Value);
                    paternItemTemp.size = int.Parse(xmlItem.Attribute("size").Value);

                    listTemp.Add(paternItemTemp);
                }
                dicCategoryShop.Add(categoryName, listTemp);

                listTempColors = GetListColorIDs(xmlCategory);
                dicCategoryShop.Add(categoryName + "_RGB", listTempColors);

                GlobalVariables.girlDataDefault.paternItem.SetItemNoColor(listTemp[0] as PaternItem);
                GlobalVariables.girlDataDefault.paternItem.colorPatern = listTempColors[0] as ColorID;

                break;
            case "Piercing":

                List<object> listPiercing = new List<object>();
                List<object> listPiercingRings = new List<object>();
                List<object> listPiercingPoints = new List<object>();

                itemsLevel = xmlCategory.Elements(categoryName);
                foreach (XElement xmlItem in itemsLevel)
                {
                    PiercingItem piercingTemp = new PiercingItem();
                    piercingTemp.idPiercing = xmlItem.Attribute("id").Value;
                    piercingTemp.price = int.Parse(xmlItem.Attribute("price").Value);
                    piercingTemp.meshName = xmlItem.Attribute("meshName").Value;

                    // Only the exact lowercase text "true" sets a flag; "True" or "1" read as
                    // false.
                    string flagText = xmlItem.Attribute("isSecond_RGB").Value;
                    piercingTemp.isSecond_RGB = (flagText == "true");
                    flagText = xmlItem.Attribute("isRing").Value;
                    piercingTemp.isRing = (flagText == "true");

                    listPiercing.Add(piercingTemp);
                    // The entry whose meshName is the text "null" goes into both sub-lists, so
                    // ring and point choices each offer it; other entries go to one list, chosen
                    // by isRing.
                    if (piercingTemp.meshName == "null")    //This is "no_element"
                    {
                        listPiercingRings.Add(piercingTemp);
                        listPiercingPoints.Add(piercingTemp);
                    }
                    else if (piercingTemp.isRing)
                    {
                        listPiercingRings.Add(piercingTemp);
                    }
                    else
                    {
                        listPiercingPoints.Add(piercingTemp);
                    }
                }
                
                // The full list and both filtered lists are stored under "Piercing",
                // "Piercing_Ring" and "Piercing_Point".
                dicCategoryShop.Add(categoryName, listPiercing);
                dicCategoryShop.Add(categoryName + "_Ring", listPiercingRings);
                dicCategoryShop.Add(categoryName + "_Point", listPiercingPoints);

                listTempColors = GetListColorIDs(xmlCategory);
                dicCategoryShop.Add(categoryName + "_RGB", listTempColors);

                
                // Every piercing slot of the default look starts with the first piercing entry and
                // the first color.
                for (int i = 0; i < GlobalVariables.girlDataDefault.listPiercingItem.Length; i++)
                {
                    GlobalVariables.girlDataDefault.listPiercingItem[i].SetItemNoColor(listPiercing[0] as PiercingItem);
                    GlobalVariables.girlDataDefault.listPiercingItem[i].colorPiercing = listTempColors[0] as ColorID;
                }

                break;

            default:
                break;
            }
		}

        Debug.Log("Zavrsimo parsovanje golemoga");
	}

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 when "SaveIndex" is missing. The first call therefore sets
	/// saveIndex to 0 and stores 1, and the second call sets 1 and stores 2.
	/// </summary>
	static public void SetSaveIndex()
	{
        saveIndex = PlayerPrefs.GetInt("SaveIndex");
		PlayerPrefs.SetInt("SaveIndex", saveIndex + 1);
	}
	
	/// <summary>
	/// Replaces listSaveItem with the saveItem entries parsed from the given XML text.
	/// </summary>
	static public void ReadXMLsavedDesign(string result) {

		listSaveItem = new List<object>();
        
        XElement xmls = XElement.Parse(result); 
        
        IEnumerable<XElement> services = xmls.Elements("saveItem");
        foreach (XElement xmlService in services)
        {
			SaveItem saveItemTemp = new SaveItem();
			saveItemTemp.indexName = int.Parse(xmlService.Attribute("indexName").Value);
			saveItemTemp.userName = xmlService.Attribute("userName").Value;

            string dateTemp = xmlService.Attribute("date").Value;
            // A "-" date, which SaveXMLsavedDesign writes for entries whose year is 2000, is not
            // parsed, so the date stays as SaveItem creates it.
            if (dateTemp != "-")
            {
                // DateTime.Parse uses the current culture, matching the ToString used when writing
                // on the same device.
                saveItemTemp.date = DateTime.Parse(dateTemp);
            }

			listSaveItem.Add(saveItemTemp);
        }
	}
	
	/// <summary>
	/// Rewrites Save/XML/SavedItems.xml under the data path from listSaveItem, in list order. The
	/// directory must already exist, because XElement.Save does not create it.
	/// </summary>
	static public void SaveXMLsavedDesign() {
		string path = Path.Combine(GlobalVariables.GetDataPath(), "Save/XML/SavedItems.xml");
		
		XElement xDoc = new XElement("saves");
		
		foreach (SaveItem tempSave in listSaveItem) {
			XElement start = new XElement("saveItem");
			start.SetAttributeValue("indexName", tempSave.indexName.ToString());
			start.SetAttributeValue("userName", tempSave.userName.ToString());

            // Year 2000 marks an item with no date and is written as "-", which ReadXMLsavedDesign
            // skips.
            if (tempSave.date.Year != 2000)
            {
                start.SetAttributeValue("date", tempSave.date.ToString());
            }
            else
            {
                start.SetAttributeValue("date", "-");
            }

			xDoc.Add(start);
		}

		Debug.Log("Save : " + path);
		xDoc.Save(path);
	}
	

	/// <summary>
	/// Adds an entry for the current saveIndex at the front of the list and rewrites the list file.
	/// With saveIndex 3 the entry is named "save_3" and pairs with SakaSave3.xml written by
	/// SaveXMLDesign.
	/// </summary>
	static public void AddSaveItemXML()
	{
		SaveItem tempSave = new SaveItem();
		
		tempSave.indexName = saveIndex;
		tempSave.userName = "save_"+saveIndex.ToString();
		tempSave.date = System.DateTime.Now;
		
		// Inserting at index 0 keeps the newest save first, both in the list and in the written
		// file.
		listSaveItem.Insert(0, tempSave);
		
		SaveXMLsavedDesign();
	}

	static public void DeleteSaveItemXML(SaveItem tempSave)
	{
		
		// The list file is rewritten only when the item was found and removed; Remove matches
		// entries through the item's Equals.
		if (listSaveItem.Remove(tempSave))
		{
			Debug.Log("Brisem iz listSave. Ostalo je jos: "+ listSaveItem.Count);
			SaveXMLsavedDesign();
		}
		else
		{
			Debug.Log("Ovaj save item ne postoji u listSave");
		}
	}

    /// <summary>
    /// Serializes Aplikacija.girlGlobal.girlData into SakaSave plus saveIndex plus ".xml" under
    /// Save/XML. Element and attribute names here must match the ones ReadXMLDesign reads.
    /// </summary>
    static public void SaveXMLDesign()
    {
        // The file name depends only on saveIndex, so saving again without changing it overwrites
        // the same file.
        string path = Path.Combine(GlobalVariables.GetDataPath(), "Save/XML/SakaSave" + saveIndex + ".xml");
        Debug.Log("filePath : " + path);
        XElement xDoc = new XElement("girl");

        // faceType is written on the root element, while ReadXMLDesign derives faceType from the
        // skin id instead.
        xDoc.SetAttributeValue("faceType", Aplikacija.girlGlobal.girlData.faceType);

        XElement skinXml = new XElement("Skin");
        skinXml.SetAttributeValue("id", Aplikacija.girlGlobal.girlData.skinData.texName);

        foreach (string param in GlobalVariables.skinParamNames)
        {
            XElement paramXml = new XElement(param);
            // Invariant formatting keeps the value readable by the invariant float.Parse in
            // ReadXMLDesign.
            paramXml.SetAttributeValue("value", Aplikacija.girlGlobal.girlData.skinData.GetParam(param).ToString(System.Globalization.CultureInfo.InvariantCulture));
            skinXml.Add(paramXml);
        }

        xDoc.Add(skinXml);

        // Hair is saved under the element name "Head", which ReadXMLDesign reads back into
        // hairItem.
        XElement hairXml = new XElement("Head");
        hairXml.SetAttributeValue("id", Aplikacija.girlGlobal.girlData.hairItem.idHair);
        hairXml.SetAttributeValue("meshName", Aplikacija.girlGlobal.girlData.hairItem.meshName);
        // isOverFace is stored as "1" or "0" to match the numeric check used when reading.
        hairXml.SetAttributeValue("isOverFace", ((Aplikacija.girlGlobal.girlData.hairItem.isOverFace)? "1" : "0") );
        hairXml.Add(GetColorXElement(Aplikacija.girlGlobal.girlData.hairItem.colorHair, string.Empty));

        xDoc.Add(hairXml);

        XElement browXml = new XElement("Brow");
        browXml.SetAttributeValue("id", Aplikacija.girlGlobal.girlData.browItem.idBrow);
        browXml.SetAttributeValue("positionY", Aplikacija.girlGlobal.girlData.browItem.positionY);
        browXml.Add(GetColorXElement(Aplikacija.girlGlobal.girlData.browItem.colorBrow, string.Empty));

        xDoc.Add(browXml);

        XElement eyeXml = new XElement("Eye");
        eyeXml.Add(GetColorXElement(Aplikacija.girlGlobal.girlData.eyeItem.colorEye, string.Empty));

        xDoc.Add(eyeXml);

        XElement eyelasheXml = new XElement("Eyelashe");
        eyelasheXml.SetAttributeValue("id", Aplikacija.girlGlobal.girlData.eyelasheItem.idEyelashe);
        eyelasheXml.SetAttributeValue("texName", Aplikacija.girlGlobal.girlData.eyelasheItem.texName);
        eyelasheXml.Add(GetColorXElement(Aplikacija.girlGlobal.girlData.eyelasheItem.colorBase, "_BASE"));
        eyelasheXml.Add(GetColorXElement(Aplikacija.girlGlobal.girlData.eyelasheItem.colorEdge, "_EDGE"));

        xDoc.Add(eyelasheXml);

        XElement paternXml = new XElement("Patern");
        paternXml.SetAttributeValue("id", Aplikacija.girlGlobal.girlData.paternItem.idPatern);
        paternXml.SetAttributeValue("materialTextura", Aplikacija.girlGlobal.girlData.paternItem.materialTextura);
        paternXml.SetAttributeValue("texOffsetX", Aplikacija.girlGlobal.girlData.paternItem.texOffsetX);
        paternXml.SetAttributeValue("texOffsetY", Aplikacija.girlGlobal.girlData.paternItem.texOffsetY);
        // Patterns save and reread position, which the shop catalog does not supply.
        paternXml.SetAttributeValue("position", Aplikacija.girlGlobal.girlData.paternItem.position);
        paternXml.SetAttributeValue("size", Aplikacija.girlGlobal.girlData.paternItem.size);
        paternXml.Add(GetColorXElement(Aplikacija.girlGlobal.girlData.paternItem.colorPatern, string.Empty));

        xDoc.Add(paternXml);

        XElement piercingXml = new XElement("Piercing_List");
        // One Piercing element is written per slot, in slot order, so reading restores each slot
        // at the same index.
        for (int i = 0; i < Aplikacija.girlGlobal.girlData.listPiercingItem.Length; i++)
        {
            XElement tempPiercing = new XElement("Piercing");
            PiercingItem tempPiercingData = Aplikacija.girlGlobal.girlData.listPiercingItem[i];
            tempPiercing.SetAttributeValue("id", tempPiercingData.idPiercing);
            tempPiercing.SetAttributeValue("meshName", tempPiercingData.meshName);
            tempPiercing.SetAttributeValue("isSecond_RGB", ((tempPiercingData.isSecond_RGB) ? "true" : "false"));
            tempPiercing.SetAttributeValue("isRing", ((tempPiercingData.isRing) ? "true" : "false"));
            tempPiercing.Add(GetColorXElement(tempPiercingData.colorPiercing, string.Empty));
            
            piercingXml.Add(tempPiercing);
        }
        xDoc.Add(piercingXml);


        Debug.Log("Save : " + path);
        xDoc.Save(path);
    }
    
	
	/// <summary>
	/// Builds a new GirlData from saved design XML text, section by section. A missing section or
	/// attribute gives a null reference, and prices are not restored.
	/// </summary>
	static public GirlData ReadXMLDesign(string result) {

        XElement xmls = XElement.Parse(result);
        GirlData girlDataTemp = new GirlData();

        //Skin
        XElement xmlSection = xmls.Element("Skin");
        girlDataTemp.skinData.texName = xmlSection.Attribute("id").Value;
        // faceType is copied from the skin id rather than read from the root attribute.
        girlDataTemp.faceType = girlDataTemp.skinData.texName;

        foreach (string param in GlobalVariables.skinParamNames)
        {
            XElement xmlParam = xmlSection.Element(param);
            float paramValue = float.Parse(xmlParam.Attribute("value").Value, System.Globalization.CultureInfo.InvariantCulture);
            girlDataTemp.skinData.SetParam(param, paramValue);
        }

        //Head
        xmlSection = xmls.Element("Head");
        girlDataTemp.hairItem.idHair = (xmlSection.Attribute("id").Value);
        girlDataTemp.hairItem.meshName = (xmlSection.Attribute("meshName").Value);
        int numIsOver = int.Parse(xmlSection.Attribute("isOverFace").Value);
        girlDataTemp.hairItem.isOverFace = (numIsOver == 1) ? true : false;

        girlDataTemp.hairItem.colorHair = GetColorID(xmlSection.Element("COLOR"));

        //Brow
        xmlSection = xmls.Element("Brow");
        girlDataTemp.browItem.idBrow = (xmlSection.Attribute("id").Value);
		girlDataTemp.browItem.positionY = float.Parse(xmlSection.Attribute("positionY").Value, System.Globalization.CultureInfo.InvariantCulture);
        girlDataTemp.browItem.colorBrow = GetColorID(xmlSection.Element("COLOR"));

        xmlSection = xmls.Element("Eye");
        girlDataTemp.eyeItem.colorEye = GetColorID(xmlSection.Element("COLOR"));

        //Eyelashe
        xmlSection = xmls.Element("Eyelashe");
        girlDataTemp.eyelasheItem.idEyelashe = xmlSection.Attribute("id").Value;
        girlDataTemp.eyelasheItem.texName = xmlSection.Attribute("texName").Value;
        girlDataTemp.eyelasheItem.colorBase = GetColorID(xmlSection.Element("COLOR_BASE"));
        girlDataTemp.eyelasheItem.colorEdge = GetColorID(xmlSection.Element("COLOR_EDGE"));

        //Patern
        xmlSection = xmls.Element("Patern");
        girlDataTemp.paternItem.idPatern = xmlSection.Attribute("id").Value;
        girlDataTemp.paternItem.materialTextura = xmlSection.Attribute("materialTextura").Value;
        girlDataTemp.paternItem.texOffsetX = int.Parse(xmlSection.Attribute("texOffsetX").Value);
        girlDataTemp.paternItem.texOffsetY = int.Parse(xmlSection.Attribute("texOffsetY").Value);

        girlDataTemp.paternItem.position = int.Parse(xmlSection.Attribute("position").Value);
        girlDataTemp.paternItem.size = int.Parse(xmlSection.Attribute("size").Value);

        girlDataTemp.paternItem.colorPatern = GetColorID(xmlSection.Element("COLOR"));

        //Piercing
        xmlSection = xmls.Element("Piercing_List");
        IEnumerable<XElement> piercingList = xmlSection.Elements("Piercing");
        int index = 0;
        // Piercing elements fill slots 0, 1, 2 and so on. More elements than listPiercingItem has
        // slots throws IndexOutOfRangeException, and fewer elements leave the remaining slots as
        // GirlData creates them.
        foreach (XElement xmlPiercing in piercingList)
        {
            PiercingItem piercingItemTemp = new PiercingItem();
            
            piercingItemTemp.idPiercing = xmlPiercing.Attribute("id").Value;
            piercingItemTemp.meshName = xmlPiercing.Attribute("meshName").Value;

            string flagText = xmlPiercing.Attribute("isSecond_RGB").Value;
            piercingItemTemp.isSecond_RGB = (flagText == "true");
            flagText = xmlPiercing.Attribute("isRing").Value;
            piercingItemTemp.isRing = (flagText == "true");
            
            // The parsed item is applied through SetItemNoColor, and its color is assigned
            // separately afterwards, the same two steps used for the defaults.
            girlDataTemp.listPiercingItem[index].SetItemNoColor(piercingItemTemp);
            girlDataTemp.listPiercingItem[index].colorPiercing = GetColorID(xmlPiercing.Element("COLOR"));
            index++;
        }

        return girlDataTemp;
	}
}
