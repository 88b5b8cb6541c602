/*
 * Pins this object each frame to one vertex, chosen by index, of the skinned mesh on its
 * grandparent, by baking the deformed mesh after animation and converting that vertex to world
 * space.
 */
using UnityEngine;

public class Piercing : MonoBehaviour {

	public AnimationClip clip;
	private SkinnedMeshRenderer skin;
	public Vector4 vector;
	private Material shaderFaca;
	public int index;

	void Awake()
	{
		shaderFaca = transform.parent.parent.GetComponent<SkinnedMeshRenderer>().materials [0];
	}

	void Start () {
		skin = transform.parent.parent.GetComponent<SkinnedMeshRenderer>();
	}
	
	void LateUpdate()
	{
		// The mesh baked for this frame is destroyed once read.
		Mesh mesh = new Mesh();
		skin.BakeMesh(mesh);
		Vector3 vec = mesh.vertices[index];
		Destroy(mesh);
		transform.position = transform.parent.parent.TransformPoint(vec);
	}
}
