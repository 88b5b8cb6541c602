/*
 * Pushes face shape values onto blend shapes of several sibling skinned meshes. Start caches the
 * head renderer on this object and the piercing, two eye and eyelash renderers found by name under
 * the parent, so every setter needs Start to have run first. SetAllSkinParam walks the global
 * parameter name list and hands each SkinItem to SetSkinParam, which picks the target meshes by
 * the item's name.
 */
using UnityEngine;

public class FaceGeometry : MonoBehaviour {


	public SkinnedMeshRenderer skinHead;
	public SkinnedMeshRenderer skinHeadPiercing;
	public SkinnedMeshRenderer skinEyeLeft;
	public SkinnedMeshRenderer skinEyeRight;
	public SkinnedMeshRenderer skinEyelashes;

	void Start () {

		skinHead = this.GetComponent<SkinnedMeshRenderer>();
		skinHeadPiercing = this.transform.parent.Find("PLAYER_Girl_Face_Mesh_Piercing_Zones").GetComponent<SkinnedMeshRenderer>();
		skinEyeLeft = this.transform.parent.Find("EyeAltL").GetComponent<SkinnedMeshRenderer>();
		skinEyeRight = this.transform.parent.Find("EyeAltR").GetComponent<SkinnedMeshRenderer>();
		skinEyelashes = this.transform.parent.Find("Eyelashes").GetComponent<SkinnedMeshRenderer>();

	}

	public void SetAllSkinParam(SkinData data){


		// Every name in this list has an entry in SkinData, because its constructor builds one
		// item per name, so GetItem finds each key.
		for (int i = 0; i < GlobalVariables.skinParamNames.Length; i++) {
			string key = GlobalVariables.skinParamNames[i];
			SetSkinParam(data.GetItem(key));
		}
	}

	public void SetSkinHeadParam(int index, int indexP,float value){
		
		skinHead.SetBlendShapeWeight(index, value);
		skinHeadPiercing.SetBlendShapeWeight(indexP, value);
	}

	public void SetSkinEyesParam(int index, float value){

		skinEyeLeft.SetBlendShapeWeight(index, value);
		skinEyeRight.SetBlendShapeWeight(index, value);

	}

	public void SetSkinEyelasheParam(int index, float value){
		skinEyelashes.SetBlendShapeWeight(index, value);
	}

	public void SetSkinParam(SkinItem item){

		// Eye items set the same index on both eye meshes and never touch the head. Every other
		// item sets the head and piercing meshes, and a few exact names also drive a fixed eyelash
		// blend shape index.
		if (item.name == "EyeDialation" || item.name == "EyeSize") {
			SetSkinEyesParam(item.index,item.value);
		}else{
			SetSkinHeadParam (item.index, item.indexPiercing, item.value);
			
			if(item.name == "AsianEyes")
				SetSkinEyelasheParam(4,item.value);

			else if(item.name == "EyesSize")
				SetSkinEyelasheParam(11,item.value);
			
			else if(item.name == "Brows")
				SetSkinEyelasheParam(12,item.value);

			else if(item.name == "NoseNarrow")
				SetSkinEyelasheParam(1,item.value);
			
			else if(item.name == "NoseWide")
				SetSkinEyelasheParam(2,item.value);
		}
	}
}
