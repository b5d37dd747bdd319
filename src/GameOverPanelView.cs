using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// This class has methods to configure game over panel based on data.
/// </summary>
public class GameOverPanelView : MonoBehaviour {

	public static GameOverPanelView instance;

	public TextMeshProUGUI highscoreText, currentScoreText;
	public TextMeshProUGUI newHighScoreText;

	private IScoreModel scoreModel;

	void Awake () {
		instance = this;
	}

	void OnEnable () {
		// The model is fetched on every enable. EnableGameOverScreen relies on this having run
		// first.
		scoreModel = ScoreManager.instance.scoreModel;
		highscoreText.text = scoreModel.highscore.ToString();
		currentScoreText.text = scoreModel.currentScore.ToString();

		// Child 3 is the continue option and child 4 is cancel-only, so the hierarchy's child
		// order must match.
		if (HexMap.instance.GetContinueChance() > 0) {
			this.transform.GetChild(3).gameObject.SetActive(true);
		} else {
			this.transform.GetChild(4).gameObject.SetActive(true); // OnlyCancel
		}

		// This text is only ever switched on here, so it stays visible on later enables.
		if (ScoreManager.instance.GetIsNewHighscore()) {
			newHighScoreText.gameObject.SetActive(true);
		}
	}

	void Start () {

	}

	void Update () {

	}

	/// <summary>
	/// This function is called by the "ContinuePlaying" button.
	/// It will show rewarded video for the player.
	/// </summary>
	public void OnContinue () {
		UnityAdsController.instance.ShowRewardedAd();
	}

	public void EnableGameOverScreen() {
        this.highscoreText.text = scoreModel.highscore.ToString();
        this.currentScoreText.text = scoreModel.currentScore.ToString();
        this.transform.GetChild(3).gameObject.SetActive(true);
    }

    public void ContinuePanelViewDisabler() {
        // Hides child 2 first, then this panel, then its parent.
        this.transform.GetChild(2).gameObject.SetActive(false);

        this.gameObject.SetActive(false);
        this.transform.parent.gameObject.SetActive(false);
    }
}
