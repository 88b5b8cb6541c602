/*
 * Maps the Escape key to a back action chosen by a string state. Other code sets StateToEscape as
 * screens open. Each frame, Update checks for Escape and, for a known state, does one of three
 * things: it invokes the onClick of that screen's back or close button as if it were clicked, asks
 * ZenvirixCMS to start the Exit action, or hides the copy holder. SetBackStateEscape restores the
 * state after a pop-up closes by checking which panel is still active.
 */
using UnityEngine;
using UnityEngine.UI;


public class EscapeButton : MonoBehaviour {

    private string _stateToEscape;

    public string StateToEscape
    {
        get
        {
            return _stateToEscape;
        }
        set
        {
            _stateToEscape = value;
        }
    }
    public Button btnBackToMainMenu;
    public Button btnBackToFaceMorf;
    public Button btnBackToFaceHair;
    public Button btnBackToFaceMakeUp;
    public Button btnBackToFacePiercing;

    public Button btnLoadExit;
    public Button btnOptionsExit;

    public Button btnSharePictureExit;
    public Button btnShareTextExit;
    public Button btnPopUpTemplateNo;

    public MenuManager menuManger;

    public GameObject load;
    public GameObject faceHairMenu;
    public GameObject makeUpDesk;
    public GameObject piercingTatto;
    public CopyComandHolder copyCommandHolder;

    // Use this for initialization
    void Start ()
    {
        // Runs once before the first Update, so any state assigned through StateToEscape before
        // Start is overwritten with exit.
        _stateToEscape = "exit";
    }



    // Update is called once per frame
    void Update ()
    {
		if(Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Radimo escape za " + _stateToEscape);

            // Each state maps to the button that leaves that screen, usually stepping back one
            // screen: faceHair invokes btnBackToFaceMorf and saveShare invokes
            // btnBackToFacePiercing. Unknown or null states fall to default and do nothing.
            switch (_stateToEscape)
            {
                case "exit":
                    ZenvirixCMS.Instance.ShowAd("Exit");
                    break;
                case "faceMorf":
                    // onClick.Invoke calls the button's listeners directly, whether or not the
                    // button is interactable or visible.
                    btnBackToMainMenu.onClick.Invoke();                    
                    break;
                case "faceHair":
                    btnBackToFaceMorf.onClick.Invoke();    
                    break;
                case "faceMakeUp":
                    btnBackToFaceHair.onClick.Invoke();    
                    break;
                case "facePiercing":
                    btnBackToFaceMakeUp.onClick.Invoke();    
                    break;
                case "saveShare":
                    btnBackToFacePiercing.onClick.Invoke();    
                    break;
                case "sharePicture":
                    btnSharePictureExit.onClick.Invoke();                    
                    break;
                case "shareText":
                    btnShareTextExit.onClick.Invoke();    
                    break;
                case "loadMenu":
                    btnLoadExit.onClick.Invoke();    
                    break;
                case "options":
                    btnOptionsExit.onClick.Invoke();    
                    break;
                case "popUpTemplate":                   
                    btnPopUpTemplateNo.onClick.Invoke();
                    break;
                case "copy":
                    copyCommandHolder.HideHolderComandCopy();
                    break;
                default:
                    break;
            }           
        }
	}

    /// <summary>
    /// Only the popUpTemplate state is changed. The first active panel in the order faceHairMenu,
    /// makeUpDesk, piercingTatto, load decides the new state, so with both faceHairMenu and load
    /// active it becomes faceHair. If none is active the state stays popUpTemplate.
    /// </summary>
    public void SetBackStateEscape()
    {
        switch (_stateToEscape)
        {
            case "popUpTemplate":
                if (faceHairMenu.activeSelf)                
                    _stateToEscape = "faceHair";
                else if (makeUpDesk.activeSelf)
                    _stateToEscape = "faceMakeUp";
                else if (piercingTatto.activeSelf)
                    _stateToEscape = "facePiercing";
                else if (load.activeSelf)
                    _stateToEscape = "loadMenu";                
                break;
            case "options":
                               
                break;
            default:
                
                break;
        }   
    }

}
