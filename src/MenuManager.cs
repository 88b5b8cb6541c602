using UnityEngine;

/// <summary>
/// Plays the menus' open, close and single animations on their Animators.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public void PlayOpenAnimation(Animator animator)
    {
        animator.SetBool("IsOpen", true);
    }

    public void PlayStopAnimation(Animator animator)
    {
        animator.SetBool("IsOpen", false);
    }

    public void PlayReOpenAnimation(Animator animator)
    {
        animator.SetTrigger("ReOpen");
    }

    public void PlayOpenSingleAnimaton(Animator animator)
    {
        animator.SetTrigger("Open");
    }

    public void PlayStopSingleAnimaton(Animator animator)
    {
        animator.SetTrigger("Stop");
    }
}
