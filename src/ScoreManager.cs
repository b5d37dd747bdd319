/*
 * Holds the score model and changes score and coins. AddScore runs points through the
 * ComboCounter, which also advances the combo, while AddScoreWithoutCombo adds them unchanged.
 * Each gain above zero spawns floating text at the DragController's position, and each coin change
 * tells LotusController to refresh its booster toggle. OnGUI redraws the three labels from the
 * model, and a coroutine chain spawns queued coin popups one at a time.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager instance;
    public IScoreModel scoreModel;

    #region UI References
    [Header("UI References")]
    public TextMeshProUGUI currentScoreText;
    public TextMeshProUGUI highestScoreText;
    public TextMeshProUGUI coinAmountText;
    public GameObject textAnimationPrefab;
    public GameObject coinPrefab;
    public Transform scoreParent;
    #endregion

    /// <summary>
    /// Set true once the high score is passed; nothing here clears it afterwards.
    /// </summary>
    private bool isNewHighscore;
    private ComboCounter comboCounter;
    private int remainingCoins;
    private bool coinAnimating;
    private float coinRespawnDelay = 0.2f;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        scoreModel = new ScoreModel();
        // ComboCounter must be on this same GameObject, since AddScore relies on it.
        comboCounter = GetComponent<ComboCounter>();
        isNewHighscore = false;
    }

    void Update()
    {
    }

    void OnGUI()
    {
        // scoreModel is created in Start, so any earlier frame skips the refresh.
        if (scoreModel != null)
        {
            currentScoreText.text = scoreModel.currentScore.ToString();
            highestScoreText.text = scoreModel.highscore.ToString();
            coinAmountText.text = scoreModel.coin.ToString();
        }

    }

    public void AddScoreWithoutCombo(int score)
    {
        scoreModel.currentScore += score;

        if (scoreModel.currentScore > scoreModel.highscore)
        {
            SetHighestScore(scoreModel.currentScore);
        }

        if (score > 0)
        {
            GameObject go = Instantiate(textAnimationPrefab, DragController.instance.GetTextAnimationPosition(), Quaternion.identity);
            go.transform.SetParent(scoreParent);
            go.GetComponent<ScoreTextUIAnimation>().SetPosition(scoreParent.parent, DragController.instance.GetTextAnimationPosition());
            go.GetComponent<ScoreTextUIAnimation>().SetText(score.ToString());
        }
    }

    public void AddScore(int score)
    {
        int comboScore = comboCounter.CalculatePoint(score);
        scoreModel.currentScore += comboScore;

        if (scoreModel.currentScore > scoreModel.highscore)
        {
            SetHighestScore(scoreModel.currentScore);
        }

        // The popup shows the combo-adjusted value, but it appears only when the raw score is
        // positive.
        if (score > 0)
        {
            GameObject go = Instantiate(textAnimationPrefab, DragController.instance.GetTextAnimationPosition(), Quaternion.identity);
            go.transform.SetParent(scoreParent);
            go.GetComponent<ScoreTextUIAnimation>().SetPosition(scoreParent.parent, DragController.instance.GetTextAnimationPosition());
            go.GetComponent<ScoreTextUIAnimation>().SetText(comboScore.ToString());
        }
    }

    public void SetHighestScore(int score)
    {
        scoreModel.highscore = score;
        highestScoreText.text = score.ToString();
        isNewHighscore = true;
    }

    public void AddCoin()
    {
        scoreModel.coin++;
        LotusController.instance.OnCoinChange();
    }

    public void AddCoin(int amount)
    {
        scoreModel.coin += amount;
        LotusController.instance.OnCoinChange();
    }

    public void SpendCoin(int amount)
    {
        if (scoreModel.coin >= amount)
        {
            scoreModel.coin -= amount;
            LotusController.instance.OnCoinChange();
        }
        else
        {
            // With too few coins the balance stays unchanged and the call only logs.
            Debug.LogError("Not enough Coin!");
        }
    }

    public bool GetIsNewHighscore()
    {
        return isNewHighscore;
    }

    public void AddRemainingCoin(int amount)
    {
        remainingCoins += amount;

        // coinAnimating means a chain is already running, so the new amount joins its queue
        // instead of starting a second chain.
        if (!coinAnimating)
        {
            RequestSpawnCoins();
        }
    }

    private void RequestSpawnCoins()
    {
        if (remainingCoins > 0)
        {
            if (!coinAnimating)
            {
                coinAnimating = true;
            }

            StartCoroutine(SpawnCoins());
        }

        // Reached after the last coin spawns and its delay passes, which ends the chain so the
        // next AddRemainingCoin starts a new one. AddRemainingCoin(3) spawns three coins 0.2 s
        // apart and clears the flag 0.2 s after the third.
        if (remainingCoins == 0)
        {
            coinAnimating = false;
        }
    }

    private IEnumerator SpawnCoins()
    {
        GameObject go = GameObject.Instantiate(coinPrefab);
        go.transform.SetParent(scoreParent);

        go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 300f);

        remainingCoins--;

        yield return new WaitForSeconds(coinRespawnDelay);

        RequestSpawnCoins();
    }
}
