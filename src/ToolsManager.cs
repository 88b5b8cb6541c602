/*
 * Shows at most one makeup tool model at a time and moves the tool holder to a default local
 * position for that tool and face side. Awake looks up five child objects by name. Start hides
 * them and builds the position tables, and CloseAll hides them all again and resets the current
 * index to Empty. SetTool and SetColor pick the tool from GlobalVariables.currentMode. SetColor
 * also tints the tool or shows the corrector, while SetStartColor only tints.
 */
using UnityEngine;

public class ToolsManager : MonoBehaviour
{
    /// <summary>
    /// The values double as indices into the position tables, so the order here must match theirs.
    /// Inside this class, Tool names this enum rather than the Tool component.
    /// </summary>
    public enum Tool
    {
        Empty,
        Lipsticker,
        Eyeshadow,
        Powder,
        Eyeliner
    }

    private GameObject lipstick;
    private GameObject powder;
    private GameObject eyeshadow;
    private GameObject eyeliner;
    private GameObject corrector;

    private int currentIndexTool;

    private Vector3[] listDefautPositionsLeft;
    private Vector3[] listDefautPositionsRight;

    private void Awake()
    {
        // Transform.Find returns null for a missing child, so a renamed child makes .gameObject
        // throw here.
        lipstick = transform.Find("Lipstick").gameObject;
        powder = transform.Find("Powder").gameObject;
        eyeshadow = transform.Find("Eyeshadow").gameObject;
        eyeliner = transform.Find("Eyeliner").gameObject;
        corrector = transform.Find("Corrector").gameObject;
    }

    // Use this for initialization
    private void Start()
    {
        CloseAll();

        // Entry 0 is the origin for Empty, and entries 1 to 4 follow the enum order Lipsticker,
        // Eyeshadow, Powder, Eyeliner. Only the Powder and Eyeliner entries differ between the
        // left and right tables.
        listDefautPositionsLeft = new Vector3[]
        {
            new Vector3(0f, 0f, 0f),
            new Vector3(38.3f, -2.27f, 11.115f),
            new Vector3(37.192f, 3.613f, 15.199f),
            new Vector3(40.138f, -5.937f, 16.583f),
            new Vector3(36.316f, 4.744f, 15.656f)
        };

        listDefautPositionsRight = new Vector3[]
        {
            new Vector3(0.0f, 0.0f, 0.0f),
            new Vector3(38.3f, -2.27f, 11.115f),

            new Vector3(37.192f, 3.613f, 15.199f),
            new Vector3(37.454f, -3.454f, 17.765f),
            new Vector3(37.897f, 4.854f, 15.932f)
        };
    }

    private void CloseAll()
    {
        Debug.Log("CloseAll");
        lipstick.SetActive(false);
        powder.SetActive(false);
        eyeshadow.SetActive(false);
        eyeliner.SetActive(false);
        corrector.SetActive(false);

        currentIndexTool = (int)Tool.Empty;
    }

    public void SetTool()
    {
        CloseAll();
        // A mode outside these four leaves every tool hidden and the index at Empty, so
        // SetDefultPosition then moves the holder to the origin.
        switch (GlobalVariables.currentMode)
        {
            case GlobalVariables.Mode.Usta:
                lipstick.SetActive(true);
                currentIndexTool = (int)Tool.Lipsticker;
                break;

            case GlobalVariables.Mode.Obrazi:
                powder.SetActive(true);
                currentIndexTool = (int)Tool.Powder;
                break;

            case GlobalVariables.Mode.Senka:
                eyeshadow.SetActive(true);
                currentIndexTool = (int)Tool.Eyeshadow;
                break;

            case GlobalVariables.Mode.Liner:
                eyeliner.SetActive(true);
                currentIndexTool = (int)Tool.Eyeliner;
                break;
        }

        SetDefultPosition();
    }

    /// <summary>
    /// Needs the tables built in Start. Example: with mode Obrazi the index is Powder (3), so on
    /// the left side the holder goes to (40.138, -5.937, 16.583) and on the right to (37.454,
    /// -3.454, 17.765).
    /// </summary>
    public void SetDefultPosition()
    {
        Vector3 deafentPosition;
        if (GlobalVariables.isLeftSide)
        {
            deafentPosition = listDefautPositionsLeft[currentIndexTool];
        }
        else
        {
            deafentPosition = listDefautPositionsRight[currentIndexTool];
        }

        transform.localPosition = deafentPosition;
    }

    public void SetColor(Color color)
    {
        CloseAll();
        // A fully transparent colour selects the corrector instead of a tool. The index stays
        // Empty and the holder is not moved here.
        if (color.a == 0)
        {
            corrector.SetActive(true);
        }
        else
        {
            Renderer tipRenderer;
            switch (GlobalVariables.currentMode)
            {
                case GlobalVariables.Mode.Usta:
                    tipRenderer = lipstick.GetComponent<MeshRenderer>();
                    // Tints only the first material slot, through the _Color property, before
                    // showing the tool.
                    tipRenderer.materials[0].SetColor("_Color", color);
                    lipstick.SetActive(true);
                    currentIndexTool = (int)Tool.Lipsticker;
                    break;

                case GlobalVariables.Mode.Obrazi:
                    tipRenderer = powder.GetComponent<MeshRenderer>();
                    tipRenderer.materials[0].SetColor("_Color", color);
                    powder.SetActive(true);
                    currentIndexTool = (int)Tool.Powder;
                    break;

                case GlobalVariables.Mode.Senka:
                    tipRenderer = eyeshadow.GetComponent<MeshRenderer>();
                    tipRenderer.materials[0].SetColor("_Color", color);
                    eyeshadow.SetActive(true);
                    currentIndexTool = (int)Tool.Eyeshadow;
                    break;

                case GlobalVariables.Mode.Liner:
                    tipRenderer = eyeliner.GetComponent<MeshRenderer>();
                    tipRenderer.materials[0].SetColor("_Color", color);
                    eyeliner.SetActive(true);
                    currentIndexTool = (int)Tool.Eyeliner;
                    break;
            }
        }
    }

    /// <summary>
    /// Sets the tip colour of the given tool without changing which tool is visible or the current
    /// index. Empty matches no case and does nothing.
    /// </summary>
    public void SetStartColor(Color color, Tool tool)
    {
        switch (tool)
        {
            case Tool.Lipsticker:
                lipstick.GetComponent<MeshRenderer>().materials[0].SetColor("_Color", color);
                break;

            case Tool.Powder:
                powder.GetComponent<MeshRenderer>().materials[0].SetColor("_Color", color);
                break;

            case Tool.Eyeshadow:
                eyeshadow.GetComponent<MeshRenderer>().materials[0].SetColor("_Color", color);
                break;

            case Tool.Eyeliner:
                eyeliner.GetComponent<MeshRenderer>().materials[0].SetColor("_Color", color);
                break;
        }
    }
}
