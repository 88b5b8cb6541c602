// The start: builds the game's two scenes in code, as the engine would load them from its scene
// files, with blank assets (textures, meshes, materials, sprites) in place of the missing art.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity.Samples;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds scenes from code by path. Obj records each object in built under its full path, and the
/// short lookups C, Go, Btn and Rend read it back. A parent therefore has to be built before its
/// children, and Wire has to run after every path it reads exists.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Maps each full path, such as "Canvas/MainMenu/Play", to its object. Makeover replaces it
    /// with a fresh dictionary, so paths from an earlier build cannot clash with the new ones.
    /// </summary>
    static Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();
    /// <summary>
    /// One shader shared by every blank material that Rend and Scenes.Wire create, except the two
    /// shaders set on FarbanjeManager.
    /// </summary>
    static readonly Shader shader = new Shader();

    /// <summary>
    /// Scene 0 is a single root object carrying ScenaLoading.
    /// </summary>
    public static void Loading()
    {
        Obj("Loading", typeof(ScenaLoading));
    }

    // An object at that path, at its parent's place (the parent is built already), with those components.
    static GameObject Obj(string path, params Type[] types)
    {
        // cut is the index of the last '/'. For "Canvas/MainMenu/Play", cut is 15, so the name is
        // "Play" and the parent key is "Canvas/MainMenu". A path with no '/' gives cut -1, the
        // whole path becomes the name, and the object stays a root.
        int cut = path.LastIndexOf('/');
        var go = new GameObject(path.Substring(cut + 1), types);
        // The parent lookup throws KeyNotFoundException if the parent path was never built, which
        // is why every caller builds top-down. Zeroing localPosition puts the child at its
        // parent's origin.
        if (cut > 0) { go.transform.SetParent(built[path.Substring(0, cut)].transform); go.transform.localPosition = Vector3.zero; }
        // Building the same path twice replaces the earlier entry, and the old object is no longer
        // reachable by path.
        built[path] = go;
        return go;
    }
    /// <summary>
    /// Looks the object up by exact path, so an unbuilt path throws, while a missing component
    /// gives whatever GetComponent returns.
    /// </summary>
    static T C<T>(string path) => built[path].GetComponent<T>();
    static GameObject Go(string path) => built[path];
    /// <summary>
    /// Adds the persistent listeners in the order given, and their indices follow that order.
    /// SetPersistentListenerState calls later in this file turn listeners off by those indices, so
    /// reordering the arguments changes which call is disabled.
    /// </summary>
    static Button Btn(string path, params UnityAction[] calls)
    {
        Button b = Obj(path, typeof(Image), typeof(Button)).GetComponent<Button>();
        foreach (UnityAction call in calls) b.onClick.AddPersistentListener(call);
        return b;
    }
    /// <summary>
    /// The renderer type comes first, then any extra components. Each renderer gets materials fresh
    /// Material instances on the shared shader. A count of 0 leaves the array empty, and those
    /// callers set sharedMaterial or sprite themselves.
    /// </summary>
    static T Rend<T>(string path, int materials, params Type[] more) where T : Renderer
    {
        T r = Obj(path, new[] { typeof(T) }.Concat(more).ToArray()).GetComponent<T>();
        r.sharedMaterials = Enumerable.Range(0, materials).Select(i => new Material(shader)).ToArray();
        return r;
    }
    /// <summary>
    /// A blank square texture of size by size pixels.
    /// </summary>
    static Texture2D Tex(int size) => new Texture2D(size, size);
    /// <summary>
    /// A sprite covering the whole 4×4 blank texture, with its pivot at the lower left corner.
    /// </summary>
    static Sprite Spr() => Sprite.Create(Tex(4), new Rect(0, 0, 4, 4), Vector2.zero);

    // A flat grid facing the camera: uv 0..1 from its lower left, vertex colours 255,255,0,255.
    static Mesh Grid(int n, float size, Vector3 centre)
    {
        var v = new List<Vector3>(); var uv = new List<Vector2>(); var t = new List<int>();
        for (int j = 0; j < n; j++)
            for (int i = 0; i < n; i++)
            {
                // i and j run from 0 to n−1, so uv runs from 0 at the first column or row to 1 at
                // the last.
                uv.Add(new Vector2(i / (n - 1f), j / (n - 1f)));
                // Column 0 sits at centre.x − size/2 and column n−1 at centre.x + size/2, and rows
                // do the same on y.
                v.Add(centre + new Vector3((i / (n - 1f) - 0.5f) * size, (j / (n - 1f) - 0.5f) * size, 0));
                // Every cell except those on the last row or column adds two triangles. For n=2
                // the single cell adds indices 0,2,1 and 1,2,3.
                if (i < n - 1 && j < n - 1) t.AddRange(new[] { j * n + i, (j + 1) * n + i, j * n + i + 1, j * n + i + 1, (j + 1) * n + i, (j + 1) * n + i + 1 });
            }
        // Colours and tangents are made per vertex, so their counts always match the vertex count.
        return new Mesh { vertices = v.ToArray(), uv = uv.ToArray(), triangles = t.ToArray(),
            colors32 = v.Select(x => new Color32(255, 255, 0, 255)).ToArray(), tangents = v.Select(x => new Vector4(1, 0, 0, 1)).ToArray() };
    }

    // A screen: hides the one shown, shows this one, sets the back key's state and the ad covers.
    static UnityAction Show(string from, string to, string state, string adMenu = null) => () =>
    {
        Go("Canvas/" + from).SetActive(false);
        Go("Canvas/" + to).SetActive(true);
        C<EscapeButton>("EscapeButton").StateToEscape = state;
        if (adMenu != null) C<NativeManager>("Canvas").ShowMenu(adMenu);
    };
    /// <summary>
    /// Plays the open animation on the pop-up's Animator. It sets the question only when a name is
    /// given, so buttons that pick the question themselves pass none. Then it moves the back key to
    /// "popUpTemplate".
    /// </summary>
    static UnityAction OpenPopUp(string name = null) => () =>
    {
        C<MenuManager>("Canvas").PlayOpenAnimation(C<Animator>("Canvas/PopUpYesNo"));
        if (name != null) C<PopUpYesNo>("Canvas/PopUpYesNo").SetPopUp(name);
        C<EscapeButton>("EscapeButton").StateToEscape = "popUpTemplate";
    };
    /// <summary>
    /// Undoes OpenPopUp by playing the stop animation and handing the back key to
    /// SetBackStateEscape.
    /// </summary>
    static void ClosePopUp()
    {
        C<MenuManager>("Canvas").PlayStopAnimation(C<Animator>("Canvas/PopUpYesNo"));
        C<EscapeButton>("EscapeButton").SetBackStateEscape();
    }

    /// <summary>
    /// Scene 1's builder. Program.cs registers it with ShowMainMenu to run afterwards. The 3D parts
    /// come first, then the canvas, then the inspector links, since Wire reads paths from both.
    /// </summary>
    public static void Makeover()
    {
        built = new Dictionary<string, GameObject>();
        // One mesh is shared by the head renderer, its collider and the piercing zones renderer.
        // It is a 20×20 grid 0.3 wide, centred 0.5414 in front of the camera's z of −9.9914.
        Mesh face = Grid(20, 0.3f, new Vector3(0, 1.84f, -9.45f));
        string[] hairs = { "Hair01", "Hair02", "Hair03" }, piercings = { "Ring01", "Ring02", "Point01" };

        Obj("Main Camera", typeof(Camera), typeof(Animator), typeof(CameraMove), typeof(CopyComandHolder)).transform.position = new Vector3(0, 1.8597f, -9.9914f);
        Obj("UiCamera", typeof(Camera));
        Obj("ToolHolder");
        Obj("ToolHolder/Tools", typeof(ToolsManager));
        // Five tools, each with one blank material and a Tool component.
        foreach (string tool in new[] { "Lipstick", "Powder", "Eyeshadow", "Eyeliner", "Corrector" }) Rend<MeshRenderer>("ToolHolder/Tools/" + tool, 1, typeof(Tool));

        Obj("FaceMakeupReady");
        Obj("FaceMakeupReady/PLAYER");
        string head = "FaceMakeupReady/PLAYER/PLAYER_Girl_Face_Mesh_UVs", zones = "FaceMakeupReady/PLAYER/PLAYER_Girl_Face_Mesh_Piercing_Zones";
        // The head gets its renderer, collider, FaceShader and FaceGeometry in one call, so later
        // lookups by head path find all four.
        Rend<SkinnedMeshRenderer>(head, 1, typeof(MeshCollider), typeof(FaceShader), typeof(FaceGeometry)).sharedMesh = face;
        C<MeshCollider>(head).sharedMesh = face;
        C<FaceShader>(head).texFarbanje = Tex(512);
        Obj(head + "/Markers");
        Obj(head + "/Markers/Marker", typeof(Piercing)).GetComponent<Piercing>().index = 10;
        Rend<SkinnedMeshRenderer>(zones, 1).sharedMesh = face;
        Obj(zones + "/PiercingPoints", typeof(PiercingManager));
        // One point per name in PiercingPozition, each with a Model child carrying two materials
        // and a MeshFilter.
        foreach (string slot in Enum.GetNames(typeof(PiercingManager.PiercingPozition)))
        {
            Obj(zones + "/PiercingPoints/" + slot);
            Rend<MeshRenderer>(zones + "/PiercingPoints/" + slot + "/Model", 2, typeof(MeshFilter));
        }
        Obj(zones + "/Piercings");
        // Each piercing model gets a single-quad grid 0.01 wide at its own origin.
        foreach (string p in piercings) Rend<MeshRenderer>(zones + "/Piercings/" + p, 2, typeof(MeshFilter)).GetComponent<MeshFilter>().mesh = Grid(2, 0.01f, Vector3.zero);
        // A single matEye instance is shared by both eyes. Wire hands the same references to Girl,
        // so changing one material changes both eyes.
        Material matEye = new Material(shader), matEyelashe = new Material(shader);
        // Zero materials are made here because sharedMaterial is set straight after.
        Rend<SkinnedMeshRenderer>("FaceMakeupReady/PLAYER/EyeAltL", 0).sharedMaterial = matEye;
        Rend<SkinnedMeshRenderer>("FaceMakeupReady/PLAYER/EyeAltR", 0).sharedMaterial = matEye;
        Rend<SkinnedMeshRenderer>("FaceMakeupReady/PLAYER/Eyelashes", 0).sharedMaterial = matEyelashe;
        Rend<SkinnedMeshRenderer>("FaceMakeupReady/PLAYER/PLAYER_Girl_Body_Mesh_High_Heels_UVs", 1);
        Obj("FaceMakeupReady/Haircuts");
        // One hair object per name in hairs, each with an Animator.
        foreach (string hair in hairs) Rend<SkinnedMeshRenderer>("FaceMakeupReady/Haircuts/" + hair, 1, typeof(Animator));
        Go("FaceMakeupReady").AddComponent<Girl>();
        // Placeholder clips of the face, as assets are handed in: a blend shape of the head, and one of an eye.
        Go("FaceMakeupReady").AddComponent<AnimationAddCurve>().clips = new[] { "blendShape.Smile", "blendShape.Blink" }.Select(shape =>
        {
            var clip = new AnimationClip();
            // A curve that goes from 0 at time 0 to 100 at time 1.
            var curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 100));
            // The curve paths are relative to FaceMakeupReady, which holds the component, so they
            // must match the PLAYER children built above.
            clip.SetCurve("PLAYER/PLAYER_Girl_Face_Mesh_UVs", typeof(SkinnedMeshRenderer), shape, curve);
            clip.SetCurve("PLAYER/EyeAltL", typeof(SkinnedMeshRenderer), shape, curve);
            return clip;
        }).ToArray();

        Obj("PatternCreator", typeof(PatternCreator));
        Obj("Farbanje", typeof(Farbanje), typeof(FarbanjeManager));
        Obj("Aplikacija", typeof(Aplikacija), typeof(SaveManager));
        Obj("ZenvirixCMS", typeof(ZenvirixCMS));
        Obj("FacebookManager", typeof(FacebookManager));
        Obj("SoundManager");
        // The four AudioSource children exist before SoundManager is added on the next line.
        foreach (string sound in new[] { "SoundClick", "SoundShutter", "SoundBuy", "SoundPopout" }) Obj("SoundManager/" + sound, typeof(AudioSource));
        Go("SoundManager").AddComponent<SoundManager>();
        Obj("EscapeButton", typeof(EscapeButton));
        Obj("HUDFPS", typeof(GUIText), typeof(HUDFPS));
        Obj("DataApp", typeof(DataApp));
        Rend<MeshRenderer>("Background", 1);
        Obj("HelpTest", typeof(HelpTest));

        // The piercing slot buttons, on layer 9 between the camera and the face.
        Obj("CopyPaste").transform.position = new Vector3(0, 1.84f, -9.6f);
        // The two side colliders sit 0.08 left and right of the group and 0.1 below it. The loop
        // further down resizes both of them.
        Obj("CopyPaste/Copy", typeof(BoxCollider)).transform.localPosition = new Vector3(0.08f, -0.1f, 0);
        Obj("CopyPaste/Copy paste", typeof(BoxCollider)).transform.localPosition = new Vector3(-0.08f, -0.1f, 0);
        Obj("CopyPaste/CopyHolder");
        Obj("CopyPaste/CopyHolder/Dugmici");
        // Sixteen buttons in a 4×4 grid. x = (i%4 − 1.5)×0.04 and y = (i/4 − 1.5)×0.04 + 0.02,
        // using integer division. For example, i=5 gives x = −0.02 and y = 0.
        for (int i = 0; i < 16; i++)
        {
            // Zero renderer materials are made, and the LineRenderer gets its own blank material
            // instead.
            GameObject d = Rend<SpriteRenderer>("CopyPaste/CopyHolder/Dugmici/Copy dugme_" + i, 0, typeof(Animation), typeof(LineRenderer), typeof(BoxCollider), typeof(CopyDugme)).gameObject;
            d.transform.localPosition = new Vector3((i % 4 - 1.5f) * 0.04f, (i / 4 - 1.5f) * 0.04f + 0.02f, 0);
            d.GetComponent<LineRenderer>().sharedMaterial = new Material(shader);
            // Registers both clip names on each button's Animation.
            d.GetComponent<Animation>().AddClip("CopyPaste in");
            d.GetComponent<Animation>().AddClip("Idle copy");
        }
        Rend<SpriteRenderer>("CopyPaste/CopyHolder/Textura Dugmici_38", 0).sprite = Spr();
        Rend<SpriteRenderer>("CopyPaste/CopyHolder/Textura Dugmici_39", 0).sprite = Spr();
        // Matches every key that starts with "CopyPaste", including the group root itself.
        foreach (var pair in built.Where(p => p.Key.StartsWith("CopyPaste")))
        {
            pair.Value.layer = 9;
            // Every collider in the group ends up 0.03×0.03×0.01, overriding whatever size it was
            // created with.
            if (pair.Value.GetComponent<BoxCollider>() != null) pair.Value.GetComponent<BoxCollider>().size = new Vector3(0.03f, 0.03f, 0.01f);
        }

        // BuildCanvas has to come before Wire, because Wire reads canvas paths.
        BuildCanvas(hairs);
        Wire(head, zones, matEye, matEyelashe);
    }

    // Once the scene has woken, the main menu alone of the screens shows.
    public static void ShowMainMenu()
    {
        // Options, Load and PopUpInfo are already inactive from the build, so only these five
        // screens need hiding. MainMenu keeps its state.
        foreach (string screen in new[] { "FaceCustomMenu", "FaceHairMenu", "MakeUpDesk", "PiercingTattoMenu", "ShareMenu" }) Go("Canvas/" + screen).SetActive(false);
    }

    static void BuildCanvas(string[] hairs)
    {
        // Canvas carries MenuManager, NativeManager, HelpScript and LanguageManager, which the
        // buttons and Wire look up by the "Canvas" path.
        Obj("Canvas", typeof(MenuManager), typeof(NativeManager), typeof(HelpScript), typeof(LanguageManager));
        Obj("Canvas/NativeAdsMasterHolder", typeof(RectTransform));
        Obj("Canvas/NativeAdsMasterHolder/NativeAdsScrollHolder", typeof(RectTransform));
        // Local lookups that resolve their component by path each time a listener runs, not when
        // the listener is added.
        Girl girl() => C<Girl>("FaceMakeupReady");
        Aplikacija app() => C<Aplikacija>("Aplikacija");
        ScrollManager list() => C<ScrollManager>("Canvas/List/ScrollView/Content");
        FacebookManager fb() => C<FacebookManager>("FacebookManager");
        FarbanjeManager paint() => C<FarbanjeManager>("Farbanje");
        CameraMove camera() => C<CameraMove>("Main Camera");
        ToolsManager tools() => C<ToolsManager>("ToolHolder/Tools");

        Obj("Canvas/MainMenu", typeof(Language_MainMenu));
        // Play leads to FaceCustomMenu, sets the back state to "faceMorf" and passes
        // "FaceCustomMenu" as the ad menu.
        Btn("Canvas/MainMenu/Play", Show("MainMenu", "FaceCustomMenu", "faceMorf", "FaceCustomMenu"));
        Obj("Canvas/MainMenu/Play/NativeAdsHolder", typeof(RectTransform));
        // Options starts inactive, and Options/Exit returns to MainMenu with the back state
        // "exit".
        Obj("Canvas/Options", typeof(Language_Options)).SetActive(false);
        Btn("Canvas/Options/Exit", Show("Options", "MainMenu", "exit", "MainMenu"));
        foreach (string menu in new[] { "MainMenu", "Options" })
        {
            // Each LogIn button gets UserLogin as listener 0 and UserLogOut as listener 1, both
            // enabled here.
            Btn("Canvas/" + menu + "/LogIn", () => fb().UserLogin(), () => fb().UserLogOut());
            Obj("Canvas/" + menu + "/LogIn/Text", typeof(Text));
        }
        Obj("Canvas/MainMenu/ImgLogIn", typeof(Image));
        Obj("Canvas/MainMenu/ImgLogOut", typeof(Image));
        // The load list's view holds three saves.
        Btn("Canvas/MainMenu/LoadButton", Show("MainMenu", "Load", "loadMenu"), () => C<ScrollLoad>("Canvas/Load/ScrollView/Content").OpenScroll(),
            () => C<Scrollbar>("Canvas/Load/ScrollView/Scrollbar").size = Math.Min(1f, 3f / Parser.listSaveItem.Count));
        Btn("Canvas/MainMenu/OptionsButton", Show("MainMenu", "Options", "options"));

        Obj("Canvas/FaceCustomMenu");
        Obj("Canvas/FaceCustomMenu/NativeAdsHolder", typeof(RectTransform), typeof(Animator));
        // One button and Marker per name in skinParamNames. Each closure captures its own b,
        // because b is declared inside the loop.
        foreach (string param in GlobalVariables.skinParamNames)
        {
            Button b = Btn("Canvas/FaceCustomMenu/" + param);
            b.onClick.AddPersistentListener(() => girl().SetFaceSkinSlider(b));
            Obj("Canvas/FaceCustomMenu/" + param + "/Marker", typeof(Image));
        }
        // The slider's new value is dropped, and ChangeFaceSkinSlider is called with no argument.
        Obj("Canvas/FaceCustomMenu/SkinSlider", typeof(Slider)).GetComponent<Slider>().onValueChanged.AddPersistentListener(v => girl().ChangeFaceSkinSlider());
        Btn("Canvas/FaceCustomMenu/Europe", () => girl().SetFaceType("FaceEuropeTexture"));
        Btn("Canvas/FaceCustomMenu/African", () => girl().SetFaceType("FaceAfricanTexture"));
        Btn("Canvas/FaceCustomMenu/Asian", () => girl().SetFaceType("FaceAsianTexture"));
        Btn("Canvas/FaceCustomMenu/Back", Show("FaceCustomMenu", "MainMenu", "exit", "MainMenu"));
        Btn("Canvas/FaceCustomMenu/Next", Show("FaceCustomMenu", "FaceHairMenu", "faceHair"));

        Obj("Canvas/FaceHairMenu");
        // Each pair is a button name and the list category it opens. All three Patern buttons
        // share the "Patern" category.
        var heads = new[] { ("Hair", "Hair"), ("Brow", "Brow"), ("Eye", "Eye_RGB"), ("Eyelashe", "Eyelashe"), ("EyelasheBase", "Eyelashe_RGB_Base"),
            ("EyelasheEdge", "Eyelashe_RGB_Edge"), ("PaternLeft", "Patern"), ("PaternRight", "Patern"), ("PaternBoth", "Patern") };
        // SetHeadButton runs before OpenScroll, since listeners run in the order they were added.
        foreach (var (name, category) in heads)
        {
            Button b = Btn("Canvas/FaceHairMenu/" + name);
            b.onClick.AddPersistentListener(() => app().SetHeadButton(b));
            b.onClick.AddPersistentListener(() => list().OpenScroll(category));
            Obj("Canvas/FaceHairMenu/" + name + "/Marker", typeof(Image));
        }
        // Copying i into side matters because a for loop's variable is shared across iterations.
        // Without the copy, every closure would see 3. heads[6..8] give PaternLeft=0,
        // PaternRight=1 and PaternBoth=2, each added as a third listener.
        for (int i = 0; i < 3; i++)
        {
            int side = i;
            C<Button>("Canvas/FaceHairMenu/" + heads[6 + i].Item1).onClick.AddPersistentListener(() => C<PatternCreator>("PatternCreator").SetCurrenPatternPosition(side));
        }
        Btn("Canvas/FaceHairMenu/HairColor", () => list().OpenScroll("Hair_RGB"));
        Btn("Canvas/FaceHairMenu/BrowColor", () => list().OpenScroll("Brow_RGB"));
        Btn("Canvas/FaceHairMenu/PaternColor", () => list().OpenScroll("Patern_RGB"));
        Btn("Canvas/FaceHairMenu/Reset", OpenPopUp("resetHairFaceMenu"));
        Btn("Canvas/FaceHairMenu/Back", Show("FaceHairMenu", "FaceCustomMenu", "faceMorf", "FaceCustomMenu"));
        Btn("Canvas/FaceHairMenu/Next", Show("FaceHairMenu", "MakeUpDesk", "faceMakeUp"));

        string desk = "Canvas/MakeUpDesk";
        Obj(desk, typeof(Animator));
        // Each of the four desk categories gets an image, a Tag with Glitter and Clear children.
        foreach (string tag in new[] { "Powder", "Lipstick", "Eyeshadow", "Eyeliner" })
        {
            Obj(desk + "/" + tag, typeof(Image));
            Obj(desk + "/" + tag + "/Tag", typeof(Image));
            Obj(desk + "/" + tag + "/Tag/Glitter", typeof(Image));
            Obj(desk + "/" + tag + "/Tag/Clear", typeof(Image));
        }
        // SideButton runs three listeners in order: switch sides, reset the tools' position, then
        // animate the camera.
        Btn(desk + "/SideButton", () => app().ChangeLeftRight(), () => tools().SetDefultPosition(), () => camera().AnimeMode());
        Obj(desk + "/SideButton/L", typeof(Image));
        Obj(desk + "/SideButton/R", typeof(Image));
        Btn(desk + "/MirrorButton", () => app().SetSingleMirror());
        Obj(desk + "/MirrorButton/Marker", typeof(Image));
        Btn(desk + "/CopyButton", () => paint().CopySimetric());
        // ZoomOut sets mode 0, the value the desk buttons below do not use.
        Btn(desk + "/ZoomOut", () => app().SetMode(0), () => tools().SetTool(), () => camera().AnimeMode());
        // Listener 0 opens the pop-up with no question. Listeners 1 and 2 each pick a question,
        // and this file leaves both enabled.
        Btn(desk + "/Reset", OpenPopUp(), () => C<PopUpYesNo>("Canvas/PopUpYesNo").SetPopUp("resetMakeUp"), () => C<PopUpYesNo>("Canvas/PopUpYesNo").SetPopUp("resetMakeUpAll"));
        var modes = new[] { ("Lips", "Lipstick"), ("Eyes", "Eyeshadow"), ("Cheeks", "Powder"), ("Liner", "Eyeliner") };
        // Lips, Eyes, Cheeks and Liner get modes 1 to 4 in that order. mode and category are
        // copied per pass so each closure keeps its own values.
        for (int i = 0; i < modes.Length; i++)
        {
            int mode = i + 1;
            string category = modes[i].Item2;
            Btn(desk + "/" + modes[i].Item1, () => app().SetMode(mode), () => paint().SetMode(), () => tools().SetTool(), () => camera().AnimeMode(), () => list().OpenScroll(category));
        }
        Btn(desk + "/SmallBrush", () => paint().GetSmallBrush());
        Btn(desk + "/MediumBrush", () => paint().GetMediumBrush());
        Btn(desk + "/LargeBrush", () => paint().GetLargeBrush());
        Btn(desk + "/PointBrushFull", () => paint().GetPointBrushFull());
        Btn(desk + "/PointBrushHalf", () => paint().GetPointBrushHalf());
        Btn(desk + "/PointBrushQuater", () => paint().GetPointBrushQuater());
        Btn(desk + "/SprejBrush", () => paint().GetSprejCetkicu());
        Btn(desk + "/Undo", () => C<Farbanje>("Farbanje").UndoAction());
        // The zoom value is dropped, and ChangeZoomDistance is called with no argument. Wire also
        // gives CameraMove this slider as slidZoom.
        Obj(desk + "/Zoom", typeof(Slider)).GetComponent<Slider>().onValueChanged.AddPersistentListener(v => camera().ChangeZoomDistance());
        Btn(desk + "/Shader", () => paint().ChangeShader());
        // Starting text of the label that Wire gives FarbanjeManager as btnChange.
        Obj(desk + "/Shader/Text", typeof(Text)).GetComponent<Text>().text = "ShaderPhisics";
        Btn(desk + "/Back", Show("MakeUpDesk", "FaceHairMenu", "faceHair"));
        Btn(desk + "/Next", Show("MakeUpDesk", "PiercingTattoMenu", "facePiercing", "PiercingTattoMenu"));

        string pierce = "Canvas/PiercingTattoMenu";
        Obj(pierce);
        Obj(pierce + "/NativeAdsHolder", typeof(RectTransform));
        // Second_RGB is built with no listeners. Wire hands it to CopyComandHolder as
        // btnSecond_RGB.
        Btn(pierce + "/Second_RGB");
        Btn(pierce + "/PiercingColor", () => list().OpenScroll("Piercing_RGB"));
        Btn(pierce + "/Reset", OpenPopUp("resetPiercing"));
        Btn(pierce + "/Back", Show("PiercingTattoMenu", "MakeUpDesk", "faceMakeUp"));
        Btn(pierce + "/Next", Show("PiercingTattoMenu", "ShareMenu", "saveShare", "ShareMenu"));

        string share = "Canvas/ShareMenu";
        Obj(share, typeof(ShareManager));
        Obj(share + "/NativeAdsHolder", typeof(RectTransform));
        Obj(share + "/ShareImage", typeof(Image));
        Obj(share + "/ShareText", typeof(InputField));
        Obj(share + "/AppLogo", typeof(Image));
        ShareManager sharer() => C<ShareManager>(share);
        // Capture sets the share design from ShareImage and then moves the back key to
        // "sharePicture". PictureExit and TextExit return the back key to "saveShare".
        Btn(share + "/Capture", () => sharer().SetShareDesign(C<Image>(share + "/ShareImage")), () => C<EscapeButton>("EscapeButton").StateToEscape = "sharePicture");
        Btn(share + "/Facebook", () => sharer().ShareTo("ShareToFacebook"), () => C<EscapeButton>("EscapeButton").StateToEscape = "shareText");
        Btn(share + "/Instagram", () => sharer().ShareTo("ShareToInstagram"));
        Btn(share + "/Twitter", () => sharer().ShareTo("ShareToTwitter"), () => C<EscapeButton>("EscapeButton").StateToEscape = "shareText");
        Btn(share + "/Send", () => sharer().ShareTo());
        Btn(share + "/Save", () => C<SaveManager>("Aplikacija").SaveDesignFunc());
        Btn(share + "/Back", Show("ShareMenu", "PiercingTattoMenu", "facePiercing", "PiercingTattoMenu"));
        Btn(share + "/PictureExit", () => C<EscapeButton>("EscapeButton").StateToEscape = "saveShare");
        Btn(share + "/TextExit", () => C<EscapeButton>("EscapeButton").StateToEscape = "saveShare");

        string load = "Canvas/Load/ScrollView";
        // Load starts inactive, and its children are built under it, so they are hidden with it.
        Obj("Canvas/Load").SetActive(false);
        Obj(load, typeof(ScrollRect));
        // The scrollbar is built and linked as the view's vertical bar in one step, then set to
        // value 1.
        C<ScrollRect>(load).verticalScrollbar = Obj(load + "/Scrollbar", typeof(Scrollbar)).GetComponent<Scrollbar>();
        C<Scrollbar>(load + "/Scrollbar").value = 1;
        Obj(load + "/Content", typeof(ScrollLoad));
        // Any scrollbar change calls OnScrolling, and the value itself is dropped.
        C<Scrollbar>(load + "/Scrollbar").onValueChanged.AddPersistentListener(v => C<ScrollLoad>(load + "/Content").OnScrolling());
        // ButtonEmpty holds a spinner with the "Loading0-360" clip, an image, a Load button with
        // text and a Delete button.
        Obj(load + "/Content/ButtonEmpty");
        Obj(load + "/Content/ButtonEmpty/Images");
        Obj(load + "/Content/ButtonEmpty/Images/Loading", typeof(Animation)).GetComponent<Animation>().AddClip("Loading0-360");
        Obj(load + "/Content/ButtonEmpty/Images/Image", typeof(Image));
        Btn(load + "/Content/ButtonEmpty/Load");
        Obj(load + "/Content/ButtonEmpty/Load/Text", typeof(Text));
        // Here the question is set before OpenPopUp runs. OpenPopUp gets no name, so it does not
        // overwrite the question.
        Btn(load + "/Content/ButtonEmpty/Delete", () => C<PopUpYesNo>("Canvas/PopUpYesNo").SetPopUp("deleteSave"), OpenPopUp());
        Btn("Canvas/Load/Exit", Show("Load", "MainMenu", "exit", "MainMenu"));

        string scroll = "Canvas/List/ScrollView";
        Obj("Canvas/List");
        // The list view scrolls horizontally, and its Animator is the one ButtonEmpty's listener
        // and CopyComandHolder act on.
        Obj(scroll, typeof(ScrollRect), typeof(Animator));
        C<ScrollRect>(scroll).horizontalScrollbar = Obj(scroll + "/Scrollbar", typeof(Scrollbar)).GetComponent<Scrollbar>();
        Obj(scroll + "/Content", typeof(Scroll), typeof(ScrollManager));
        C<ScrollManager>(scroll + "/Content").spriteColor = Spr();
        C<ScrollManager>(scroll + "/Content").spriteModel = Spr();
        // Listener 0 is added and then switched Off, so a click runs nothing until its state is
        // set back on.
        Btn(scroll + "/Content/ButtonEmpty", () => C<MenuManager>("Canvas").PlayStopAnimation(C<Animator>(scroll))).onClick.SetPersistentListenerState(0, UnityEventCallState.Off);
        foreach (string child in new[] { "Thumb", "Lock", "ImageColor", "Image" }) Obj(scroll + "/Content/ButtonEmpty/" + child, typeof(Image));
        Obj(scroll + "/Content/ButtonEmpty/Text", typeof(Text));

        Obj("Canvas/Shop");
        Btn("Canvas/Shop/UnlockAll", () => C<ZenvirixCMS>("ZenvirixCMS").BuyUnlockAll());
        Btn("Canvas/Shop/RemoveAds", () => C<ZenvirixCMS>("ZenvirixCMS").BuyRemoveAds());
        Btn("Canvas/Shop/Restore", () => C<ZenvirixCMS>("ZenvirixCMS").Restore());
        Obj("Canvas/Shop/Price", typeof(Text));

        string popUp = "Canvas/PopUpYesNo";
        Obj(popUp, typeof(Animator), typeof(PopUpYesNo));
        Obj(popUp + "/Question", typeof(Text));
        // ClosePopUp is listener 0. Listeners 1 to 6 are, in order: reset hair and face, clear the
        // current part's design, reset tool positions, reset the piercing list, reset the copy
        // buttons and delete the save.
        Btn(popUp + "/Yes", ClosePopUp, () => girl().SetDefaultHairFaceMenu(), () => paint().ClearCurretnPartDesign(), () => tools().SetDefultPosition(),
            () => girl().SetDefaultListPiercing(), () => C<CopyComandHolder>("Main Camera").ResetButtons(), () => C<PopUpYesNo>(popUp).DeleteSaveItem());
        // Turns listeners 1 to 6 off, so as built a Yes click only closes the pop-up.
        for (int i = 1; i < 7; i++) C<Button>(popUp + "/Yes").onClick.SetPersistentListenerState(i, UnityEventCallState.Off);
        Obj(popUp + "/Yes/Text", typeof(Text));
        Btn(popUp + "/No", ClosePopUp);
        // PopUpInfo starts inactive. Wire gives its Text to both ZenvirixCMS and FacebookManager.
        Obj("Canvas/PopUpInfo", typeof(Animator), typeof(PopUpInfo)).SetActive(false);
        Obj("Canvas/PopUpInfo/Text", typeof(Text));
        Obj("Canvas/LoadingGear", typeof(Animation)).GetComponent<Animation>().AddClip("Loading0-360");

        // Prefabs: assets, not in the scene.
        foreach (string prefab in new[] { "NativeAdCover", "NativeAdCover2", "NativeAdIcon" })
        {
            // Each prefab is a root object with an Image child. It is built like scene objects so
            // Wire can find its NativeAdTest by path.
            Obj(prefab, typeof(RectTransform), typeof(NativeAdTest));
            Obj(prefab + "/Image", typeof(RectTransform), typeof(Image));
            Engine.MakeAsset(Go(prefab));
        }
    }

    // The inspector fields.
    static void Wire(string head, string zones, Material matEye, Material matEyelashe)
    {
        string desk = "Canvas/MakeUpDesk", hair = "Canvas/FaceHairMenu/";
        var camera = C<CameraMove>("Main Camera");
        camera.slidZoom = C<Slider>(desk + "/Zoom");
        camera.animator = C<Animator>("Main Camera");
        // A linear curve from (0,0) to (1,1).
        camera.animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        var copy = C<CopyComandHolder>("Main Camera");
        // The copy buttons are collected in index order 0 to 15, the same order as their grid
        // positions.
        copy.arrCopyDugme = Enumerable.Range(0, 16).Select(i => C<CopyDugme>("CopyPaste/CopyHolder/Dugmici/Copy dugme_" + i)).ToArray();
        // CopyComandHolder and PiercingManager get references to each other, here and on the last
        // line of this block.
        copy.piercingManager = C<PiercingManager>(zones + "/PiercingPoints");
        copy.menuManager = C<MenuManager>("Canvas");
        copy.animatorScroll = C<Animator>("Canvas/List/ScrollView");
        copy.scrollManager = C<ScrollManager>("Canvas/List/ScrollView/Content");
        copy.btnSecond_RGB = C<Button>("Canvas/PiercingTattoMenu/Second_RGB");
        C<PiercingManager>(zones + "/PiercingPoints").copyCommandHolder = copy;

        var girl = C<Girl>("FaceMakeupReady");
        girl.aplikacija = C<Aplikacija>("Aplikacija");
        girl.faceGeometry = C<FaceGeometry>(head);
        girl.matEye = matEye;
        girl.matEyelashe = matEyelashe;
        girl.faceShader = C<FaceShader>(head);
        girl.patternCraetor = C<PatternCreator>("PatternCreator");
        girl.piercingManger = C<PiercingManager>(zones + "/PiercingPoints");

        var pattern = C<PatternCreator>("PatternCreator");
        // Pattern texture 1024 pixels square, against 512 for the face paint textures.
        pattern.texPattern = Tex(1024);
        pattern.faceShader = C<FaceShader>(head);

        var paint = C<Farbanje>("Farbanje");
        paint.kamera = C<Camera>("Main Camera");
        paint.teksturaFarbe = Tex(512);
        paint.teksturaFarbeMaskaSljokice = Tex(512);
        paint.teksturaCetkice = Tex(1024);
        paint.faceShader = C<FaceShader>(head);
        paint.toolDraw = Go("ToolHolder");
        paint.menuManger = C<MenuManager>("Canvas");
        paint.animatorDesk = C<Animator>(desk);
        var manager = C<FarbanjeManager>("Farbanje");
        manager.renderHead = C<SkinnedMeshRenderer>(head);
        // Two fresh shaders for the high and low settings, separate from the shared one.
        manager.shaderHigh = new Shader();
        manager.shaderLow = new Shader();
        manager.btnChange = C<Text>(desk + "/Shader/Text");
        manager.cameraGlobal = Go("Main Camera");

        var app = C<Aplikacija>("Aplikacija");
        app.girl = girl;
        app.rateUrlGooglePlay = "https://play.google.com/store/apps/details?id=com.example.makeover";
        app.rateUrlAppStore = "https://apps.apple.com/app/id000000000";
        app.editColorClear = Spr();
        app.skinSlider = C<Slider>("Canvas/FaceCustomMenu/SkinSlider");
        // skinButtons follow the order of skinParamNames, the same order the buttons were built
        // in.
        app.skinButtons = GlobalVariables.skinParamNames.Select(n => C<Button>("Canvas/FaceCustomMenu/" + n)).ToArray();
        app.btnSide = C<Button>(desk + "/SideButton");
        app.btnReset = C<Button>(desk + "/Reset");
        app.btnMirrorImage = C<Image>(desk + "/MirrorButton/Marker");
        app.btnMirror = C<Button>(desk + "/MirrorButton");
        app.btnCopy = C<Button>(desk + "/CopyButton");
        app.btnZoomOut = C<Button>(desk + "/ZoomOut");
        // These nine names match the heads list in BuildCanvas in the same order, so index k names
        // the same button in both.
        app.hairButtons = new[] { "Hair", "Brow", "Eye", "Eyelashe", "EyelasheBase", "EyelasheEdge", "PaternLeft", "PaternRight", "PaternBoth" }.Select(n => C<Button>(hair + n)).ToArray();
        app.colorButtons = new[] { "HairColor", "BrowColor", "PaternColor" }.Select(n => C<Button>(hair + n)).ToArray();
        app.tagPowder = C<Image>(desk + "/Powder/Tag");
        app.tagLipstick = C<Image>(desk + "/Lipstick/Tag");
        app.tagEyeshadow = C<Image>(desk + "/Eyeshadow/Tag");
        app.tagEyeliner = C<Image>(desk + "/Eyeliner/Tag");
        app.btnUnlockAll = C<Button>("Canvas/Shop/UnlockAll");
        app.btnRemoveAds = C<Button>("Canvas/Shop/RemoveAds");
        app.btnRestore = C<Button>("Canvas/Shop/Restore");
        app.txtUnlockAll = C<Text>("Canvas/Shop/Price");
        // Only the list's Scroll is given for refresh.
        app.listScrollToRefresh = new[] { C<Scroll>("Canvas/List/ScrollView/Content") };
        app.background = Go("Background");
        C<SaveManager>("Aplikacija").faceShader = C<FaceShader>(head);
        C<SaveManager>("Aplikacija").farbanje = paint;

        C<ZenvirixCMS>("ZenvirixCMS").popUpInfo = C<PopUpInfo>("Canvas/PopUpInfo");
        var fb = C<FacebookManager>("FacebookManager");
        fb.popUpInfo = C<PopUpInfo>("Canvas/PopUpInfo");
        fb.langMain = C<Language_MainMenu>("Canvas/MainMenu");
        fb.langOptions = C<Language_Options>("Canvas/Options");
        fb.loadingGear = Go("Canvas/LoadingGear");
        fb.uiImgShare = C<Image>("Canvas/ShareMenu/ShareImage");
        C<Language_MainMenu>("Canvas/MainMenu").btnLogIn = C<Button>("Canvas/MainMenu/LogIn");
        C<Language_MainMenu>("Canvas/MainMenu").imgLogIn = C<Image>("Canvas/MainMenu/ImgLogIn");
        C<Language_MainMenu>("Canvas/MainMenu").imgLogOut = C<Image>("Canvas/MainMenu/ImgLogOut");
        C<Language_Options>("Canvas/Options").btnLogIn = C<Button>("Canvas/Options/LogIn");

        var escape = C<EscapeButton>("EscapeButton");
        // Each Back field is named after the screen its button returns to. For example,
        // FaceCustomMenu/Back shows MainMenu, and ShareMenu/Back shows PiercingTattoMenu.
        escape.btnBackToMainMenu = C<Button>("Canvas/FaceCustomMenu/Back");
        escape.btnBackToFaceMorf = C<Button>(hair + "Back");
        escape.btnBackToFaceHair = C<Button>(desk + "/Back");
        escape.btnBackToFaceMakeUp = C<Button>("Canvas/PiercingTattoMenu/Back");
        escape.btnBackToFacePiercing = C<Button>("Canvas/ShareMenu/Back");
        escape.btnLoadExit = C<Button>("Canvas/Load/Exit");
        escape.btnOptionsExit = C<Button>("Canvas/Options/Exit");
        escape.btnSharePictureExit = C<Button>("Canvas/ShareMenu/PictureExit");
        escape.btnShareTextExit = C<Button>("Canvas/ShareMenu/TextExit");
        escape.btnPopUpTemplateNo = C<Button>("Canvas/PopUpYesNo/No");
        escape.menuManger = C<MenuManager>("Canvas");
        escape.load = Go("Canvas/Load");
        escape.faceHairMenu = Go("Canvas/FaceHairMenu");
        escape.makeUpDesk = Go(desk);
        escape.piercingTatto = Go("Canvas/PiercingTattoMenu");
        escape.copyCommandHolder = copy;

        var ads = C<NativeManager>("Canvas");
        // The three prefab roots built at the end of BuildCanvas.
        ads.nativeCoverPrefab = C<NativeAdTest>("NativeAdCover");
        ads.nativeCoverPrefab2 = C<NativeAdTest>("NativeAdCover2");
        ads.nativeIconPrefab = C<NativeAdTest>("NativeAdIcon");
        // Starts as an empty list.
        ads.listScrollIems = new List<GameObject>();

        var popUp = C<PopUpYesNo>("Canvas/PopUpYesNo");
        popUp.textPitanje = C<Text>("Canvas/PopUpYesNo/Question");
        popUp.textBtnYes = C<Text>("Canvas/PopUpYesNo/Yes/Text");
        // The same Yes button whose listeners 1 to 6 were switched off in BuildCanvas.
        popUp.btnYes = C<Button>("Canvas/PopUpYesNo/Yes");
        C<PopUpInfo>("Canvas/PopUpInfo").textPitanje = C<Text>("Canvas/PopUpInfo/Text");

        var shareManager = C<ShareManager>("Canvas/ShareMenu");
        // ShareManager and FacebookManager both get the same ShareImage.
        shareManager.uiImgShare = C<Image>("Canvas/ShareMenu/ShareImage");
        shareManager.appLogo = Go("Canvas/ShareMenu/AppLogo");
        shareManager.inputShareText = C<InputField>("Canvas/ShareMenu/ShareText");
    }
}
