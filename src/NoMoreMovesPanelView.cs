/*
 * When enabled, fades the first child's image from 0.3 alpha to opaque at one alpha unit per
 * second. After 1.5 s it activates the parent's second child and hides itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class will manage the technical side of NoMoreMoves panel such as
/// enabling deactivation, fading effect.
/// </summary>
public class NoMoreMovesPanelView : MonoBehaviour {

    private void OnEnable() {
        print("NoMoreMoves panel enabled.");
        StartCoroutine(WaitAndEnableGameOverPanel());
        this.transform.GetChild(0).GetComponent<Image>().color = new Color(222f / 255, 222f / 255, 222f / 255, 0.3f);
    }

	void Update () {
		Color color = this.transform.GetChild(0).GetComponent<Image>().color;
        if(color.a < 1) {
            color.a += Time.deltaTime;
            this.transform.GetChild(0).GetComponent<Image>().color = color;
        }
	}

    IEnumerator WaitAndEnableGameOverPanel() {
        yield return new WaitForSeconds(1.5f);
        // Deactivating itself stops this coroutine and Update; the next OnEnable restarts both.
        this.transform.parent.GetChild(1).gameObject.SetActive(true);
        this.gameObject.SetActive(false);
    }
}
