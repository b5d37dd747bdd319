using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class will enable the all Buttons to play sound when they are clicked.
/// </summary>
public class ButtonSoundView : MonoBehaviour {

    void Start() {
        // Without a Button on this object, no listener is added and no click sound plays.
        if (GetComponent<Button>()) {
            GetComponent<Button>().onClick.AddListener(PlayClickSound);
        }
    }

    void PlayClickSound() {
        SoundController.instance.PlaySFX((int)SoundController.SFX.ButtonTap);
    }
}
