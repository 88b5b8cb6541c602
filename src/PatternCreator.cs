/*
 * Builds the face base texture with a tinted pattern tile painted onto it on the left side, the
 * mirrored right side or both, and hands the result to faceShader. The pattern sheet holds tiles
 * four across; the current girl data picks the tile offset, the size (full sheet or the half-scale
 * copy made in Start) and the colour. Setters update Aplikacija.girlGlobal.girlData first and then
 * reblend from a fresh copy of the face type's base texture.
 */
using UnityEngine;

public class PatternCreator : MonoBehaviour {
	
	private Vector2 [] vecPattrenPosition;
	public enum PatternPosition
	{
		Levo,
		Desno,
		Obostrano
	}
	public Texture2D texBase;
	public Texture2D texPattern;
	public FaceShader faceShader;
	private Color currentColor = Color.red;
	public bool isParameterChanged = false;
	
	/// <summary>
	/// Only testTexY gets the initializer; testX, testY and testTexX start at 0.
	/// </summary>
	public int testX, testY, testTexX, testTexY = 1;
	public PatternPosition currentPosition;
    public Texture2D texPatternHalf;

	void Start () {
		// Pattern origin in base-texture pixels, indexed by paternItem.size: entry 0 for the
		// half-scale tile, entry 1 for the full one.
		vecPattrenPosition = new Vector2[2];
		vecPattrenPosition[0] = new Vector2(330, 380);
		vecPattrenPosition[1] = new Vector2(290, 360);
		
		SetBaseTex ();

        texPatternHalf = new Texture2D(texPattern.width, texPattern.height);
        texPatternHalf.SetPixels32(texPattern.GetPixels32());
        TextureScale.Bilinear(texPatternHalf, texPattern.width / 2, texPattern.height / 2);
    }
	
	void Update () {
			// Set from the inspector to move the size-1 origin to (testX, testY) and reblend.
			if (isParameterChanged) {
				isParameterChanged = false;
				vecPattrenPosition[1] = new Vector2(testX, testY);
				SetBaseTex();
			}
	}

    public void SetCurrenPatternPosition(int curPos)
    {
        currentPosition = (PatternPosition)curPos;
        Aplikacija.girlGlobal.girlData.paternItem.position = curPos;
        SetPaternItem(Aplikacija.girlGlobal.girlData.paternItem);
    }

    public void SetPaternItem(PaternItem item)
    {
        Aplikacija.girlGlobal.girlData.paternItem.SetItemNoColor(item);
        texBase = GlobalVariables.GetTexture2D(Aplikacija.girlGlobal.girlData.faceType);
		Texture2D tempTex = BlendPattern(currentPosition, item.texOffsetX, item.texOffsetY);
		faceShader.SetBaseTexture(tempTex);
    }

    public void SetPaternItemLoad(PaternItem item)
    {
        // The position is applied first so that the blend for item uses the loaded side.
        SetCurrenPatternPosition(item.position);
        SetPaternItem(item);
    }

    /// <summary>
    /// Stores the colour only; SetPaternColorOnFace also reblends.
    /// </summary>
    public void SetPaternColor(ColorID color)
    {
        Aplikacija.girlGlobal.girlData.paternItem.colorPatern = color;
        currentColor = color.color;
    }

    public void SetPaternColorOnFace(ColorID color)
    {
        SetPaternColor(color);        
		Texture2D tempTex = BlendPattern(currentPosition, Aplikacija.girlGlobal.girlData.paternItem.texOffsetX, Aplikacija.girlGlobal.girlData.paternItem.texOffsetY);
		faceShader.SetBaseTexture(tempTex);

	}

    private void SetBaseTex()
    {
        texBase = GlobalVariables.GetTexture2D(Aplikacija.girlGlobal.girlData.faceType);
        Texture2D tempTex = BlendPattern(currentPosition, testTexX, testTexY);
        faceShader.SetBaseTexture(tempTex);
    }
	
