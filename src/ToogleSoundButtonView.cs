using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class will handle the Sound toggle situations such as;
/// Enabling sound or disabling.
/// </summary>
public class ToogleSoundButtonView : MonoBehaviour {
    private void Start() {
        // Defaults to on when nothing is stored. Only OnToggle applies and saves the setting.
        GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("SoundToggle", 1) == 1;
    }

    public void OnToggle(Toggle toggle) {
        SoundController.instance.ToggleSound (toggle.isOn);
        PlayerPrefs.SetInt ("SoundToggle", (toggle.isOn == true ? 1 : 0));
    }
}
