/*
 * Generic base for scroll list entries. It wires the entry's Button so that a click runs the
 * subclass OnClick, plays the click sound and requests an ad with the key Click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public abstract class ScrollItem<T> : MonoBehaviour
{
    public T data;
    protected Button button;

    /// <summary>
    /// Because this is a static field of a generic class, each closed type such as
    /// ScrollItem&lt;SaveItem&gt; has its own copy.
    /// </summary>
    public static GameObject lastCenaPressed;

    // Abstract functions
    public abstract void OnClick();
    public abstract void SetData(object objData);
    public abstract void OnLanguageChange();
    public abstract void RefreshUnlockItemData();

    public void Start()
    {
        button = gameObject.GetComponent<Button>();
        ButtonSetup(button);
    }

    /// <summary>
    /// RemoveAllListeners drops only listeners added in code, so persistent Inspector listeners
    /// stay and are toggled by index below.
    /// </summary>
    protected void ButtonSetup(Button but)
    {
        but.onClick.RemoveAllListeners();
        but.onClick.AddListener(() => handleButton());
    }

    private void handleButton()
    {
        Debug.Log("Button pressed!");
        OnClick();
        SoundManager.PlayClick();

        ZenvirixCMS.Instance.ShowAd("Click");
        
    }

    public void setOnOnClickAction(int index)
    {
        button.onClick.SetPersistentListenerState(index,UnityEventCallState.RuntimeOnly);
    }

    public void setOffOnClickAction(int index)
    {
        button.onClick.SetPersistentListenerState(index, UnityEventCallState.Off);
    }

    public void ResetCenaAnimator()
    {
        Debug.Log("ResetCenaAnimator()");
    }
}