	private Texture2D newBlend;
	/// <summary>
	/// Each call destroys the texture returned by the previous call, so an earlier result must not
	/// be kept. When materialTextura is the string "null", the unmodified copy of texBase is
	/// returned.
	/// </summary>
	public Texture2D BlendPattern (PatternPosition posMode, int paternX, int paternY)
	{
		
		DestroyImmediate (newBlend);
		newBlend = Instantiate (texBase);
        if (Aplikacija.girlGlobal.girlData.paternItem.materialTextura == "null")
        {
            return newBlend;
        }

        Color32[] arrBase = texBase.GetPixels32();
				
        Color32[] arrPattern;
        int count = 0;
        if (Aplikacija.girlGlobal.girlData.paternItem.size == 0)
        {
            arrPattern = texPatternHalf.GetPixels32();
            // count is one tile's width, a quarter of the sheet width.
            count = texPatternHalf.width / 4;
        }        
        else
        {
            arrPattern = texPattern.GetPixels32();
            count = texPattern.width / 4;
        }

		Vector2 posPattern  = getPatternPosition(posMode);
		
		// Tile pixels use a row stride of count*4, the sheet width. With a 256-wide sheet count is
		// 64, so tile (paternX 1, paternY 2) at row 0, col 0 reads pixel (2*64+0)*256 + 64 =
		// 32832. An index outside either array is caught below, which logs row and column and
		// skips that pixel.
		for (int pasternRow = 0; pasternRow < count; pasternRow++) {
			for (int pasternCol = 0; pasternCol < count; pasternCol++) {
                try
                {
                    //OFFSET za odredjeni uzorak, svi su u jednom (On mora biti *4 jer imamo 4 uzorka po sirini)
                    int paternTransform = (paternY * count + pasternRow) * count * 4 + paternX * count + pasternCol;
                    //Pocetak teksture
                    int texTransform = ((int)posPattern.y + pasternRow) * newBlend.width + (int)posPattern.x + pasternCol;

                    Color32 colorPattern = arrPattern[paternTransform];
                    Color32 colorBase = arrBase[texTransform];
                    // Tints the pattern by multiplying each channel by currentColor (0 to 1);
                    // alpha is kept.
                    colorPattern = new Color32((byte)(colorPattern.r * currentColor.r), (byte)(colorPattern.g * currentColor.g), (byte)(colorPattern.b * currentColor.b), (colorPattern.a));

                    float totalAlpha = 0;
                    // RGB becomes an alpha-weighted average and base alpha is kept. Base r 200 and
                    // pattern r 100, both alpha 255, give (200*255+100*255)/510 = 150; a pattern
                    // alpha of 0 leaves the base colour.
                    if (colorBase.a > 0 || colorPattern.a > 0)
                    {
                        totalAlpha = colorBase.a + colorPattern.a;

                        colorBase.r = (byte)((colorBase.r * colorBase.a + colorPattern.r * colorPattern.a) / totalAlpha);
                        colorBase.g = (byte)((colorBase.g * colorBase.a + colorPattern.g * colorPattern.a) / totalAlpha);
                        colorBase.b = (byte)((colorBase.b * colorBase.a + colorPattern.b * colorPattern.a) / totalAlpha);
                    }
                    else {
                        totalAlpha = 0;
                    }

                    // The side comes from currentPosition, not posMode; Desno writes to x mirrored
                    // as width minus x, and Obostrano writes both.
                    if (currentPosition == PatternPosition.Levo)
                    {
                        arrBase[texTransform] = colorBase;
                    }
                    else if (currentPosition == PatternPosition.Desno)
                    {
                        int texTransformMirror = ((int)posPattern.y + pasternRow) * newBlend.width + (newBlend.width - ((int)posPattern.x + pasternCol));
                        arrBase[texTransformMirror] = colorBase;
                    }
                    else
                    {
                        int texTransformMirror = ((int)posPattern.y + pasternRow) * newBlend.width + (newBlend.width - ((int)posPattern.x + pasternCol));
                        arrBase[texTransformMirror] = colorBase;
                        arrBase[texTransform] = colorBase;
                    }
                }catch{
					Debug.LogError ("(i, j) : (" + pasternRow + ", " + pasternCol + ")");
				}
			}
		}
		
		newBlend.SetPixels32(arrBase);
		newBlend.Apply(false, false);

		return newBlend;
	}
	
	private Vector2 getPatternPosition(PatternPosition posMode){

        // posMode is not used; size must be 0 or 1 to index the two origins.
        return vecPattrenPosition[Aplikacija.girlGlobal.girlData.paternItem.size];
		
	}

	private void HelpErrorFunction(){
		if (texBase == null)
			Debug.LogError ("Nije povezana referenca na MainTex");
		if (texPattern == null)
			Debug.LogError ("Nije povezana referenca na PatternTex");
		if (faceShader == null)
			Debug.LogError ("Nije povezana referenca na DataFace");
	}
}
