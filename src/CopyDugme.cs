/*
 * Animates one copy button: its reveal and idle clips, plus a LineRenderer with a scrolling
 * texture drawn between its current position and the position recorded at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CopyDugme : MonoBehaviour
{
    private Sprite spriteStopIdle;
    private Sprite spritePlayIdle;
    public Vector3 endPosition;
    private float offset = 0;
    private float scaleGlobal = 100;


    private void Start()
    {
        // Holds the reveal clip frozen at frame 0 until ShowHolderComandCopy plays it.
        endPosition = transform.position;
        GetComponent<Animation>()["CopyPaste in"].time = 0;
        GetComponent<Animation>()["CopyPaste in"].speed = 0;
        GetComponent<Animation>().Play("CopyPaste in");

        spriteStopIdle = transform.parent.parent.Find("Textura Dugmici_38").GetComponent<SpriteRenderer>().sprite;
        spritePlayIdle = transform.parent.parent.Find("Textura Dugmici_39").GetComponent<SpriteRenderer>().sprite;
    }

    public void PlayIdle(float time)
    {
        // time is a normalized fraction from 0 to 1, so callers can start each button at a random
        // phase.
        GetComponent<Animation>()["Idle copy"].normalizedTime = time;
        GetComponent<Animation>()["Idle copy"].speed = 1;
        GetComponent<Animation>().Play("Idle copy");
    }

    public void StopIdle()
    {
        GetComponent<Animation>()["Idle copy"].time = 0;
        GetComponent<Animation>()["Idle copy"].speed = 0;
        GetComponent<Animation>().Play("Idle copy");
    }

    public void EndEvent()
    {
        if (gameObject.GetComponent<Animation>()["CopyPaste in"].speed == 1)
        {
            PlayIdle(UnityEngine.Random.Range(0f, 1f));
        }
    }

    private void LateUpdate()
    {
        Vector3 initialPosition = transform.position;
        Vector3 finalPosition = endPosition;
        float distance = Vector3.Distance(initialPosition, finalPosition);
        float offsetSpeed = 0.9f / scaleGlobal;

        // The offset advances by 0.03 per frame and wraps at 1, so the scrolling speed depends on
        // frame rate.
        offset += 0.03f;
        if (offset > 1)
        {
            offset -= 1;
        }
        gameObject.GetComponent<LineRenderer>().material.mainTextureOffset = new Vector2(offset, 0);
        gameObject.GetComponent<LineRenderer>().material.mainTextureScale = new Vector2(distance * 1.5f * scaleGlobal, 1);

        // Both ends are pulled inward by about 0.009 units. With a distance of 0.5, the start
        // moves 0.018 of the gap. Lerp clamps t, so a zero distance simply leaves both points
        // together.
        initialPosition = Vector3.Lerp(initialPosition, finalPosition, offsetSpeed / distance);
        finalPosition = Vector3.Lerp(finalPosition, initialPosition, offsetSpeed / (distance - 0.1f / scaleGlobal));
        gameObject.GetComponent<LineRenderer>().SetPosition(0, initialPosition);
        gameObject.GetComponent<LineRenderer>().SetPosition(1, finalPosition);
    }
}
