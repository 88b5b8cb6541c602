/*
 * Paints a colour texture and a matching mask texture where the mouse ray hits a mesh, working
 * each frame in LateUpdate while GlobalVariables.currentMode is Usta, Senka, Obrazi or Liner and
 * the GUI is enabled. Pixels are edited in the cached arrays arrayFarbe and
 * arrayFarbeMaskaSljokice. UcitajFarbu fills these arrays from the live textures, and they are
 * written back with SetPixels32 and Apply after each stamp. PronadjiTackuSudara turns the screen
 * point into a texel, NamestiListuTacakaZaFarbanje spaces stamps along the drag, and
 * NamestiListuBojaZaTexturu blends in the brush that UcitajCetkicu builds, either from a falloff
 * curve or from a texture. isRed picks one of two texture sets taken from faceShader, and each
 * finished stroke adds a copy to a bounded undo list. Further methods stamp a pattern, or mirror
 * and clear fixed rectangles of a dim-wide texture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Farbanje : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance; when true, each written paint and mask texel is also copied to the
    /// texel mirrored across the texture's vertical centre line.
    /// </summary>
    public static bool isMirror = false;
    public Camera kamera;
    /// <summary>
    /// Set once a stamp lands during the current press; the button release turns it into one
    /// PushToUndo call, so a stroke that painted nothing leaves the undo list unchanged.
    /// </summary>
    private bool isDrawSomething = false;
    private bool isRemoveSomething = false;
    /// <summary>
    /// Texel (0,0) of the blank copy, read at the end of Start; ClearDesign writes it into both the
    /// paint and the mask arrays.
    /// </summary>
    private Color32 colorClear;

    /// <summary>
    /// The texture currently painted, reassigned to an entry of listTexture by SetTextureForEdit
    /// and ResetTexture. teksturaFarbeClear is copied from it in Start before any painting and
    /// serves as the blank state.
    /// </summary>
    public Texture2D teksturaFarbe;
    public Texture2D teksturaFarbeClear;

    public Texture2D teksturaFarbeMaskaSljokice;
    public Texture2D teksturaFarbeClearMaskaSljokice;
    /// <summary>
    /// Index 0 holds the red set and index 1 the green set, as filled by LoadTextureFromHead;
    /// listTextureMaskaSljokice keeps the matching masks at the same indices.
    /// </summary>
    public List<Texture2D> listTexture;
    public List<Texture2D> listTextureMaskaSljokice;

    /// <summary>
    /// Width and height of the paint texture, set by UcitajFarbu; texel (x, y) sits at index x + y
    /// * width in arrayFarbe.
    /// </summary>
    private Point dimenzijeFarbe;
    private int indexPiksela;

    public Texture2D teksturaCetkice;
    /// <summary>
    /// Brush width and height. The half sizes are the reach from the centre texel in each
    /// direction, and the cetMax fields are those reaches clipped per stamp so the brush square
    /// does not run past the texture edge.
    /// </summary>
    private Point dimenzijeCetkice;
    private int poluvisinaCetkice;
    private int polusirinaCetkice;
    private int cetMaxDole;
    private int cetMaxGore;
    private int cetMaxLevo;
    private int cetMaxDesno;
    /// <summary>
    /// Index of the brush's centre texel in arrayCetkice; brush texel (dx, dy) is read at
    /// cetIndexCentra + dy * width + dx.
    /// </summary>
    private int cetIndexCentra;

    public bool sprejCetkica = false;

    public bool parametarskaCetkica = false;
    /// <summary>
    /// Set by the brush setters; LateUpdate rebuilds the brush once and clears the flag, so several
    /// setter calls in one frame cost one rebuild.
    /// </summary>
    public bool promenjeniParametri = false;
    public byte intenzitetAlfe;
    /// <summary>
    /// Current half size of a generated brush, which the taper changes during a stroke;
    /// poludimenzijaMax is the full half size that the stroke grows back to.
    /// </summary>
    public int poludimenzija;
    private int poludimenzijaMax;

    /// <summary>
    /// Brush colour. Its alpha picks the blend: above 0 the stamp adds paint, and at 0 the stamp
    /// lowers or removes alpha.
    /// </summary>
    public Color32 bojaAlfe;
    private float stdDev;

    /// <summary>
    /// Both curves map the distance from the brush centre, divided by the half size, to an alpha
    /// factor; with the default keys, 0 at the centre gives 1 and 1 at the rim gives 0.
    /// </summary>
    public AnimationCurve fallofKriva = new AnimationCurve(new Keyframe(0, 1), new Keyframe(.5f, .8f), new Keyframe(1, 0));
    public AnimationCurve fallofKrivaSprej = new AnimationCurve(new Keyframe(0, 1), new Keyframe(.36f, .28f), new Keyframe(1, 0));

    private Color32[] arrayFarbeMaskaSljokice;
    private Color32[] arrayFarbe;
    private Color32[] arrayCetkice;
    private Color32 bojaFarbe;
    private Color32 bojaCetkice;
    private Color32 bojaNova;
    private int alfa1, alfa2;

    private RaycastHit pogodak;
    private Renderer rendererPogodak;
    private MeshCollider colliderPogodak;
    private Point texPozicija;
    /// <summary>
    /// Texel of the previous stamp in the stroke. (0, 0) marks no previous point, and
    /// NamestiListuTacakaZaFarbanje skips interpolation when either coordinate is 0.
    /// </summary>
    private Point texPozicijaOld = new Point(0, 0);
    private int brX;
    private int brY;
    private int brInd;

    private int recAlfa;
    /// <summary>
    /// Screen position last processed; lastDirection and lastDistance hold the last drag step so
    /// the release can extend the stroke along it.
    /// </summary>
    private Vector3 prethodnaPozicija = new Vector3(0, 0, 0);
    private Vector3 lastDirection = new Vector3(0, 0, 0);
    private float lastDistance = 0;
    private int countFrame = 0;
    public Renderer rendererTrenutnogNokta;
    /// <summary>
    /// Row and column of a 128-texel cell in the brush atlas, read only when isTackastaPecat is
    /// set.
    /// </summary>
    public int stikerX;
    public int stikerY;
    public bool teksturaSaBojenjem = false;
    public bool isTackastaPecat = false;

    /// <summary>
    /// Parallel snapshot lists for paint and mask. Each entry is its own Texture2D, destroyed when
    /// dropped, and at most maxUndo entries are kept.
    /// </summary>
    public List<Texture2D> listUndo = new List<Texture2D>();
    public List<Texture2D> listUndoMaskaSljokice = new List<Texture2D>();
    private int maxUndo = 5;

    /// <summary>
    /// Static selector between the two texture sets; it also switches the UV and vertex-colour
    /// tests in PronadjiTackuSudara.
    /// </summary>
    public static bool isRed = true;
    public static bool isInFarbanjeMode = true;
    public GameObject maskaScroll;
    public FaceShader faceShader;

    /// <summary>
    /// suzenje cetke na pocetku i na kraju painta
    /// </summary>
    private int suzenjeNaKraju = 1;
    private int suzenjeNaPocetku = 1;
    /// <summary>
    /// delilac za nijansiranje teksture cetke
    /// </summary>
    public int scaleTex = 2;

    public string lakType = "glitter";
    /// <summary>
    /// Row width that SetPatern, CopyDesignSimetric and ClearDesign use to index the paint and mask
    /// arrays; they address the right texels only when the texture is dim wide.
    /// </summary>
    private int dim = 512;

    /// <summary>
    /// Counter that paces size changes of a generated brush; it is reset at each press.
    /// </summary>
    private int prored = 0;
    public GameObject toolDraw;
    public MenuManager menuManger;
    public Animator animatorDesk;

    void Awake()
    {
        // Caps the frame rate. LateUpdate reads the mouse once per frame, so this bounds how often
        // stamps are placed.
        Application.targetFrameRate = 60;
    }
    // Use this for initialization
    void Start()
    {
        // Order matters here. The blank copies are taken before SetNokatZaFrabanje, which reads
        // the arrays from teksturaFarbe and pushes the first undo snapshot. LoadTextureFromHead
        // then fills the texture sets without changing teksturaFarbe.
        listTexture = new List<Texture2D>();
        listTextureMaskaSljokice = new List<Texture2D>();
        teksturaFarbeClear = Instantiate(teksturaFarbe);
        teksturaFarbeClearMaskaSljokice = Instantiate(teksturaFarbeMaskaSljokice);
        poludimenzijaMax = poludimenzija;
        SetNokatZaFrabanje(0);
        LoadTextureFromHead();
        colorClear = teksturaFarbeClear.GetPixel(0, 0);
    }

    /// <summary>
    /// Fills both lists afresh from faceShader, red at index 0 and green at index 1; the painted
    /// texture and cached arrays stay as they are until SetTextureForEdit picks one.
    /// </summary>
    public void LoadTextureFromHead()
    {
        listTexture.Clear();
        listTextureMaskaSljokice.Clear();

        listTexture.Add(faceShader.GetRedTex());
        listTexture.Add(faceShader.GetGreenTex());

        listTextureMaskaSljokice.Add(faceShader.GetRedSljokiceTex());
        listTextureMaskaSljokice.Add(faceShader.GetGreenSljokiceTex());
    }

    public void ResetTexture()
    {
        // Copies the blank pixels into both sets. The loop ends with teksturaFarbe and its mask on
        // index 1, and the cached arrays and undo list are not refreshed here.
        for (int i = 0; i < 2; i++)
        {
            teksturaFarbe = listTexture[i];
            teksturaFarbe.SetPixels32(teksturaFarbeClear.GetPixels32());
            teksturaFarbe.Apply(false, false);

            teksturaFarbeMaskaSljokice = listTextureMaskaSljokice[i];
            teksturaFarbeMaskaSljokice.SetPixels32(teksturaFarbeClearMaskaSljokice.GetPixels32());
            teksturaFarbeMaskaSljokice.Apply(false, false);
        }
    }

    public void SetTextureForEdit()
    {
        // Kept so a switch to the other set can be told apart from a reload of the same set.
        Texture2D previous = teksturaFarbe;
        if (isRed)
        {
            teksturaFarbe = listTexture[0];
            teksturaFarbeMaskaSljokice = listTextureMaskaSljokice[0];
        }
        else
        {
            teksturaFarbe = listTexture[1];
            teksturaFarbeMaskaSljokice = listTextureMaskaSljokice[1];
        }
        // The undo history belongs to the set being painted, so another set starts it over;
        // SetNokatZaFrabanje reloads the cached arrays as well.
        if (teksturaFarbe != previous)
        {
            SetNokatZaFrabanje(0);
            return;
        }
        // Same set: only the arrays are reread from the texture, so the undo history survives.
        arrayFarbe = null;
        arrayFarbeMaskaSljokice = null;
        UcitajFarbu();
    }

    /// <summary>
    /// Rereads the arrays, rebuilds the brush and destroys every undo texture, then pushes a
    /// snapshot of the current state. The undo list therefore always starts with one base entry,
    /// which UndoAction never removes.
    /// </summary>
    public void SetNokatZaFrabanje(int index)
    {
        arrayFarbe = null;
        arrayFarbeMaskaSljokice = null;
        UcitajFarbu();
        UcitajCetkicu();
        isRemoveSomething = false;
        for (int i = 0; i < listUndo.Count; i++)
        {
            Destroy(listUndo[i]);
        }
        listUndo.Clear();
        for (int i = 0; i < listUndoMaskaSljokice.Count; i++)
        {
            Destroy(listUndoMaskaSljokice[i]);
        }
        listUndoMaskaSljokice.Clear();
        PushToUndo();
    }

    public void CopyDizajn(int from, int to)
    {
        // Both indices must fall inside listTexture; otherwise nothing happens.
        if (from < listTexture.Count && from >= 0 && to < listTexture.Count && to >= 0)
        {
            // The target slot gets a new texture object. teksturaFarbe is not reassigned, so if it
            // held the replaced texture it keeps the old object.
            listTexture[to] = Instantiate(listTexture[from]);
            listTextureMaskaSljokice[to] = Instantiate(listTextureMaskaSljokice[from]);
        }
    }

    /// <summary>
    /// Restores both textures from the blank copies, first creating an RGB24 texture if one is
    /// null. It then resets the undo list to a single entry, as SetNokatZaFrabanje does.
    /// </summary>
    public void Clear()
    {
        arrayFarbe = teksturaFarbeClear.GetPixels32();
        if (teksturaFarbe == null)
        {
            teksturaFarbe = new Texture2D(teksturaFarbeClear.width, teksturaFarbeClear.height, TextureFormat.RGB24, false);
        }
        teksturaFarbe.SetPixels32(arrayFarbe);
        teksturaFarbe.Apply(false, false);

        arrayFarbeMaskaSljokice = teksturaFarbeClearMaskaSljokice.GetPixels32();
        if (teksturaFarbeMaskaSljokice == null)
        {
            teksturaFarbeMaskaSljokice = new Texture2D(teksturaFarbeClearMaskaSljokice.width, teksturaFarbeClearMaskaSljokice.height, TextureFormat.RGB24, false);
        }
        teksturaFarbeMaskaSljokice.SetPixels32(arrayFarbeMaskaSljokice);
        teksturaFarbeMaskaSljokice.Apply(false, false);
        isRemoveSomething = false;
        for (int i = 0; i < listUndo.Count; i++)
        {
            Destroy(listUndo[i]);
        }
        listUndo.Clear();
        for (int i = 0; i < listUndoMaskaSljokice.Count; i++)
        {
            Destroy(listUndoMaskaSljokice[i]);
        }
        listUndoMaskaSljokice.Clear();
        PushToUndo();
    }

    /// <summary>
    /// Drops the newest copy and puts the one before it back; the first copy always stays.
    /// </summary>
    public void UndoAction()
    {
        if (listUndo.Count < 2)
        {
            return;
        }
        // Example: with snapshots A, B, C, the newest one C is destroyed and B is copied into the
        // live textures and arrays, so the next stroke starts from B.
        Destroy(listUndo[listUndo.Count - 1]);
        listUndo.RemoveAt(listUndo.Count - 1);
        Destroy(listUndoMaskaSljokice[listUndoMaskaSljokice.Count - 1]);
        listUndoMaskaSljokice.RemoveAt(listUndoMaskaSljokice.Count - 1);

        arrayFarbe = listUndo[listUndo.Count - 1].GetPixels32();
        teksturaFarbe.SetPixels32(arrayFarbe);
        teksturaFarbe.Apply(false, false);
        arrayFarbeMaskaSljokice = listUndoMaskaSljokice[listUndoMaskaSljokice.Count - 1].GetPixels32();
        teksturaFarbeMaskaSljokice.SetPixels32(arrayFarbeMaskaSljokice);
        teksturaFarbeMaskaSljokice.Apply(false, false);
    }

    /// <summary>
    /// Keeps copies of the paint and mask textures, at most maxUndo, destroying the oldest.
    /// </summary>
    private void PushToUndo()
    {
        // Instantiate makes a full copy of the live texture, so the snapshot must follow the
        // stroke's SetPixels32 and Apply. Example: the sixth push briefly holds six entries, then
        // the oldest pair is destroyed, leaving five.
        listUndo.Add(Instantiate(teksturaFarbe));
        listUndoMaskaSljokice.Add(Instantiate(teksturaFarbeMaskaSljokice));
        if (listUndo.Count > maxUndo)
        {
            Destroy(listUndo[0]);
            listUndo.RemoveAt(0);
            Destroy(listUndoMaskaSljokice[0]);
            listUndoMaskaSljokice.RemoveAt(0);
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // The brush setters only raise the flag; rebuilding here happens before any stamp in this
        // frame.
        if (promenjeniParametri)
        {
            UcitajCetkicu();
            promenjeniParametri = false;
        }

        // Returns unless the mode is one of the four painting modes and the GUI is enabled.
        if (((GlobalVariables.currentMode == GlobalVariables.Mode.Usta ||
            GlobalVariables.currentMode == GlobalVariables.Mode.Senka ||
            GlobalVariables.currentMode == GlobalVariables.Mode.Obrazi ||
            GlobalVariables.currentMode == GlobalVariables.Mode.Liner)
            && !GlobalVariables.disableGUI)
            == false)
        {
           return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            prored = 0;
            if (parametarskaCetkica)
            {
                // The generated brush is rebuilt at half size 4 here, then regrown to
                // poludimenzijaMax below once the press hits the mesh.
                poludimenzija = 4;
                UcitajCetkicu(); //ovo je da se poslednji brush ne ucitava
            }

            isDrawSomething = false;
            prethodnaPozicija = Input.mousePosition;
            if (PronadjiTackuSudara(Input.mousePosition))
            {
                texPozicijaOld = texPozicija;
            }

            // prethodnaPozicija was just set to the mouse position, so the distance is 0. The test
            // passes when Screen.width / 200, an integer division, is above 0, that is on screens
            // at least 200 pixels wide.
            if (Vector2.Distance(prethodnaPozicija, Input.mousePosition) < Screen.width / 200)
            {
                if (PronadjiTackuSudara(Input.mousePosition) && !isDrawSomething)
                {
                    if (parametarskaCetkica)
                    {
                        poludimenzija = poludimenzijaMax;
                        UcitajCetkicu();
                    }
                    // Five stamps at the same texel pile up alpha. Example: a brush texel of alpha
                    // 60 on blank paint gives 60, 120, 180 and 240, then 300 clamped to 255.
                    int brPonavljanjaBojenja = 5;
                    Point[] arrayOfTackeZaFarbanje = new Point[brPonavljanjaBojenja];
                    for (int i = 0; i < brPonavljanjaBojenja; i++)
                    {
                        arrayOfTackeZaFarbanje[i] = texPozicija;
                    }

                    NamestiListuBojaZaTexturu(arrayOfTackeZaFarbanje, brPonavljanjaBojenja, false);

                    teksturaFarbe.SetPixels32(arrayFarbe);
                    teksturaFarbe.Apply(false, false);
                    teksturaFarbeMaskaSljokice.SetPixels32(arrayFarbeMaskaSljokice);
                    teksturaFarbeMaskaSljokice.Apply(false, false);
                    isDrawSomething = true;
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // On release, a generated brush carries the stroke on along the last drag direction to
            // taper it. Ray2D normalises the direction, so GetPoint(d) lies d screen pixels past
            // the last processed position.
            if (parametarskaCetkica)
            {
                Ray2D ray1 = new Ray2D(new Vector2(prethodnaPozicija.x, prethodnaPozicija.y), new Vector2(lastDirection.x, lastDirection.y));
                // At most 16 pixels are tried, walking back one pixel at a time until a point hits
                // the mesh. The first hit is painted with isEndOfLine set, which shrinks the
                // brush, and that hit ends the loop.
                lastDistance = Mathf.Clamp(lastDistance, 0, 16);
                suzenjeNaKraju = 4 - (int)lastDistance / 8;
                // suzenjeNaKraju ends as 1, so each shrink step lowers the half size by one.
                suzenjeNaKraju = 1;
                while (lastDistance > 0)
                {
                    prethodnaPozicija = ray1.GetPoint(lastDistance);
                    if (PronadjiTackuSudara(prethodnaPozicija))
                    {
                        if (texPozicijaOld.x != texPozicija.x || texPozicijaOld.y != texPozicija.y)
                        {
                            Point[] arrayTacakaZaFarbanje = NamestiListuTacakaZaFarbanje();
                            int brPonavljanjaBojenja = arrayTacakaZaFarbanje.Length;
                            NamestiListuBojaZaTexturu(arrayTacakaZaFarbanje, brPonavljanjaBojenja, true);
                            teksturaFarbe.SetPixels32(arrayFarbe);
                            teksturaFarbe.Apply(false, false);
                            teksturaFarbeMaskaSljokice.SetPixels32(arrayFarbeMaskaSljokice);
                            teksturaFarbeMaskaSljokice.Apply(false, false);
                        }
                        lastDistance = 0;
                    }
                    else
                    {
                        lastDistance -= 1;
                    }
                }
            }
            // Reset so the next stroke's first drag does not interpolate from where this stroke
            // ended.
            texPozicijaOld = new Point(0, 0);

            // One snapshot per stroke, and only if something was stamped.
            if (isDrawSomething)
            {
                PushToUndo();
                isDrawSomething = false;
            }
        }
        else if (Input.GetMouseButton(0) && (Vector2.Distance(prethodnaPozicija, Input.mousePosition) > Screen.width / 200))
        {
            lastDirection = Input.mousePosition - prethodnaPozicija;
            float distanceToCheck = Vector2.Distance(prethodnaPozicija, Input.mousePosition);
            prethodnaPozicija = Input.mousePosition;
            if (PronadjiTackuSudara(Input.mousePosition))
            {
                // Nothing is painted while the hit stays on the same texel.
                if (texPozicijaOld.x != texPozicija.x || texPozicijaOld.y != texPozicija.y)
                {
                    // Generated and spray brushes fill the gap from the previous stamp with evenly
                    // spaced stamps.
                    if (parametarskaCetkica || sprejCetkica)
                    {
                        Point[] arrayTacakaZaFarbanje = NamestiListuTacakaZaFarbanje();
                        int brPonavljanjaBojenja = arrayTacakaZaFarbanje.Length;
                        NamestiListuBojaZaTexturu(arrayTacakaZaFarbanje, brPonavljanjaBojenja, false);
                        teksturaFarbe.SetPixels32(arrayFarbe);
                        teksturaFarbe.Apply(false, false);
                        isDrawSomething = true;
                        teksturaFarbeMaskaSljokice.SetPixels32(arrayFarbeMaskaSljokice);
                        teksturaFarbeMaskaSljokice.Apply(false, false);
                        texPozicijaOld = texPozicija;
                        lastDistance = distanceToCheck;
                    }
                    else if (Vector2.Distance(new Vector2(texPozicijaOld.x, texPozicijaOld.y), new Vector2(texPozicija.x, texPozicija.y)) > dimenzijeCetkice.x * 1.15f)
                    {
                        int brPonavljanjaBojenja = 5;
                        Point[] arrayOfTackeZaFarbanje = new Point[brPonavljanjaBojenja];
                        for (int i = 0; i < brPonavljanjaBojenja; i++)
                        {
                            arrayOfTackeZaFarbanje[i] = texPozicija;
                        }
                        NamestiListuBojaZaTexturu(arrayOfTackeZaFarbanje, brPonavljanjaBojenja, false);
                        teksturaFarbe.SetPixels32(arrayFarbe);
                        teksturaFarbe.Apply(false, false);
                        isDrawSomething = true;
                        teksturaFarbeMaskaSljokice.SetPixels32(arrayFarbeMaskaSljokice);
                        teksturaFarbeMaskaSljokice.Apply(false, false);
                        texPozicijaOld = texPozicija;
                        lastDistance = distanceToCheck;
                    }
                }
            }
            else
            {
                // A miss forgets the previous texel, so coming back onto the mesh starts a new
                // line instead of joining across the gap.
                texPozicijaOld = new Point(0, 0);
            }
        }
        else if (Input.GetMouseButton(0) && sprejCetkica)
        {
            if (PronadjiTackuSudara(Input.mousePosition))
            {
                countFrame++;
                if (countFrame == 2)
                {
                    countFrame = 0;
                    int brPonavljanjaBojenja = 1;
                    Point[] arrayOfTackeZaFarbanje = new Point[brPonavljanjaBojenja];
                    for (int i = 0; i < brPonavljanjaBojenja; i++)
                    {
                        arrayOfTackeZaFarbanje[i] = texPozicija;
                    }

                    NamestiListuBojaZaTexturu(arrayOfTackeZaFarbanje, brPonavljanjaBojenja, false);
                    teksturaFarbe.SetPixels32(arrayFarbe);
                    teksturaFarbe.Apply(false, false);
                    isDrawSomething = true;
                    teksturaFarbeMaskaSljokice.SetPixels32(arrayFarbeMaskaSljokice);
                    teksturaFarbeMaskaSljokice.Apply(false, false);
                }
            }
        }
    }

    /// <summary>
    /// Stamp spacing is poludimenzija / param texels, where param is 8, or 3 for spray, or 5 at
    /// half size 40. The count is the texel distance divided by that spacing, rounded down.
    /// Example: half size 16 gives spacing 2, so a distance of 9 gives 4 points: at 2, 4 and 6
    /// texels along the line from texPozicijaOld, then texPozicija itself.
    /// </summary>
    private Point[] NamestiListuTacakaZaFarbanje()
    {
        float brPiksPrelaza = Vector2.Distance(new Vector2(texPozicijaOld.x, texPozicijaOld.y), new Vector2(texPozicija.x, texPozicija.y));

        //da bi boja pokrivala razmak izmedju poziva ove funkcije (Update()), optimalno je da se ovde dupli ili triput ponovi
        //renderovanje iste boje. Pri tom putu boja mora da se posalje odmah u teksturu.
        //Koliko puta zavisi od velicine cetke, i brzine
        //npr stampanje cetkom od 50px u frejmu sa brzinom miša 100px preko 3x daje poklapanje, 4x je odlicno poklapanje
        float param = 8;
        if (sprejCetkica)//sprej cetkica
            param = 3;
        else
        {
            //namestanje parametra, da se smanji usporenje iscrtavanja
            if (poludimenzija == 40)
            {
                param = 5;
            }
        }
        int brPonavljanjaBojenja = (int)Mathf.Floor(brPiksPrelaza / (poludimenzija / param));
        Point[] arrayOfTackeZaFarbanje = null;
        // A move that is too short, or no previous texel (a 0 coordinate), gives a single point at
        // the current texel.
        if (brPonavljanjaBojenja > 0 && texPozicijaOld.x != 0 && texPozicijaOld.y != 0)
        {
            arrayOfTackeZaFarbanje = new Point[brPonavljanjaBojenja];

            for (int i = 1; i < brPonavljanjaBojenja; i++)
            {
                Vector2 resP = Vector2.Lerp(new Vector2(texPozicijaOld.x, texPozicijaOld.y), new Vector2(texPozicija.x, texPozicija.y), (i * (poludimenzija / param)) / brPiksPrelaza);
                arrayOfTackeZaFarbanje[i - 1] = new Point((int)Mathf.Floor(resP.x), (int)Mathf.Floor(resP.y));
            }
            arrayOfTackeZaFarbanje[brPonavljanjaBojenja - 1] = texPozicija;
        }
        else
        {
            brPonavljanjaBojenja = 1;
            arrayOfTackeZaFarbanje = new Point[brPonavljanjaBojenja];
            arrayOfTackeZaFarbanje[0] = texPozicija;
        }
        return arrayOfTackeZaFarbanje;
    }

    /// <summary>
    /// For each point, a generated brush may first change size; then the brush square around the
    /// point is blended into arrayFarbe and the mask is updated. Only the arrays change, and
    /// callers write them to the textures.
    /// </summary>
    private void NamestiListuBojaZaTexturu(Point[] arrayOfPozicije, int n, bool isEndOfLine)
    {
        for (int i = 0; i < n; i++)
        {
            if (parametarskaCetkica)
            {
                // At the stroke end, prored cycles through 1, 2, 0. The half size drops by
                // suzenjeNaKraju on every third point, never below 5, and the brush is rebuilt
                // each time.
                if (isEndOfLine)
                {
                    int proreduj = 1;
                    if (prored > proreduj)
                        prored = 0;
                    else
                        prored++;

                    if (poludimenzija != 5 && prored == proreduj)
                    {

                        poludimenzija -= suzenjeNaKraju;
                        if (poludimenzija < 5)
                            poludimenzija = 5;
                        UcitajCetkicu();
                    }
                }
                else
                {
                    // At the stroke start, proreduj is 50 / poludimenzija in integers, for example
                    // 5 for half size 10. prored then cycles through 0 to 6, and the brush grows
                    // by suzenjeNaPocetku on every seventh point, capped at poludimenzijaMax.
                    int proreduj = 50 / poludimenzija;

                    if (prored > proreduj)
                        prored = 0;
                    else
                        prored++;
                    if (poludimenzija != poludimenzijaMax && prored == proreduj)
                    {
                        poludimenzija += suzenjeNaPocetku;
                        if (poludimenzija > poludimenzijaMax)
                            poludimenzija = poludimenzijaMax;
                        UcitajCetkicu();
                    }
                }
            }
            texPozicija = arrayOfPozicije[i];
            indexPiksela = texPozicija.x + (texPozicija.y * dimenzijeFarbe.x);

            // The mirror column is width - x; for example, x = 100 on a 512-wide texture gives
            // 412.
            int indexPikselaMirror = (dimenzijeFarbe.x - texPozicija.x) + (texPozicija.y * dimenzijeFarbe.x);
            int indexPikselaMaskeScroll = (texPozicija.x/2) + (texPozicija.y/2 *dimenzijeFarbe.x/2);
            //# Obradjuje ivice   
            cetMaxLevo = texPozicija.x < polusirinaCetkice ? texPozicija.x : polusirinaCetkice;
            cetMaxDole = texPozicija.y < poluvisinaCetkice ? texPozicija.y : poluvisinaCetkice;
            int maxWidtMinusTexPozX = (dimenzijeFarbe.x - 1) - texPozicija.x;
            cetMaxDesno = maxWidtMinusTexPozX < polusirinaCetkice ? maxWidtMinusTexPozX : polusirinaCetkice;
            maxWidtMinusTexPozX = (dimenzijeFarbe.y - 1) - texPozicija.y;
            cetMaxGore = maxWidtMinusTexPozX < poluvisinaCetkice ? maxWidtMinusTexPozX : poluvisinaCetkice;

            for (brX = -cetMaxLevo; brX < cetMaxDesno + 1; brX++)
            {
                for (brY = -cetMaxDole; brY < cetMaxGore + 1; brY++)
                {
                    brInd = indexPiksela + brY * dimenzijeFarbe.x + brX;
                    int brIndMirror = indexPikselaMirror + brY * dimenzijeFarbe.x - brX;
                    bojaFarbe = arrayFarbe[brInd];

                    if ((bojaAlfe.r != bojaFarbe.r) || (bojaAlfe.g != bojaFarbe.g) || (bojaAlfe.b != bojaFarbe.b) || (bojaAlfe.a != bojaFarbe.a)) //# Samo ako boja cetke razlikuje od trenutne boje na sablonu
                    {
                        bojaCetkice = arrayCetkice[cetIndexCentra + brY * (dimenzijeCetkice.x) + brX];

                        if (bojaCetkice.a > 0)//# Prolazi kroz celu cetkicu, i iscrtava ako alfa nije 0
                        {
                            if (bojaAlfe.a > 0)
                            {
                                // When painting, colours are averaged weighted by alpha and the
                                // alphas add, clamped to 255. Example: paint (200, 0, 0, 100)
                                // under brush (0, 0, 200, 50) gives recAlfa 150, red 133, blue 66
                                // and alpha 150.
                                recAlfa = (bojaFarbe.a + bojaCetkice.a);
                                bojaNova.a = (byte)Mathf.Clamp(bojaFarbe.a + bojaCetkice.a, 0, 255);
                                bojaNova.r = (byte)((bojaFarbe.r * bojaFarbe.a + bojaCetkice.r * bojaCetkice.a) / (recAlfa));
                                bojaNova.g = (byte)((bojaFarbe.g * bojaFarbe.a + bojaCetkice.g * bojaCetkice.a) / (recAlfa));
                                bojaNova.b = (byte)((bojaFarbe.b * bojaFarbe.a + bojaCetkice.b * bojaCetkice.a) / (recAlfa));
                            }
                            else if (bojaCetkice.a < 150 && bojaFarbe.a > 0)
                            {
                                // The soft edge of an erasing brush lowers alpha and never raises it.
                                bojaNova = bojaFarbe;
                                // Example: a brush texel of alpha 100 over paint alpha 200 gives
                                // 155, while over paint alpha 120 the cap keeps 120. Brush texels
                                // of alpha 150 or more, or paint already at 0, set alpha to 0.
                                if (bojaCetkice.a > 0)
                                    bojaNova.a = (byte)Mathf.Clamp(255 - bojaCetkice.a, 0, Mathf.Min(230, bojaFarbe.a));
                            }
                            else
                                bojaNova.a = 0;

                            if (isMirror)
                            {
                                arrayFarbe[brInd] = bojaNova;
                                arrayFarbe[brIndMirror] = bojaNova;
                            }
                            else
                                arrayFarbe[brInd] = bojaNova;
                        }
                    }
                    else if (isMirror)
                    {
                        bojaNova = arrayFarbe[brInd];
                        bojaCetkice = arrayCetkice[cetIndexCentra + brY * (dimenzijeCetkice.x) + brX];
                        if (bojaCetkice.a > 0)
                        {
                            arrayFarbe[brIndMirror] = arrayFarbe[brInd];

                        }
                    }
                    // Painting with the glitter finish adds bojaCetkice.a to the mask texel as
                    // grey with equal channels, clamped to 255. Any other finish, and erasing,
                    // zeroes every mask texel in the brush square.
                    if (lakType == "glitter" && bojaAlfe.a > 0)
                    {
                        byte glitter = (byte)Mathf.Clamp(arrayFarbeMaskaSljokice[brInd].a + bojaCetkice.a, 0, 255);
                        arrayFarbeMaskaSljokice[brInd] = new Color32(glitter, glitter, glitter, glitter);
                    }
                    else
                    {
                        arrayFarbeMaskaSljokice[brInd] = new Color32(0, 0, 0, 0);
                    }

                    if (isMirror)
                    {
                        arrayFarbeMaskaSljokice[brIndMirror] = arrayFarbeMaskaSljokice[brInd];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Caches the texture pixels. Stamping works only on these arrays, so this must run again
    /// whenever teksturaFarbe or its mask is reassigned.
    /// </summary>
    private void UcitajFarbu()
    {
        arrayFarbe = teksturaFarbe.GetPixels32();
        arrayFarbeMaskaSljokice = teksturaFarbeMaskaSljokice.GetPixels32();
        dimenzijeFarbe = new Point(teksturaFarbe.width, teksturaFarbe.height);
    }

    /// <summary>
    /// Generated and spray brushes are squares of side 2h + 1 for half size h, with colour bojaAlfe
    /// and alpha equal to intenzitetAlfe times the curve at distance / h. Example: h = 4 gives a 9
    /// x 9 brush of 81 texels with centre index 40, and texel (4, 0), at distance 1, gets the
    /// default curve's end value 0.
    /// </summary>
    private void UcitajCetkicu()
    {
        if (parametarskaCetkica || sprejCetkica)
        {
            dimenzijeCetkice = new Point((2 * poludimenzija + 1), (2 * poludimenzija + 1));
            arrayCetkice = new Color32[(int)Mathf.Pow(dimenzijeCetkice.x, 2)];
            poluvisinaCetkice = poludimenzija;
            polusirinaCetkice = poludimenzija;
            cetIndexCentra = (poludimenzija) * (dimenzijeCetkice.x) + (poludimenzija);
            for (brX = -poludimenzija; brX < poludimenzija + 1; brX++)
            {
                for (brY = -poludimenzija; brY < poludimenzija + 1; brY++)
                {
                    stdDev = Mathf.Sqrt(Mathf.Pow(brX, 2) + (Mathf.Pow(brY, 2))) / poludimenzija;
                    if (sprejCetkica)//sprej cetkica
                    {
                        alfa1 = (int)(intenzitetAlfe * fallofKrivaSprej.Evaluate(stdDev));
                    }
                    else
                    {
                        alfa1 = (int)(intenzitetAlfe * fallofKriva.Evaluate(stdDev));
                    }

                    bojaCetkice = bojaAlfe;
                    bojaCetkice.a = (byte)alfa1;
                    arrayCetkice[cetIndexCentra + brY * dimenzijeCetkice.x + brX] = bojaCetkice;
                }
            }
        }
        else
        {
            // A texture brush takes either the whole brush texture or one atlas cell, then
            // downsamples it by scaleTex.
            Color32[] arrayOrig;
            if (!isTackastaPecat)
            {
                arrayOrig = teksturaCetkice.GetPixels32();
                dimenzijeCetkice = new Point(teksturaCetkice.width, teksturaCetkice.height);
            }
            else
            {
                // Reads a 127 x 127 block of 16129 texels from a 1024-wide atlas of 128-texel
                // cells, at cell row 7 - stikerX and cell column stikerY. Example: stikerX 0 and
                // stikerY 1 start at texel row 896, column 128.
                Color32[] arrayLarge = teksturaCetkice.GetPixels32();
                arrayOrig = new Color32[16129];
                dimenzijeCetkice = new Point(127, 127);
                for (int i = 0; i < 127; i++)
                {
                    for (int j = 0; j < 127; j++)
                    {
                        arrayOrig[i*127+j] = arrayLarge[((7-stikerX) * 128 + i) * 1024 + ((stikerY) * 128 + j)];

                    }
                }
            }

            int origW = dimenzijeCetkice.x;
            int origH = dimenzijeCetkice.y;
            int ind = 0;

            arrayCetkice = new Color32[(origW / scaleTex) * (origH / scaleTex)];

            Debug.Log("lenght: " + arrayCetkice.Length);
            // Keeps the last texel of each scaleTex group in both directions, which yields exactly
            // origW / scaleTex texels per row. Example: width 127 with scale 2 keeps x = 1, 3,
            // ..., 125, which is 63 texels. With scale 1, every texel is kept.
            for (int y = 0; y < origH; y++)
            {
                if (y % scaleTex != (scaleTex - 1) && scaleTex != 1)
                {
                    continue;
                }
                for (int x = 0; x < origW; x++)
                {
                    if (x % scaleTex != (scaleTex - 1) && scaleTex != 1)
                    {
                        continue;
                    }
                    Color orig = arrayOrig[y * (origW) + x];
                    if (teksturaSaBojenjem)
                    {
                        // Tinted texture brushes multiply each texel that has a channel below 0.95
                        // by bojaAlfe, keeping its alpha; near-white texels stay as they are.
                        if (orig.r < 0.95f || orig.g < 0.95f || orig.b < 0.95f)
                        {
                            Color bojaAlfeColor = bojaAlfe;
                            orig = new Color(orig.r * bojaAlfeColor.r, orig.g * bojaAlfeColor.g, orig.b * bojaAlfeColor.b, orig.a);
                        }
                    }
                    arrayCetkice[ind] = orig;
                    ind++;
                }
            }

            dimenzijeCetkice = new Point(origW / scaleTex, origH / scaleTex);
            Debug.Log("dimenzijeCetkice" + dimenzijeCetkice);

            // Integer halves of the stamp size. For a 63 x 63 stamp the half is 31, and the centre
            // index is 31*63 + 31 = 1984; a 64 x 64 stamp has the same halves.
            poluvisinaCetkice = (dimenzijeCetkice.y - 1) / 2;
            polusirinaCetkice = (dimenzijeCetkice.x - 1) / 2;
            cetIndexCentra = poluvisinaCetkice * dimenzijeCetkice.x + polusirinaCetkice;
        }
    }

    /// <summary>
    /// vraca kordinate sa RayCasta i pomera tool, takodje namesta teksturu i uzima pixel index
    /// </summary>
    private bool PronadjiTackuSudara(Vector3 rayVector)
    {
        // Returns false when there is no mode, before any ray is cast.
        if (GlobalVariables.currentMode == GlobalVariables.Mode.None)
            return false;

        int defaultLayerMask = 1;
        int layer_mask = 1 << 9;
        Ray ray = kamera.ScreenPointToRay(rayVector);

        // Fails unless the ray hits layer 9 or the default layer within 500 units.
        if (!Physics.Raycast(ray, out pogodak, 500, layer_mask) && !Physics.Raycast(ray, out pogodak, 500, defaultLayerMask))
            return false;

        // The tool follows the first hit in x and y and keeps its own z.
        Vector3 pos = pogodak.point;
        toolDraw.transform.position = new Vector3(pos.x, pos.y, toolDraw.transform.position.z);
        menuManger.PlayStopSingleAnimaton(animatorDesk);

        // Only a default-layer hit gives a paint position; a hit on layer 9 alone moves the tool
        // but returns false.
        if (Physics.Raycast(ray, out pogodak, 500, defaultLayerMask))
        {
            pos = pogodak.point;
            toolDraw.transform.position = pos;

            // textureCoord and triangleIndex are filled in only for mesh colliders, and the vertex
            // colours come from the shared mesh.
            MeshCollider meshCollider = pogodak.collider as MeshCollider;
            if (meshCollider == null || meshCollider.sharedMesh == null)
                return false;

            Mesh mesh = meshCollider.sharedMesh;
            Color32[] colors = mesh.colors32;
            Vector3[] vertices = mesh.vertices;
            int[] triangles = mesh.triangles;
            // Reads the vertex colour of the triangle's first corner; the other corners are tried
            // only while the checked channel is 0.
            Color32 c = colors[triangles[pogodak.triangleIndex * 3]];
            // For the red set, Obrazi mode rejects hits with u below 0.668 and v above 0.43. Other
            // modes need u at most 0.668 and v at least 0.45. At least one corner must then have
            // non-zero red.
            if (isRed)
            {
                if (GlobalVariables.currentMode == GlobalVariables.Mode.Obrazi)
                {
                    if (pogodak.textureCoord.x < 0.668f && pogodak.textureCoord.y > 0.43f)
                    {
                        return false;
                    }
                }
                else
                {
                    if (pogodak.textureCoord.x > 0.668f || pogodak.textureCoord.y < 0.45f)
                    {
                        return false;
                    }
                }
                if (c.r == 0f)
                {
                    c = colors[triangles[pogodak.triangleIndex * 3 + 1]];
                    if (c.r == 0f)
                    {
                        c = colors[triangles[pogodak.triangleIndex * 3 + 2]];
                        if (c.r == 0f)
                        {
                            return false;
                        }
                    }
                }
            }
            else
            {
                Debug.Log("X,Y = " + pogodak.textureCoord.x + ", " + pogodak.textureCoord.y);
                // For the green set, Usta accepts v up to 0.4, other modes accept v from 0.4 up,
                // and a corner must have non-zero green.
                if (GlobalVariables.currentMode == GlobalVariables.Mode.Usta)
                {
                    if (pogodak.textureCoord.y > 0.4f)
                    {
                        return false;
                    }
                }
                else
                {
                    if (pogodak.textureCoord.y < 0.4f)
                    {
                        return false;
                    }
                }
                if (c.g == 0f)
                {
                    c = colors[triangles[pogodak.triangleIndex * 3 + 1]];
                    if (c.g == 0f)
                    {
                        c = colors[triangles[pogodak.triangleIndex * 3 + 2]];
                        if (c.g == 0f)
                        {
                            return false;
                        }
                    }
                }
            }

            // UV is scaled to texels and floored; for example, (0.25, 0.5) on a 512 x 512 texture
            // gives texel (128, 256) and index 131200.
            texPozicija = new Point((int)Mathf.Floor(pogodak.textureCoord.x * dimenzijeFarbe.x), (int)Mathf.Floor(pogodak.textureCoord.y * dimenzijeFarbe.y));
            indexPiksela = texPozicija.x + (texPozicija.y * dimenzijeFarbe.x);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Blends one 256-texel cell of a pattern atlas, tinted by bojaPatern, over the whole dim x dim
    /// paint array and updates the mask. It then writes both textures, pushes an undo snapshot and
    /// starts Refresh.
    /// </summary>
    public void SetPatern(Texture2D teksturaPaterna, int paternX, int paternY, Color bojaPatern)
    {
        Debug.Log("Patern color: " + bojaPatern.ToString());
        Color32[] arrayPatern = teksturaPaterna.GetPixels32();
        Debug.Log("SetPatern " + paternX.ToString() + " : " + paternY.ToString());
        for (int i = 0; i < dim; i++)
        {
            for (int j = 0; j < dim; j++)
            {
                // The pattern atlas is 1024 wide with 256-texel cells. Each cell texel covers 2 x
                // 2 texels of the painted texture, which the loops take to be dim x dim.
                Color sampledColor = arrayPatern[(paternY * 256 + i / 2) * 1024 + (paternX * 256 + j / 2)];
                sampledColor = new Color(sampledColor.r * bojaPatern.r, sampledColor.g * bojaPatern.g, sampledColor.b * bojaPatern.b, sampledColor.a);


                bojaFarbe = arrayFarbe[i * dim + j];
                bojaCetkice = sampledColor;
                // The blend runs three times, each pass averaging the last result with the
                // pattern, which pulls the colour toward the pattern; alpha becomes the larger of
                // the two. Example: paint red 0 at alpha 100 under pattern red 255 at alpha 100
                // gives 127, then 191, then 223.
                for (int k = 0; k < 3; k++)
                {
                    if (bojaFarbe.a > 0 || bojaCetkice.a > 0)
                    {
                        recAlfa = (bojaFarbe.a + bojaCetkice.a);
                        bojaNova.r = (byte)((bojaFarbe.r * bojaFarbe.a + bojaCetkice.r * bojaCetkice.a) / (recAlfa));
                        bojaNova.g = (byte)((bojaFarbe.g * bojaFarbe.a + bojaCetkice.g * bojaCetkice.a) / (recAlfa));
                        bojaNova.b = (byte)((bojaFarbe.b * bojaFarbe.a + bojaCetkice.b * bojaCetkice.a) / (recAlfa));
                    }
                    else
                        recAlfa = 0;

                    alfa1 = bojaFarbe.a;
                    alfa2 = bojaCetkice.a;

                    bojaNova.a = (byte)Mathf.Max(alfa1, alfa2);
                    bojaFarbe = bojaNova;
                }
                arrayFarbe[i * dim + j] = bojaNova;

                // The mask has the paint's dim-wide layout. Glitter adds the pattern alpha to the
                // mask; any other finish subtracts it. Both are clamped to 0..255.
                int indMask = i * dim + j;
                if (lakType == "glitter")
                {
                    arrayFarbeMaskaSljokice[indMask] = new Color32(0, 0, 0, (byte)Mathf.Clamp(arrayFarbeMaskaSljokice[indMask].a + bojaCetkice.a, 0, 255));
                }
                else
                {
                    arrayFarbeMaskaSljokice[indMask] = new Color32(255, 255, 255, (byte)Mathf.Clamp(arrayFarbeMaskaSljokice[indMask].a - bojaCetkice.a, 0, 255));
                }
            }
        }
        teksturaFarbe.SetPixels32(arrayFarbe);
        teksturaFarbe.Apply(false, false);
        teksturaFarbeMaskaSljokice.SetPixels32(arrayFarbeMaskaSljokice);
        teksturaFarbeMaskaSljokice.Apply(false, false);
        PushToUndo();
        StartCoroutine(Refresh());
    }

    #region cetke_i_boje
    /// <summary>
    /// Only flags the brush for a rebuild in the next LateUpdate.
    /// </summary>
    public void SetBrush(Color32 colorAlfa)
    {
        bojaAlfe = colorAlfa;
        promenjeniParametri = true;
    }

    /// <summary>
    /// Sets both the current and the full half size. suzenjeNaPocetku is (h + 5) / 10 in integers,
    /// for example 2 for h = 20 and 0 for h = 4. The brush is not flagged for a rebuild here.
    /// </summary>
    public void SetBrush(int poluDim)
    {
        poludimenzija = poluDim;
        poludimenzijaMax = poludimenzija;
        suzenjeNaPocetku = (poludimenzija + 5) / 10;
    }

    /// <summary>
    /// A null curve keeps the current one; the colour call flags the rebuild.
    /// </summary>
    public void SetBrush(int poluDim, Color32 colorAlfa, AnimationCurve kriva)
    {
        SetBrush(poluDim);
        SetBrush(colorAlfa);
        if (kriva != null)
            fallofKriva = kriva;
    }

    /// <summary>
    /// A spray at half size 100 builds a 201 x 201 brush on the next rebuild; poludimenzijaMax is
    /// left unchanged.
    /// </summary>
    public void SetSprejCetkicu()
    {
        parametarskaCetkica = false;
        sprejCetkica = true;
        intenzitetAlfe = 255;
        poludimenzija = 100;
        promenjeniParametri = true;
    }

    /// <summary>
    /// Switches to the generated brush at full strength; SetBrush sets both half sizes.
    /// </summary>
    public void SetParametarskuCetkicu(int size)
    {
        parametarskaCetkica = true;
        sprejCetkica = false;
        intenzitetAlfe = 255;
        SetBrush(size);
        promenjeniParametri = true;
    }

    /// <summary>
    /// Switches to a tinted texture brush downsampled by scale, then starts Refresh.
    /// </summary>
    public void SetTeksturaCetkicu(int scale)
    {
        teksturaSaBojenjem = true;
        parametarskaCetkica = false;
        sprejCetkica = false;
        intenzitetAlfe = 255;
        scaleTex = scale;
        promenjeniParametri = true;
        StartCoroutine(Refresh());
    }

    /// <summary>
    /// When the texture brush tints, copies the paint texture and waits one frame. It then writes
    /// the copy's pixels back into both arrayFarbe and teksturaFarbe, waits another frame and
    /// destroys the copy.
    /// </summary>
    private IEnumerator Refresh()
    {
        if (teksturaSaBojenjem)
        {
            Texture2D tempTeksturaFarbe = Instantiate(teksturaFarbe);
            yield return null;
            arrayFarbe = tempTeksturaFarbe.GetPixels32();
            teksturaFarbe.SetPixels32(arrayFarbe);
            teksturaFarbe.Apply(false, false);
            yield return null;
            Destroy(tempTeksturaFarbe);
        }
    }
    #endregion

    #region Copy Design
    /// <summary>
    /// The three rectangles share x0 160 and x1 256, so 96 left-half columns are mirrored onto
    /// columns 351 down to 256.
    /// </summary>
    public void CopyTexFromObraz(bool isFromLeft)
    {
            CopyDesignSimetric(isFromLeft, new Vector4(160, 160, 256, 230));
    }

    public void CopyTexFromLiner(bool isFromLeft)
    {
            CopyDesignSimetric(isFromLeft, new Vector4(160, 230, 256, 270));
    }
    public void CopyTexFromSenka(bool isFromLeft)
    {
            CopyDesignSimetric(isFromLeft, new Vector4(160, 210, 256, 290));
    }

    /// <summary>
    /// Copies a rectangle, given as x0, y0, x1, y1, onto its mirror image across the vertical
    /// centre of a dim-wide texture, in paint and mask alike, in the direction isFromLeft picks.
    /// Column x0 + x maps to dim - 1 - x0 - x. Out-of-range indices are caught and logged per
    /// texel, and no undo snapshot is taken.
    /// </summary>
    public void CopyDesignSimetric(bool isFromLeft, Vector4 pozicije)
    {
        int x0 = (int)pozicije.x;
        int y0 = (int)pozicije.y;
        int x1 = (int)pozicije.z;
        int y1 = (int)pozicije.w;

        int pixLeft = x0 + y0 * dim;
        int pixRight = (dim - 1 - x0) + y0 * dim;

        for (int y = 0; y < y1 - y0; y++)
        {
            for (int x = 0; x < x1 - x0; x++)
            {
                try
                {
                    int leftIndex = pixLeft + (x + y * dim);
                    int rightIndex = pixRight + (-x + y * dim);


                    if (isFromLeft)
                    {
                        arrayFarbe[rightIndex] = arrayFarbe[leftIndex];
                        arrayFarbeMaskaSljokice[rightIndex] = arrayFarbeMaskaSljokice[leftIndex];
                    }
                    else
                    {
                        arrayFarbe[leftIndex] = arrayFarbe[rightIndex];
                        arrayFarbeMaskaSljokice[leftIndex] = arrayFarbeMaskaSljokice[rightIndex];
                    }

                }
                catch
                {
                    Debug.LogError("x = " + x + " ; y = " + y);
                }
            }
        }
        teksturaFarbe.SetPixels32(arrayFarbe);
        teksturaFarbe.Apply(false, false);
        teksturaFarbeMaskaSljokice.SetPixels32(arrayFarbeMaskaSljokice);
        teksturaFarbeMaskaSljokice.Apply(false, false);
    }

    public void ClearTextFromObraz(bool isFromLeft)
    {
            ClearDesign(isFromLeft, new Vector4(160, 160, 256, 230));
    }

    public void ClearTextFromLiner(bool isFromLeft)
    {
            ClearDesign(isFromLeft, new Vector4(160, 230, 256, 270));
    }
    public void ClearTextFromSenka(bool isFromLeft)
    {
            ClearDesign(isFromLeft, new Vector4(160, 210, 256, 290));
    }

    /// <summary>
    /// The Usta rectangle spans columns 176 to 335, whose mirror on a 512-wide texture is 335 down
    /// to 176, so both sides clear the same columns.
    /// </summary>
    public void ClearTextFromUsta(bool isFromLeft)
    {
        ClearDesign(isFromLeft, new Vector4(176, 100, 336, 210));
    }

    /// <summary>
    /// Fills the left rectangle, or its mirror when isFromLeft is false, with colorClear in both
    /// the paint and mask arrays, then writes both textures; no undo snapshot is taken.
    /// </summary>
    public void ClearDesign(bool isFromLeft, Vector4 pozicije)
    {
        int x0 = (int)pozicije.x;
        int y0 = (int)pozicije.y;
        int x1 = (int)pozicije.z;
        int y1 = (int)pozicije.w;

        int pixLeft = x0 + y0 * dim;
        int pixRight = (dim - 1 - x0) + y0 * dim;

        for (int y = 0; y < y1 - y0; y++)
        {
            for (int x = 0; x < x1 - x0; x++)
            {
                try
                {
                    int leftIndex = pixLeft + (x + y * dim);
                    int rightIndex = pixRight + (-x + y * dim);

                    if (isFromLeft)
                    {
                        arrayFarbe[leftIndex] = colorClear;
                        arrayFarbeMaskaSljokice[leftIndex] = colorClear;
                    }
                    else
                    {
                        arrayFarbe[rightIndex] = colorClear;
                        arrayFarbeMaskaSljokice[rightIndex] = colorClear;
                    }
                }
                catch
                {
                    Debug.LogError("x = " + x + " ; y = " + y);
                }
            }
        }
        teksturaFarbe.SetPixels32(arrayFarbe);
        teksturaFarbe.Apply(false, false);
        teksturaFarbeMaskaSljokice.SetPixels32(arrayFarbeMaskaSljokice);
        teksturaFarbeMaskaSljokice.Apply(false, false);
    }
    #endregion
}
