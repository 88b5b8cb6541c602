/*
 * Holds face shape values by name. SkinData's constructor builds one SkinItem per entry of the
 * global name list. Each item takes the same position in the head and piercing index arrays and
 * starts at 0, so those three arrays must line up.
 */
using System.Collections.Generic;
using UnityEngine;


public class SkinItem{

	public string name;
	public int index;
	public int indexPiercing;
	public float value;


	public SkinItem(string n, float v, int i, int ip){
		this.name = n;
		this.index = i;
		this.indexPiercing = ip;
		this.value = v;
	}

}


public class SkinData{
	
	public string texName;

	Dictionary<string, SkinItem> dicSkinParam;


	public SkinData(){
		dicSkinParam = new Dictionary<string, SkinItem> ();
		for (int i = 0; i < GlobalVariables.skinParamNames.Length; i++) {
			string key = GlobalVariables.skinParamNames[i];
			SkinItem item = new SkinItem(key, 0f, GlobalVariables.skinParamIndex[i], GlobalVariables.skinPiercingParamIndex[i]);
			// Dictionary.Add throws if the name list holds a duplicate.
			dicSkinParam.Add(key, item);
		} 
	}
	public void SetParam(string name, float value){
		// An unknown name throws KeyNotFoundException here and in the other lookups.
		dicSkinParam[name].value = value;
	}

	public SkinItem SetParamGetIndex(string name, float value){
		dicSkinParam[name].value = value;
		return dicSkinParam[name];
	}

	public SkinItem GetItem(string name){
		return dicSkinParam[name];
	}

	public float GetParam(string name){
		return dicSkinParam[name].value;
	}
	public int GetIndex(string name){
		return dicSkinParam[name].index;
	}
	/// <summary>
	/// Copies only the texture name and the values, while each item keeps its own blend shape
	/// indices.
	/// </summary>
	public void SetSkinData(SkinData data){
		texName = data.texName;
		for(int i =0 ; i < GlobalVariables.skinParamNames.Length;i++){
			string key = GlobalVariables.skinParamNames[i];
			dicSkinParam [key].value = data.dicSkinParam [key].value;
		}
	}
}
