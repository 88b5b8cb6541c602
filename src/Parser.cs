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

/// <summary>
/// Static holder for the shop catalogue and the save list. ReadXMLShopItems must run before
/// GetCategoryShop, since the dictionary starts null.
/// </summary>
public class Parser {
	
	static public List<object> listSaveItem;
	static private Dictionary<string, List<object>> dicCategoryShop;
	static public int saveIndex = 2;

    public Parser()
    {
	}

    /// <summary>
    /// Returns null for an unknown key. Keys are category names plus suffixes such as "_RGB",
    /// "_Ring", "_Point", "_RGB_Base" and "_RGB_Edge".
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

    private static List<object> GetListColorIDs(XElement xmls)
    {
        List<object> listTemp = new List<object>();

        IEnumerable<XElement> levels = xmls.Elements("COLOR");
        foreach (XElement xmlHairItem in levels)
        {
            ColorID hairItemTemp = new ColorID();
            hairItemTemp.idColor = xmlHairItem.Attribute("id").Value;

            // A colour whose id is already a PlayerPrefs key is listed at price 0.
            if (PlayerPrefs.HasKey(hairItemTemp.idColor))
            {
                hairItemTemp.price = 0;
            }
            else
            {
                hairItemTemp.price = int.Parse(xmlHairItem.Attribute("price").Value);
            }
			
			float red = float.Parse(xmlHairItem.Attribute("red").Value, System.Globalization.CultureInfo.InvariantCulture);
			float green = float.Parse(xmlHairItem.Attribute("green").Value, System.Globalization.CultureInfo.InvariantCulture);
			float blue = float.Parse(xmlHairItem.Attribute("blue").Value, System.Globalization.CultureInfo.InvariantCulture);
			float alpha = float.Parse(xmlHairItem.Attribute("alpha").Value, System.Globalization.CultureInfo.InvariantCulture);
			// Shop XML holds channels on a 0..255 scale, so each is divided down to Unity's 0..1
			// range. For example, red 255 gives 1.0 and 128 gives about 0.502.
			hairItemTemp.color = new Color(red / 255f, green / 255f, blue / 255f, alpha / 255f);

			listTemp.Add(hairItemTemp);
        }

        return listTemp;
    }

    private static ColorID GetColorID(XElement xmlColor)
    {
        ColorID hairItemTemp = new ColorID();
        hairItemTemp.idColor = xmlColor.Attribute("id").Value;

		float red = float.Parse(xmlColor.Attribute("red").Value, System.Globalization.CultureInfo.InvariantCulture);
		float green = float.Parse(xmlColor.Attribute("green").Value, System.Globalization.CultureInfo.InvariantCulture);
		float blue = float.Parse(xmlColor.Attribute("blue").Value, System.Globalization.CultureInfo.InvariantCulture);
		float alpha = float.Parse(xmlColor.Attribute("alpha").Value, System.Globalization.CultureInfo.InvariantCulture);
		// Unlike the shop reader, there is no division by 255 here, because GetColorXElement
		// writes the already normalised 0..1 floats from Color.
		hairItemTemp.color = new Color(red, green, blue, alpha);

        return hairItemTemp;
    }

    private static XElement GetColorXElement(ColorID tempCol, string sufix)
    {
        // The suffix gives element names such as "COLOR_BASE" or "COLOR_EDGE", which must match
        // what ReadXMLDesign looks up.
        XElement colorXml = new XElement("COLOR" + sufix);
        colorXml.SetAttributeValue("id", tempCol.idColor);
        colorXml.SetAttributeValue("red", tempCol.color.r);
        colorXml.SetAttributeValue("green", tempCol.color.g);
        colorXml.SetAttributeValue("blue", tempCol.color.b);
        colorXml.SetAttributeValue("alpha", tempCol.color.a);

        return colorXml;
    }
	

