/*
 * Moves the camera between fixed framing positions and a slider-driven zoom depth. AnimeMode reads
 * GlobalVariables.currentMode and isLeftSide, fires the matching Animator trigger and glides the
 * camera to one of seven preset positions over two seconds along animationCurve.
 * ChangeZoomDistance changes only the z coordinate, from slidZoom. Start must run before
 * AnimeMode, since Start builds the position table.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class CameraMove : MonoBehaviour
{
    public AnimationCurve animationCurve;
    public Slider slidZoom;
    private float startZoomPosition;
    private float endZoomPosition;

    private Vector3[] arrCameraPosition;
    public Animator animator;

    private void Start()
    {
        // For slider value v, z = -9.734 + 0.194 * v. So v = 0 gives -9.734, v = 1 gives -9.54 and
        // v = 0.5 gives -9.637.
        endZoomPosition = -9.734f;
        startZoomPosition = -9.54f;
        arrCameraPosition = new Vector3[7];
        // Entries 0 and 6 hold the same position. isLeftSide chooses between entries 2 and 3, and
        // between 4 and 5, with false picking the lower index.
        arrCameraPosition[0] = new Vector3(0f, 1.8597f, -9.9914f);
        arrCameraPosition[1] = new Vector3(0.019f, 1.79f, -9.66f);
        arrCameraPosition[2] = new Vector3(-0.01f, 1.87f, -9.69f);
        arrCameraPosition[3] = new Vector3(0.03f, 1.867f, -9.69f);
        arrCameraPosition[4] = new Vector3(-0.0065f, 1.82f, -9.714f);
        arrCameraPosition[5] = new Vector3(0.02f, 1.8f, -9.714f);
        arrCameraPosition[6] = new Vector3(0f, 1.8597f, -9.9914f);
    }

    public void ChangeZoomDistance()
    {
        transform.position = new Vector3(transform.position.x,
                                         transform.position.y,
                                         endZoomPosition - (endZoomPosition - startZoomPosition) * slidZoom.value);
    }

    public void AnimeMode()
    {
        // Modes not listed keep position 0 and the "default" trigger. Senka and Liner share the
        // same positions and triggers.
        Vector3 target = arrCameraPosition[0];
        string trigger = "default";
        switch (GlobalVariables.currentMode)
        {
            case GlobalVariables.Mode.Idle:
                trigger = "idle";
                break;
            case GlobalVariables.Mode.ShareIdle:
                target = arrCameraPosition[6];
                trigger = "shareIdle";
                break;
            case GlobalVariables.Mode.Usta:
                target = arrCameraPosition[1];
                trigger = "usta";
                break;
            case GlobalVariables.Mode.Senka:
                if (GlobalVariables.isLeftSide == false)
                {
                    target = arrCameraPosition[2];
                    trigger = "desniOci";
                }
                else
                {
                    target = arrCameraPosition[3];
                    trigger = "oci";
                }
                break;
            case GlobalVariables.Mode.Obrazi:
                if (GlobalVariables.isLeftSide == false)
                {
                    target = arrCameraPosition[4];
                    trigger = "desniObraz";
                }
                else
                {
                    target = arrCameraPosition[5];
                    trigger = "leviObraz";
                }
                break;
            case GlobalVariables.Mode.Liner:
                if (GlobalVariables.isLeftSide == false)
                {
                    target = arrCameraPosition[2];
                    trigger = "desniOci";
                }
                else
                {
                    target = arrCameraPosition[3];
                    trigger = "oci";
                }
                break;
            default:
                break;
        }

        animator.SetTrigger(trigger);
        // Stopping first cancels any move still running, so a new call restarts from the camera's
        // current position instead of two coroutines competing.
        StopCoroutine("Movement");
        StartCoroutine("Movement", target);
    }

    private IEnumerator Movement(Vector3 target)
    {
        float timer = 0.0f;
        float endTime = 2f;
        Vector3 startPosition = transform.position;
        while (timer < endTime)
        {
            // Progress is timer / 2 passed through animationCurve, so the curve's shape over 0 to
            // 1 sets the easing; Vector3.Lerp clamps the result to 0 to 1.
            transform.position = Vector3.Lerp(startPosition, target, animationCurve.Evaluate(timer / endTime));
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Editor aid: it projects screen point (100, 100) at the near plane into the world, forces z
    /// to -9 and draws a small yellow sphere there. It needs a Camera on this object.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Camera camera = GetComponent<Camera>();
        Vector3 center = camera.ScreenToWorldPoint(new Vector3(100, 100, camera.nearClipPlane));
        center = new Vector3(center.x, center.y, -9f);
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(center, 0.1f);
    }
}
