/*
 * Keeps the high score and coin count cached in fields and saved in PlayerPrefs, while
 * currentScore lives only in memory.
 */
using UnityEngine;

[System.Serializable] 
public class ScoreModel : IScoreModel {

    const string HIGHSCORE = "highScore";
    const string COIN = "coin";

    private int _highScore;
    private int _coin;

    public int highscore {
        get {
            // A cached 0 counts as not loaded yet, so a stored value of zero is read from
            // PlayerPrefs again on every get.
            if(_highScore == 0) {
                _highScore = PlayerPrefs.GetInt (HIGHSCORE, 0);
            }

            return _highScore;
        }
        set {
            // A lower value is ignored; an equal or higher one is cached and saved.
            if (value < highscore) {
                return;
            }

            _highScore = value;
            PlayerPrefs.SetInt (HIGHSCORE, value);
        }
    }

    public int currentScore { get; set; }

    public int coin {
        get {
            if (_coin == 0) {
                _coin = PlayerPrefs.GetInt (COIN, 0);
            }

            return _coin;
        }
        set {
            _coin = value;
            PlayerPrefs.SetInt (COIN, value);
        }
    }
}