	/// <summary>
	/// Builds dicCategoryShop and girlDataDefault from Resources/XML/Shop. Each category takes its
	/// first entry as the default, so an empty category throws on the [0] index.
	/// </summary>
	public static void ReadXMLShopItems() {
		// Needs a "ToolHolder" object with a ToolsManager child to exist, because the make-up
		// cases call SetStartColor on it.
		ToolsManager tm = GameObject.Find("ToolHolder").GetComponentInChildren<ToolsManager>();
        GlobalVariables.girlDataDefault = new GirlData();

		TextAsset text = (TextAsset)Resources.Load("XML/Shop");
		XElement xmls = XElement.Parse(text.ToString());
		
		IEnumerable<XElement> categories = xmls.Elements("category");
		// The dictionary is recreated on every call, but Dictionary.Add throws if the XML repeats
		// a category name.
		dicCategoryShop = new Dictionary<string, List<object>>();
		
		foreach (XElement xmlHair in categories)
		{
			string categoryName = xmlHair.Attribute("name").Value;
			switch (categoryName)
			{
			case "Hair":
				List<object> listTemp = new List<object>();
				IEnumerable<XElement> itemsLevel = xmlHair.Elements(categoryName);
				foreach (XElement xmlHairItem in itemsLevel)
				{
					HairItem hairItemTemp = new HairItem();
                    hairItemTemp.idHair = xmlHairItem.Attribute("id").Value;
                    hairItemTemp.price = int.Parse(xmlHairItem.Attribute("price").Value);
                    hairItemTemp.meshName = xmlHairItem.Attribute("meshName").Value;
                    int numIsOver = int.Parse(xmlHairItem.Attribute("isOverFace").Value);
                    // Only the value 1 means over the face, and any other integer means false.
                    hairItemTemp.isOverFace = (numIsOver == 1)? true : false;

					listTemp.Add(hairItemTemp);

                }

				dicCategoryShop.Add(categoryName, listTemp);

                List<object> listTempColors = GetListColorIDs(xmlHair);
                dicCategoryShop.Add(categoryName+"_RGB", listTempColors);
                
                GlobalVariables.girlDataDefault.hairItem.SetItemNoColor(listTemp[0] as HairItem);
                GlobalVariables.girlDataDefault.hairItem.colorHair = listTempColors[0] as ColorID;

                break;
			case "Brow":
				listTemp = new List<object>();
				itemsLevel = xmlHair.Elements(categoryName);
				foreach (XElement xmlHairItem in itemsLevel)
				{
					BrowItem hairItemTemp = new BrowItem();
					hairItemTemp.idBrow = xmlHairItem.Attribute("id").Value;
					hairItemTemp.price = int.Parse(xmlHairItem.Attribute("price").Value);

					hairItemTemp.positionY = float.Parse(xmlHairItem.Attribute("positionY").Value, System.Globalization.CultureInfo.InvariantCulture);

					listTemp.Add(hairItemTemp);
				}
				dicCategoryShop.Add(categoryName, listTemp);

                listTempColors = GetListColorIDs(xmlHair);
                dicCategoryShop.Add(categoryName + "_RGB", listTempColors);

                GlobalVariables.girlDataDefault.browItem.SetItemNoColor(listTemp[0] as BrowItem);
                GlobalVariables.girlDataDefault.browItem.colorBrow = listTempColors[0] as ColorID;

				break;
            case "Eye":
                listTempColors = GetListColorIDs(xmlHair);
                dicCategoryShop.Add(categoryName + "_RGB", listTempColors);

                GlobalVariables.girlDataDefault.eyeItem.colorEye = listTempColors[0] as ColorID;
                break;
            case "Eyelashe":
                listTemp = new List<object>();
                itemsLevel = xmlHair.Elements(categoryName);
                foreach (XElement xmlHairItem in itemsLevel)
                {
                    EyelasheItem hairItemTemp = new EyelasheItem();
                    hairItemTemp.idEyelashe = xmlHairItem.Attribute("id").Value;
                    hairItemTemp.price = int.Parse(xmlHairItem.Attribute("price").Value);
                    hairItemTemp.texName = xmlHairItem.Attribute("texName").Value;

                    listTemp.Add(hairItemTemp);
                }
                dicCategoryShop.Add(categoryName, listTemp);

                // Eyelashes keep base and edge palettes in separate COLOR_BASE and COLOR_EDGE
                // child elements. A missing element makes GetListColorIDs fail on null.
                XElement xmlTempColor = xmlHair.Element("COLOR_BASE");
                listTempColors = GetListColorIDs(xmlTempColor);
                dicCategoryShop.Add(categoryName + "_RGB_Base", listTempColors);

                GlobalVariables.girlDataDefault.eyelasheItem.SetItemNoColor(listTemp[0] as EyelasheItem);
                GlobalVariables.girlDataDefault.eyelasheItem.colorBase = listTempColors[0] as ColorID;

                xmlTempColor = xmlHair.Element("COLOR_EDGE");
                listTempColors = GetListColorIDs(xmlTempColor);
                dicCategoryShop.Add(categoryName + "_RGB_Edge", listTempColors);

                GlobalVariables.girlDataDefault.eyelasheItem.colorEdge = listTempColors[0] as ColorID;
                break;
            case "Powder":
            case "Eyeshadow":
            case "Eyeliner":
            case "Lipstick":
                // These four categories share one layout. Every COLOR child becomes a LipstickItem
                // wrapping a ColorID with the same PlayerPrefs price rule as GetListColorIDs.
                listTemp = new List<object>();
                itemsLevel = xmlHair.Elements("COLOR");
                foreach (XElement xmlHairItem in itemsLevel)
                {
                    ColorID tempColorID = new ColorID();
                    LipstickItem lipItem = new LipstickItem();
                    lipItem.type = xmlHairItem.Attribute("type").Value;
                    tempColorID.idColor = xmlHairItem.Attribute("id").Value;

                    if (PlayerPrefs.HasKey(tempColorID.idColor))
                    {
                        tempColorID.price = 0;
                    }
                    else
                    {
                        tempColorID.price = int.Parse(xmlHairItem.Attribute("price").Value);
                    }

                    float red = float.Parse(xmlHairItem.Attribute("red").Value, System.Globalization.CultureInfo.InvariantCulture);
                    float green = float.Parse(xmlHairItem.Attribute("green").Value, System.Globalization.CultureInfo.InvariantCulture);
                    float blue = float.Parse(xmlHairItem.Attribute("blue").Value, System.Globalization.CultureInfo.InvariantCulture);
                    float alpha = float.Parse(xmlHairItem.Attribute("alpha").Value, System.Globalization.CultureInfo.InvariantCulture);
                    tempColorID.color = new Color(red / 255f, green / 255f, blue / 255f, alpha / 255f);

                    lipItem.colorLipstick = tempColorID;

                    listTemp.Add(lipItem);
                }
                dicCategoryShop.Add(categoryName, listTemp);

                // The starting tool colour is the second entry, index 1, not the first, so each of
                // these categories needs at least two COLOR entries.
                LipstickItem lipItemTemp = (listTemp[1] as LipstickItem);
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
                itemsLevel = xmlHair.Elements(categoryName);
                foreach (XElement xmlHairItem in itemsLevel)
                {
                    SkinData hairItemTemp = new SkinData();
                    hairItemTemp.texName = xmlHairItem.Attribute("id").Value;

                    // Every name in skinParamNames must exist as a child element with a "value"
                    // attribute, or the parse fails.
                    foreach (string param in GlobalVariables.skinParamNames)
                    {
                        XElement xmlParam = xmlHairItem.Element(param);
                        float paramValue = float.Parse(xmlParam.Attribute("value").Value, System.Globalization.CultureInfo.InvariantCulture);
                        hairItemTemp.SetParam(param, paramValue);
                    }

                    listTemp.Add(hairItemTemp);
                }
                dicCategoryShop.Add(categoryName, listTemp);
                
                GlobalVariables.girlDataDefault.skinData = listTemp[0] as SkinData;

                break;
            case "Patern":
                listTemp = new List<object>();
                itemsLevel = xmlHair.Elements(categoryName);
                foreach (XElement xmlHairItem in itemsLevel)
                {
                    PaternItem hairItemTemp = new PaternItem();
                    hairItemTemp.idPatern = xmlHairItem.Attribute("id").Value;
                    hairItemTemp.materialTextura = xmlHairItem.Attribute("materialTextura").Value;

                    hairItemTemp.texOffsetX = int.Parse(xmlHairItem.Attribute("texOffsetX").Value);
                    hairItemTemp.texOffsetY = int.Parse(xmlHairItem.Attribute("texOffsetY").Value);
                    hairItemTemp.price = int.Parse(xmlHairItem.Attribute("price").Value);
                    hairItemTemp.size = int.Parse(xmlHairItem.Attribute("size").Value);

                    listTemp.Add(hairItemTemp);
                }
                dicCategoryShop.Add(categoryName, listTemp);

                listTempColors = GetListColorIDs(xmlHair);
                dicCategoryShop.Add(categoryName + "_RGB", listTempColors);

                GlobalVariables.girlDataDefault.paternItem.SetItemNoColor(listTemp[0] as PaternItem);
                GlobalVariables.girlDataDefault.paternItem.colorPatern = listTempColors[0] as ColorID;

                break;
            case "Piercing":

                List<object> listPiercing = new List<object>();
                List<object> listPiercingRings = new List<object>();
                List<object> listPiercingPoints = new List<object>();

                itemsLevel = xmlHair.Elements(categoryName);
                foreach (XElement xmlHairItem in itemsLevel)
                {
                    PiercingItem piercingTemp = new PiercingItem();
                    piercingTemp.idPiercing = xmlHairItem.Attribute("id").Value;
                    piercingTemp.price = int.Parse(xmlHairItem.Attribute("price").Value);
                    piercingTemp.meshName = xmlHairItem.Attribute("meshName").Value;

                    string tempNum = xmlHairItem.Attribute("isSecond_RGB").Value;
                    // Only the exact lowercase string "true" sets the flag, so "True" or "1" read
                    // as false.
                    piercingTemp.isSecond_RGB = (tempNum == "true");
                    tempNum = xmlHairItem.Attribute("isRing").Value;
                    piercingTemp.isRing = (tempNum == "true");

                    listPiercing.Add(piercingTemp);
                    // A mesh name of "null" marks the empty choice. It goes into both the ring
                    // list and the point list, so each picker offers it.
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
                
                dicCategoryShop.Add(categoryName, listPiercing);
                dicCategoryShop.Add(categoryName + "_Ring", listPiercingRings);
                dicCategoryShop.Add(categoryName + "_Point", listPiercingPoints);

                listTempColors = GetListColorIDs(xmlHair);
                dicCategoryShop.Add(categoryName + "_RGB", listTempColors);

                
                // Every piercing slot starts as the first catalogue piercing with the first
                // piercing colour.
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

	static public void SetSaveIndex()
	{
        // GetInt returns 0 when "SaveIndex" is absent. This replaces the static default of 2 and
        // stores the next value, so repeated calls hand out 0, 1, 2 and so on.
        saveIndex = PlayerPrefs.GetInt("SaveIndex");
		PlayerPrefs.SetInt("SaveIndex", saveIndex + 1);
	}
	
	/// <summary>
	/// Replaces listSaveItem entirely. A date of "-" leaves SaveItem.date at its default value.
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
            if (dateTemp != "-")
            {
                // DateTime.Parse uses the current culture, matching the culture-dependent ToString
                // used when saving.
                saveItemTemp.date = DateTime.Parse(dateTemp);
            }

			listSaveItem.Add(saveItemTemp);
        }
	}
	
	/// <summary>
	/// Writes the whole of listSaveItem, overwriting SavedItems.xml, and throws if listSaveItem is
	/// still null.
	/// </summary>
	static public void SaveXMLsavedDesign() {
		string path = Path.Combine(GlobalVariables.GetDataPath(), "Save/XML/SavedItems.xml");
		
		XElement xDoc = new XElement("saves");
		
		foreach (SaveItem tempSave in listSaveItem) {
			XElement start = new XElement("saveItem");
			start.SetAttributeValue("indexName", tempSave.indexName.ToString());
			start.SetAttributeValue("userName", tempSave.userName.ToString());

            // Year 2000 is taken as "no date" and written as "-", the marker that
            // ReadXMLsavedDesign skips.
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
	/// Uses the current saveIndex, so SetSaveIndex must come first for a new number. The entry goes
	/// in at the front, newest first, and the list file is rewritten at once.
	/// </summary>
	static public void AddSaveItemXML()
	{
		SaveItem tempSave = new SaveItem();
		
		tempSave.indexName = saveIndex;
		tempSave.userName = "save_"+saveIndex.ToString();
		tempSave.date = System.DateTime.Now;
		
		listSaveItem.Insert(0, tempSave);
		
		SaveXMLsavedDesign();
	}

	static public void DeleteSaveItemXML(SaveItem tempSave)
	{
		
		// Removal uses the SaveItem's equality, and the file is only rewritten when something was
		// removed.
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

    static public void SaveXMLDesign()
    {
        // The file name is tied to saveIndex, so the same index overwrites the same design file.
        string path = Path.Combine(GlobalVariables.GetDataPath(), "Save/XML/SakaSave" + saveIndex + ".xml");
        Debug.Log("filePath : " + path);
        XElement xDoc = new XElement("girl");

        xDoc.SetAttributeValue("faceType", Aplikacija.girlGlobal.girlData.faceType);

        XElement skinXml = new XElement("Skin");
        skinXml.SetAttributeValue("id", Aplikacija.girlGlobal.girlData.skinData.texName);

        foreach (string param in GlobalVariables.skinParamNames)
        {
            XElement paramXml = new XElement(param);
            // Invariant culture keeps the decimal point as "." so ReadXMLDesign can parse it in
            // any locale.
            paramXml.SetAttributeValue("value", Aplikacija.girlGlobal.girlData.skinData.GetParam(param).ToString(System.Globalization.CultureInfo.InvariantCulture));
            skinXml.Add(paramXml);
        }

        xDoc.Add(skinXml);

        XElement hairXml = new XElement("Head");
        hairXml.SetAttributeValue("id", Aplikacija.girlGlobal.girlData.hairItem.idHair);
        hairXml.SetAttributeValue("meshName", Aplikacija.girlGlobal.girlData.hairItem.meshName);
        hairXml.SetAttributeValue("isOverFace", ((Aplikacija.girlGlobal.girlData.hairItem.isOverFace)? "1" : "0") );
        // Colours are stored as 0..1 floats, and GetColorID reads them back without scaling.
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
        paternXml.SetAttributeValue("position", Aplikacija.girlGlobal.girlData.paternItem.position);
        paternXml.SetAttributeValue("size", Aplikacija.girlGlobal.girlData.paternItem.size);
        paternXml.Add(GetColorXElement(Aplikacija.girlGlobal.girlData.paternItem.colorPatern, string.Empty));

        xDoc.Add(paternXml);

        XElement piercingXml = new XElement("Piercing_List");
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
	/// Rebuilds a GirlData from SaveXMLDesign output. Every section must be present, or the parse
	/// fails on a null element.
	/// </summary>
	static public GirlData ReadXMLDesign(string result) {

        XElement xmls = XElement.Parse(result);
        GirlData girlDataTemp = new GirlData();

        //Skin
        XElement xmlHead = xmls.Element("Skin");
        girlDataTemp.skinData.texName = xmlHead.Attribute("id").Value;
        // The face type is restored from the skin id rather than from the saved faceType
        // attribute.
        girlDataTemp.faceType = girlDataTemp.skinData.texName;

        foreach (string param in GlobalVariables.skinParamNames)
        {
            XElement xmlTempColor = xmlHead.Element(param);
            float paramValue = float.Parse(xmlTempColor.Attribute("value").Value, System.Globalization.CultureInfo.InvariantCulture);
            girlDataTemp.skinData.SetParam(param, paramValue);
        }

        //Head
        xmlHead = xmls.Element("Head");
        girlDataTemp.hairItem.idHair = (xmlHead.Attribute("id").Value);
        girlDataTemp.hairItem.meshName = (xmlHead.Attribute("meshName").Value);
        int numIsOver = int.Parse(xmlHead.Attribute("isOverFace").Value);
        girlDataTemp.hairItem.isOverFace = (numIsOver == 1) ? true : false;

        girlDataTemp.hairItem.colorHair = GetColorID(xmlHead.Element("COLOR"));

        //Brow
        xmlHead = xmls.Element("Brow");
        girlDataTemp.browItem.idBrow = (xmlHead.Attribute("id").Value);
		girlDataTemp.browItem.positionY = float.Parse(xmlHead.Attribute("positionY").Value, System.Globalization.CultureInfo.InvariantCulture);
        girlDataTemp.browItem.colorBrow = GetColorID(xmlHead.Element("COLOR"));

        xmlHead = xmls.Element("Eye");
        girlDataTemp.eyeItem.colorEye = GetColorID(xmlHead.Element("COLOR"));

        //Eyelashe
        xmlHead = xmls.Element("Eyelashe");
        girlDataTemp.eyelasheItem.idEyelashe = xmlHead.Attribute("id").Value;
        girlDataTemp.eyelasheItem.texName = xmlHead.Attribute("texName").Value;
        girlDataTemp.eyelasheItem.colorBase = GetColorID(xmlHead.Element("COLOR_BASE"));
        girlDataTemp.eyelasheItem.colorEdge = GetColorID(xmlHead.Element("COLOR_EDGE"));

        //Patern
        xmlHead = xmls.Element("Patern");
        girlDataTemp.paternItem.idPatern = xmlHead.Attribute("id").Value;
        girlDataTemp.paternItem.materialTextura = xmlHead.Attribute("materialTextura").Value;
        girlDataTemp.paternItem.texOffsetX = int.Parse(xmlHead.Attribute("texOffsetX").Value);
        girlDataTemp.paternItem.texOffsetY = int.Parse(xmlHead.Attribute("texOffsetY").Value);

        girlDataTemp.paternItem.position = int.Parse(xmlHead.Attribute("position").Value);
        girlDataTemp.paternItem.size = int.Parse(xmlHead.Attribute("size").Value);

        girlDataTemp.paternItem.colorPatern = GetColorID(xmlHead.Element("COLOR"));

        //Piercing
        xmlHead = xmls.Element("Piercing_List");
        IEnumerable<XElement> piercingList = xmlHead.Elements("Piercing");
        int index = 0;
        foreach (XElement xmlPiercing in piercingList)
        {
            PiercingItem piercingItemTemp = new PiercingItem();
            
            piercingItemTemp.idPiercing = xmlPiercing.Attribute("id").Value;
            piercingItemTemp.meshName = xmlPiercing.Attribute("meshName").Value;

            string tempNum = xmlPiercing.Attribute("isSecond_RGB").Value;
            piercingItemTemp.isSecond_RGB = (tempNum == "true");
            tempNum = xmlPiercing.Attribute("isRing").Value;
            piercingItemTemp.isRing = (tempNum == "true");
            
            // Piercings fill the slots in file order. More entries than listPiercingItem.Length
            // would index past the array, and fewer leave the rest as new GirlData sets them.
            girlDataTemp.listPiercingItem[index].SetItemNoColor(piercingItemTemp);
            girlDataTemp.listPiercingItem[index].colorPiercing = GetColorID(xmlPiercing.Element("COLOR"));
            index++;
        }

        return girlDataTemp;
	}
}
