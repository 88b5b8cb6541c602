/*
 * Saves and restores a face design. On first launch it seeds the save data from a bundled XML
 * asset and creates the save folders; otherwise it reads the saved-items list from disk, and
 * either way Parser parses it. SaveDesign takes a new save index, writes the design and four face
 * textures under that index, records the item, then captures a square thumbnail. LoadDesign works
 * the other way by index: it parses SakaSave{index}.xml, applies the result to the girl and
 * reloads the four textures into faceShader.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class SaveManager : MonoBehaviour {
	
	/// <summary>
	/// Found by name in Start. SaveDesign turns it off while the thumbnail is captured.
	/// </summary>
	private Camera interfejsCamera;

	public FaceShader faceShader;
	public Farbanje farbanje;

	private Texture2D RedTex;
	private Texture2D RedSljokiceTex;
	private Texture2D GreenTex;
	private Texture2D GreenSljokiceTex;

	// Use this for initialization
	void Awake () {
		string result;
		// The isFirstStart key marks that the save folders and starting data already exist on
		// disk.
		if(PlayerPrefs.HasKey("isFirstStart")){
            string path = Path.Combine(GlobalVariables.GetDataPath(), "Save/XML/SavedItems.xml");
			using (StreamReader sr = new StreamReader(path))
			{
				result = sr.ReadToEnd();
			}
		}else{

			TextAsset textAsset = (TextAsset)Resources.Load("XML/StartSave");
			result = textAsset.ToString();

            string dir = Path.Combine(GlobalVariables.GetDataPath(), "Save");
			Directory.CreateDirectory(dir);
            dir = Path.Combine(GlobalVariables.GetDataPath(), "Save/XML");
			Directory.CreateDirectory(dir);
            dir = Path.Combine(GlobalVariables.GetDataPath(), "Save/Textures");
			Directory.CreateDirectory(dir);

		}
		Debug.Log("result: "+result);
		Parser.ReadXMLsavedDesign(result);


		// Set only after the parse, so later launches read Save/XML/SavedItems.xml instead of the
		// bundled StartSave asset.
		if(!PlayerPrefs.HasKey("isFirstStart")){
			PlayerPrefs.SetInt ("isFirstStart", 1);
			PlayerPrefs.SetInt ("SaveIndex", 2);
			Parser.SaveXMLsavedDesign ();
		}
		
	}

	void Start(){
		interfejsCamera = GameObject.Find ("UiCamera").GetComponent<Camera> ();
	}

	public void SaveDesignFunc(){
		StartCoroutine ("SaveDesign");
	}

	IEnumerator SaveDesign(){
		// The new index is set first because the texture and thumbnail file names below read
		// Parser.saveIndex.
		Parser.SetSaveIndex ();
		Parser.SaveXMLDesign ();

		SaveTextureFace ();

		Parser.AddSaveItemXML ();


		//Save Image job
        interfejsCamera.enabled = false;
        yield return new WaitForEndOfFrame();
		
		Texture2D texture = new Texture2D(Screen.width, Screen.width,  TextureFormat.RGB24, false);
		// Reads a centred square as wide as the screen. On 1080x1920, y = (1920 - 1080) / 2 = 420,
		// so a 1080x1080 block is read, later scaled to 270x270.
		texture.ReadPixels(new Rect(0, (Screen.height - Screen.width)/2, Screen.width, Screen.width), 0, 0);
		texture.Apply(false, false);

        yield return new WaitForEndOfFrame();
        TextureScale.Bilinear(texture, Screen.width / 4, Screen.width / 4);
        yield return new WaitForEndOfFrame();
        byte[] bytes = texture.EncodeToPNG();

        File.WriteAllBytes(GlobalVariables.GetDataPath() + "/thumbScreenShoot" + Parser.saveIndex.ToString() + ".png", bytes);
		Debug.Log ("CaptureScreenshot : "+GlobalVariables.GetDataPath() +"/thumbScreenShoot" + Parser.saveIndex.ToString() + ".png");
		yield return null;
		
		// The temporary texture is freed and the UI camera turned back on only after the PNG has
		// been written.
		DestroyObject (texture);
		interfejsCamera.enabled = true;
		
	}

	public void LoadDesign(SaveItem save){
		Debug.Log ("// Podesavamo saku na osnovu SaveItem-a");
		string result;
		string path=string.Empty;

		Debug.Log("LoadDesign : "+save.indexName.ToString());

            // StreamReader throws if no file exists for this index.
            path = Path.Combine(GlobalVariables.GetDataPath(), "Save/XML/SakaSave" + save.indexName + ".xml");

		using (StreamReader sr = new StreamReader(path))
		{
			result = sr.ReadToEnd();
		}
		
		Debug.Log("result: "+result);
		Debug.Log("path: "+path);
		
		GirlData girlData = Parser.ReadXMLDesign (result);
		// When the parse returns null, the current design and textures stay as they are.
		if(girlData!=null){

			Aplikacija.girlGlobal.SetGirlData (girlData);
			LoadTextureFace (save.indexName);
			farbanje.LoadTextureFromHead();
		}
	}

	/// <summary>
	/// Each texture is written to the data path root as its name plus Parser.saveIndex, e.g.
	/// RedTex5.png. LoadTextureFace builds the same names from an index.
	/// </summary>
	public void SaveTextureFace(){
		Texture2D tex;
		byte[] bytes;
	
		tex = faceShader.GetRedTex();
		bytes = tex.EncodeToPNG();
        File.WriteAllBytes(GlobalVariables.GetDataPath() + "/RedTex" + Parser.saveIndex.ToString() + ".png", bytes);

		tex = faceShader.GetRedSljokiceTex();
		bytes = tex.EncodeToPNG();
        File.WriteAllBytes(GlobalVariables.GetDataPath() + "/RedSljokiceTex" + Parser.saveIndex.ToString() + ".png", bytes);

		tex = faceShader.GetGreenTex();
		bytes = tex.EncodeToPNG();
        File.WriteAllBytes(GlobalVariables.GetDataPath() + "/GreenTex" + Parser.saveIndex.ToString() + ".png", bytes);
	

		tex = faceShader.GetGreenSljokiceTex();
		bytes = tex.EncodeToPNG();
        File.WriteAllBytes(GlobalVariables.GetDataPath() + "/GreenSljokiceTex" + Parser.saveIndex.ToString() + ".png", bytes);
	}

	public void LoadTextureFace(int indexSave){
		string path;

        path = Path.Combine(GlobalVariables.GetDataPath(), "RedTex" + indexSave + ".png");
		// Only the DestroyImmediate call depends on this check. The texture from an earlier load
		// is freed before its replacement is read.
		if(RedTex!=null)
			DestroyImmediate(RedTex);
			RedTex = GetTextureFormPath(path);
		faceShader.SetRedTex (RedTex);

        path = Path.Combine(GlobalVariables.GetDataPath(), "RedSljokiceTex" + indexSave + ".png");
		if(RedSljokiceTex!=null)
			DestroyImmediate(RedSljokiceTex);
		RedSljokiceTex = GetTextureFormPath(path);
		faceShader.SetRedSljokiceTex (RedSljokiceTex);

        path = Path.Combine(GlobalVariables.GetDataPath(), "GreenTex" + indexSave + ".png");
		if(GreenTex!=null)
			DestroyImmediate(GreenTex);
		GreenTex = GetTextureFormPath(path);
		faceShader.SetGreenTex (GreenTex);

        path = Path.Combine(GlobalVariables.GetDataPath(), "GreenSljokiceTex" + indexSave + ".png");
		if(GreenSljokiceTex!=null)
			DestroyImmediate(GreenSljokiceTex);
		GreenSljokiceTex = GetTextureFormPath(path);
		faceShader.SetGreenSljokiceTex (GreenSljokiceTex);

	}

	/// <summary>
	/// Reads the whole file in a loop because Read may return fewer bytes than asked. LoadImage
	/// then resizes the 512x512 placeholder to the PNG's own size.
	/// </summary>
	Texture2D GetTextureFormPath(string filePath)
	{
		if (File.Exists(filePath)){
			using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
			{
				byte[] bytes = new byte[fileStream.Length];
				
				int numBytesToRead = (int) fileStream.Length;
				int numBytesRead = 0;
				while (numBytesToRead > 0)
				{
					// Read may return anything from 0 to numBytesToRead.
					int n = fileStream.Read(bytes, numBytesRead, numBytesToRead);
					// Break when the end of the file is reached.
					if (n == 0)
						break;
					numBytesRead += n;
					numBytesToRead -= n;
				}
				
				Texture2D texture = new Texture2D(512, 512, TextureFormat.RGBA32, false);
				texture.LoadImage(bytes);

				return texture;
			}
		}else{
			// A missing file yields null, and LoadTextureFace passes that null to faceShader
			// unchanged.
			return null;
		}
		
	}
}
