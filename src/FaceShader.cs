/*
 * Drives the face, eyelash, body and hair materials of a character. Awake takes the first material
 * of the face renderer and of the sibling eyelash and body meshes. It also finds the Haircuts node
 * under the grandparent and turns on the default hair model. The setters then write textures,
 * colors and offsets into those materials by shader property name. Hair models are children of
 * that node; SetHairModel keeps one of them visible and remembers its Animator for the open and
 * close animations.
 */
using UnityEngine;
using Facebook.Unity.Samples;
using UnityEngine.SceneManagement;


public class FaceShader : MonoBehaviour {

	public Texture2D texFarbanje;
	
	Material shaderFaca;

	Material shaderEyelashe;

	Transform hairHolder;

	Material shaderBody;

	Animator currentHairAnimator;

	// Use this for initialization
	void Awake () {

		shaderFaca = this.gameObject.GetComponent<SkinnedMeshRenderer>().materials[0];


		// Each of the four makeup slots gets its own Instantiate copy of texFarbanje, so editing
		// one slot's texture leaves the other slots and the asset alone.
		SetRedTex(Instantiate(texFarbanje));
		SetGreenTex(Instantiate(texFarbanje));

		SetRedSljokiceTex(Instantiate(texFarbanje));
		SetGreenSljokiceTex(Instantiate(texFarbanje));

		shaderEyelashe = this.transform.parent.Find("Eyelashes").GetComponent<SkinnedMeshRenderer>().materials[0];
		hairHolder = this.transform.parent.parent.Find("Haircuts");

		// Needs hairHolder from the line above. A name that matches no child hides every hair
		// model.
		SetHairModel("Hair01");

		shaderBody = this.transform.parent.Find("PLAYER_Girl_Body_Mesh_High_Heels_UVs").GetComponent<SkinnedMeshRenderer>().materials[0];

	}

	public void SetFaceTexture(Texture2D tex){
		shaderFaca.SetTexture("_MainTex",tex);
	}
	public void SetRedTex(Texture2D tex){
		shaderFaca.SetTexture("_Makeup",tex);
	}
	public void SetGreenTex(Texture2D tex){
		shaderFaca.SetTexture("_MakeupGreen",tex);
	}
	public void SetRedSljokiceTex(Texture2D tex){
		shaderFaca.SetTexture("_MaskaSljokice",tex);
	}
	public void SetGreenSljokiceTex(Texture2D tex){
		shaderFaca.SetTexture("_MaskaSljokiceGreen",tex);
	}

	public void SetBaseTexture(Texture2D tex){

		shaderFaca.SetTexture("_MainTex",tex);
	}

	public Texture2D GetRedTex(){
		return (Texture2D) shaderFaca.GetTexture("_Makeup");
	}

	public Texture2D GetGreenTex(){
		return (Texture2D) shaderFaca.GetTexture("_MakeupGreen");
	}
	
	public Texture2D GetRedSljokiceTex(){
		return (Texture2D) shaderFaca.GetTexture("_MaskaSljokice");
	}
	
	public Texture2D GetGreenSljokiceTex(){
		return (Texture2D) shaderFaca.GetTexture("_MaskaSljokiceGreen");
	}
	public void SetBrowOffset(float positionY){

		Vector2 temp = shaderFaca.GetTextureOffset("_Brows");
		// Only the vertical offset of the brow texture changes; the current x offset is kept.
		shaderFaca.SetTextureOffset ("_Brows", new Vector2(temp.x,positionY));
	}


	public void SetBrowColor(Color color){
		shaderFaca.SetColor ("_BrowColor",color);
	}

	public void SetUnderHairColor(Color color){
		shaderFaca.SetColor ("_HairColor",color);
	}

	public void SetHairModel(string model){
		// If no child matches, all models are hidden and currentHairAnimator keeps its previous
		// value.
		foreach(Transform trans in hairHolder){
			if(trans.name == model){
				currentHairAnimator = trans.GetComponent<Animator>();

				trans.GetComponent<SkinnedMeshRenderer>().enabled = true;

			}else{
				trans.GetComponent<SkinnedMeshRenderer>().enabled = false;			
			}
		}
	}

	public void SetHairColor(Color color){
		// Tints every hair model, visible or not, so the color survives a later SetHairModel. It
		// also sets the face's under-hair color.
		foreach(Transform trans in hairHolder){
			Material mat = trans.GetComponent<SkinnedMeshRenderer>().materials[0];
			mat.SetColor("_Color",color);
		}
		SetUnderHairColor(color);
	}


	public  void OpenHairAnimation(){
		// This Unity object test is false while no hair model with an Animator has been picked, or
		// when that Animator has been destroyed.
		if (currentHairAnimator) {
			PlayHairAnimation(true);
		}
	}

	public void CloseHairAnimation(){
		if (currentHairAnimator) {
			PlayHairAnimation(false);
		}
	}

	void PlayHairAnimation(bool isOpen){
		currentHairAnimator.SetBool("IsOpen",isOpen);
	}

	public void SetEyelasheTexture(Texture2D tex){
		shaderEyelashe.SetTexture("_Eyelashes",tex);
	}

	public void SetEyelasheColorEdge(Color color){
		shaderEyelashe.SetColor ("_Color1",color);
	}
	public void SetEyelasheColorBase(Color color){
		shaderEyelashe.SetColor ("_Color2",color);
	}

	public void SetBody(string skin){

		// Channels are bytes divided by 255, so 236/255f is about 0.925. A name that matches no
		// case leaves the body colors unchanged.
		switch (skin) {
			case "FaceEuropeTexture":
				shaderBody.SetColor("_SkinColor",new Color(236/255f,169/255f,111/255f,1));
				shaderBody.SetColor("_FresnelColor",new Color(107/255f,80/255f,58/255f,1));
			break;

			case "FaceAfricanTexture":
				shaderBody.SetColor("_SkinColor",new Color(139/255f,78/255f,41/255f,1));
				shaderBody.SetColor("_FresnelColor",new Color(150/255f,118/255f,93/255f,1));
			break;

			case "FaceAsianTexture":
				shaderBody.SetColor("_SkinColor",new Color(234/255f,194/255f,155/255f,1));
				shaderBody.SetColor("_FresnelColor",new Color(150/255f,118/255f,93/255f,1));
			break;

			default:
			break;
		}


	}

}
