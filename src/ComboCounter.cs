/*
 * Scores chained hits as a combo. Each CalculatePoint call scales the points by the current chain
 * length, raises the count and restarts a countdown, and Update ends the chain once no hit arrives
 * within comboDuration seconds. The label, progress bar size, colour and sound all grow with the
 * count. Ending a chain of two or more shows a splash sprite and pays the count in coins through
 * ScoreManager. Start replaces the serialized multiplier and duration with values from
 * Configurations.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public class ComboCounter : MonoBehaviour
{
    [SerializeField]
    private float lastComboTime;
    [SerializeField]
    private float comboCooldown;
    [SerializeField]
    private double comboMultiplier = 1;
    [SerializeField]
    private double comboDuration = 1;
    public int currentComboCount = 0;

    #region UI References
    [Header("UI References")]
    public TextMeshProUGUI comboMultiplierText;
    public Image progressBar;
    public List<Sprite> comboSplashImages = new List<Sprite>();
    public Color comboColor;
    public GameObject combosSplashPrefab;
    #endregion

    void Start()
    {
        comboMultiplier = Configurations.data.comboMultiplier;
        comboDuration = Configurations.data.maxComboDuration;
    }

    void Update()
    {

        if (currentComboCount > 0)
        {
            if ((Time.time - lastComboTime) > comboDuration)
            {
                EndCombo();
            }
            comboCooldown -= Time.deltaTime;
        }
    }

    void OnGUI()
    {
        if (currentComboCount > 0)
        {
            progressBar.fillAmount = comboCooldown / (float)comboDuration;
        }

    }


    public int CalculatePoint(int point)
    {
        // Uses the count before the increment, so the first hit scores plain points. With
        // multiplier 0.5 and two earlier hits, 10 points give (int)(10 * 2) = 20, and any fraction
        // is truncated.
        int totalPoint = (int)(point * (1 + comboMultiplier * currentComboCount));

        lastComboTime = Time.time;
        currentComboCount++;



        if (currentComboCount == 1)
        {
            SoundController.instance.PlaySFX(3);
        }
        else if (currentComboCount == 2)
        {
            SoundController.instance.PlaySFX(4);
        }
        else
        {
            SoundController.instance.PlaySFX(5);
        }

        if (currentComboCount > 0)
        {
            if (currentComboCount == 1)
            {
                comboMultiplierText.text = "Combo Chance";
            }
            else
            {
                comboMultiplierText.text = "Combo x" + comboMultiplier * currentComboCount + " points!";
            }
        }

        // The text grows 6 units and the bar 2 units taller per extra hit, so a count of 3 gives
        // font size 40 and bar height 9.
        comboMultiplierText.fontSize = 28 + (6 * (currentComboCount - 1));
        progressBar.rectTransform.sizeDelta = new Vector2(240f, 5 + 2 * (currentComboCount - 1));

        if (currentComboCount > 1)
        {
            comboMultiplierText.color = comboColor;
            progressBar.color = comboColor;
        }

        comboCooldown = (float)comboDuration;
        return totalPoint;
    }

    void EndCombo()
    {
        if (currentComboCount > 1)
        {
            // Picks the splash sprite for the count: count 2 uses entry 0 and count 3 uses entry
            // 1. Any count above the list size clamps to the last entry.
            int index = currentComboCount > comboSplashImages.Count ? comboSplashImages.Count : currentComboCount - 1;

            GameObject go = Instantiate(combosSplashPrefab, Vector3.zero, Quaternion.identity);
            go.transform.SetParent(ScoreManager.instance.scoreParent);
            go.GetComponent<Image>().sprite = comboSplashImages[index - 1];
            go.GetComponent<Image>().SetNativeSize();

            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -520f);

            ScoreManager.instance.AddCoin(currentComboCount);
            ScoreManager.instance.AddRemainingCoin(currentComboCount);

        }
        currentComboCount = 0;
        comboMultiplierText.text = string.Empty;
        progressBar.fillAmount = 0;

        comboMultiplierText.color = Color.white;
        progressBar.color = Color.white;
    }
}
