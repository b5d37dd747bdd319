using UnityEngine;
using TMPro;

/// <summary>
/// This class configures main panel of the game. 
/// </summary>
public class MainPanelView : MonoBehaviour {

    public TextMeshProUGUI highscoreText;
    public TextMeshProUGUI starText;

    private IScoreModel scoreModel;

    void Start() {
        // Creates its own ScoreModel, which reads the stored best score and coins from
        // PlayerPrefs.
        scoreModel = new ScoreModel();
        highscoreText.text = scoreModel.highscore.ToString();
        starText.text = scoreModel.coin.ToString();
    }
}
