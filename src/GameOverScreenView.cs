using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class will enable the game over screen with a fade in effect.
/// </summary>
public class GameOverScreenView : MonoBehaviour {

    private void OnEnable() {
        // Show the continue panel
        print("Game over screen is enabled.");
        this.transform.GetChild(0).gameObject.SetActive(true);

        // Do fade in
        GetComponent<Image>().color = new Color(0, 0, 0, 0);
    }

    void Update () {
        Color color = GetComponent<Image>().color;
        // Alpha rises by 1 per second from 0 and stops at about 0.92, roughly a second; the last
        // frame may overshoot slightly.
        if (color.a < 0.92156863f) {
            color.a += Time.deltaTime;
            GetComponent<Image>().color = color;
        }
    }
}
