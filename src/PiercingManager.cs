/*
 * Places up to sixteen piercing anchors on a skinned face each frame and sets which mesh and
 * colour each shows. Each child of this object is an anchor whose order matches PiercingPozition,
 * and arrIndexVertex maps that order to a vertex of the baked mesh. SetModel and SetColor act on
 * the slot in currentPosit and write to girlData.listPiercingItem, so callers set currentPosit
 * first.
 */
using UnityEngine;

public class PiercingManager : MonoBehaviour {

	public enum PiercingPozition
	{
		Obrva_Levo1,
		Obrva_Levo2,
		Obrva_Desno1,
		Obrva_Desno2,
		Usta_IznadLevo,
		Usta_IznadDesno,
		Usta_IspodLevo1,
		Usta_IspodLevo2,
		Usta_IspodDesno1,
		Usta_IspodDesno2,
		Usta_IspodSredina ,
		Nos_Levo,
		Nos_Desno,
		Nos_Sredina ,
		Nos_GoreLevo,
		Nos_GoreDesno ,

	}
	
	private int[] arrIndexVertex;
	public int testIndex = 16;
	
	public Transform[] arrPircingObjects;
	private SkinnedMeshRenderer skin;
	private Transform holderModel;
	private PiercingItem piercingItem;
    public CopyComandHolder copyCommandHolder;
	private Mesh baked;
    public PiercingPozition currentPosit;
    

    void Awake()
	{
		skin = transform.parent.GetComponent<SkinnedMeshRenderer>();
		
		// Entry i is the vertex for child i, so there must be no more children than entries.
		arrIndexVertex = new int[16];
		
		arrIndexVertex[0] = 15; // Obrva_Levo1
		arrIndexVertex[1] = 12; // Obrva_Levo2
		arrIndexVertex[2] = 58; // Obrva_Desno1
		arrIndexVertex[3] = 56; // Obrva_Desno2
		arrIndexVertex[4] = 3;
		arrIndexVertex[5] = 46; // Usta_IznadDesno
		arrIndexVertex[6] = 4; // Usta_IspodLevo1
		arrIndexVertex[7] = 8; //  Usta_IspodLevo2
		arrIndexVertex[8] = 49; // Usta_IspodDesno1
		arrIndexVertex[9] = 53; // Usta_IspodDesno2
		arrIndexVertex[10] = 35; // Usta_IspodSredina
		arrIndexVertex[11] = 41; // Nos_Levo
		arrIndexVertex[12] = 72; // Nos_Desno
		arrIndexVertex[13] = 28; // Nos_Sredina
		arrIndexVertex[14] = 24; // Nos_GoreLevo
		arrIndexVertex[15] = 69; // Nos_GoreDesno
		
		
		arrPircingObjects = new Transform[transform.childCount];
		
		for (int i = 0; i < transform.childCount; i++) {
			Transform tempObject = transform.GetChild(i).transform;
			arrPircingObjects[i] = tempObject;
			// Every anchor starts hidden until SetModel assigns a mesh.
			tempObject.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
		}
		holderModel = transform.parent.Find ("Piercings");
		piercingItem = new PiercingItem ();
		baked = new Mesh ();
	}
	
	void LateUpdate()
	{
		// Baked once per frame into one reused Mesh after animation, so the anchors follow the
		// deformed face.
		skin.BakeMesh(baked);
		
		for (int i = 0; i < arrPircingObjects.Length; i++) {
			
			Transform tempObject = arrPircingObjects[i];
			Vector3 vec = baked.vertices[arrIndexVertex[i]];
			tempObject.position = transform.parent.TransformPoint(vec);
			// Each anchor faces along its vertex tangent; the first anchors also pass their
			// position to the matching copy button.
			tempObject.forward = baked.tangents [arrIndexVertex [i]];

            if (i< copyCommandHolder.arrCopyDugme.Length)
            {
                CopyDugme copyDugme = copyCommandHolder.arrCopyDugme[i];                
                copyDugme.endPosition = tempObject.position;                
            }
		}
	}

	public void SetModel(PiercingItem item)
	{
        piercingItem.SetItemNoColor(item);
        Aplikacija.girlGlobal.girlData.listPiercingItem[(int)currentPosit].SetItemNoColor(item);
        Transform tempPoint = arrPircingObjects[(int)currentPosit];
		// meshName "null" hides the slot; any other name except "mesh" is looked up under the
		// Piercings sibling, and its mesh and materials are copied onto the anchor before the
		// stored colour is reapplied.
		if (piercingItem.meshName == "null") {
			
			tempPoint.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
			
		}else if (piercingItem != null && piercingItem.meshName != "mesh") {			

			Mesh mesh = holderModel.Find(piercingItem.meshName).GetComponent<MeshFilter>().mesh;
			MeshRenderer meshRenderer = holderModel.Find(piercingItem.meshName).GetComponent<MeshRenderer>();
			tempPoint.GetChild(0).GetComponent<MeshFilter>().mesh = mesh;
			tempPoint.GetChild(0).GetComponent<MeshRenderer>().materials = meshRenderer.materials;
			tempPoint.GetChild(0).GetComponent<MeshRenderer>().enabled = true;

            SetColor(Aplikacija.girlGlobal.girlData.listPiercingItem[(int)currentPosit].colorPiercing);

        }else
        {
            Debug.LogError("Devlin: piercingItem null");
        }
    }
	
	public void SetColor(ColorID color)
	{
        Aplikacija.girlGlobal.girlData.listPiercingItem[(int)currentPosit].colorPiercing = color;
        Transform tempPoint = arrPircingObjects[(int)currentPosit];
        if (color != null)
        {
            // Items flagged isSecond_RGB take the colour on material slot 1, others on slot 0.
            if (Aplikacija.girlGlobal.girlData.listPiercingItem[(int)currentPosit].isSecond_RGB)
            {
                tempPoint.GetChild(0).GetComponent<MeshRenderer>().materials[1].SetColor("_Color", color.color);
            }
            else
            {
                tempPoint.GetChild(0).GetComponent<MeshRenderer>().materials[0].SetColor("_Color", color.color);
            }
        }		
	}
    
    public void SetListPiercing(GirlData gData)
    {
        // Walks every slot, using currentPosit as the cursor for SetModel and SetColor; it is left
        // on the last slot.
        for (int i = 0; i < gData.listPiercingItem.Length; i++)
        {
            PiercingItem item = gData.listPiercingItem[i];
            currentPosit = (PiercingPozition)i ;
            SetModel(item);            
            SetColor(item.colorPiercing);
        }
    }
    

}
