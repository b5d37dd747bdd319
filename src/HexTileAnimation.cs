/*
 * Flashes the attached HexTile white and then fades it to dark grey: Play starts a coroutine by
 * name, which advances the phase that Update reads every frame and later stops playback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HexTileAnimation : MonoBehaviour {
    private int animationPhase;
    private bool playing = false;
    public float t = 0;
    int speed = 5;
	
    void Update()
    {
        if (playing)
        {
            switch (animationPhase)
            {
                case 0:
                    GetComponent<HexTile>().SetColor(Color.white);
                    break;
                case 1:
                    GetComponent<HexTile>().SetColor(Color.Lerp(Color.white, new Color(80f/255, 80f/255, 80f/255), t));
                    break;
                default:
                    break;
            }
            // Real time ignores game speed: at speed 5, t reaches 1 after 0.2 real
            // seconds, and Lerp holds dark grey beyond that.
            t += Time.unscaledDeltaTime * speed;
        }
    }

    public void Play(string name)
    {
        playing = true;
        animationPhase = 0;
        // A coroutine named by string must be an IEnumerator method on this component, such as
        // Empty.
        StartCoroutine(name);
    }

    IEnumerator Empty()
    {
        // WaitForSeconds runs on scaled time, so multiplying by timeScale makes each wait about
        // 0.3 real seconds. At timeScale 2 it waits 0.6 scaled seconds.
        yield return new WaitForSeconds(0.3f * Time.timeScale);
        animationPhase = animationPhase + 1;
        // t kept growing during phase 0, so the fade would not start from white without this
        // reset.
        t = 0;
        yield return new WaitForSeconds(0.3f * Time.timeScale);
        // Update stops recolouring here, so the tile keeps its last colour.
        playing = false;
    }
}
