/*
 * Exposes a booster toggle that can be switched on only while the player holds at least
 * requiredCoinAmount coins. ScoreManager calls OnCoinChange after each coin change.
 */
using UnityEngine;
using UnityEngine.UI;

public class LotusController : MonoBehaviour
{
    public static LotusController instance;

    [SerializeField]
    private bool isBoosterActive;

    public int requiredCoinAmount = 10;

    private void Awake()
    {
        instance = this;
    }

    void Start ()
    {
        OnCoinChange();
    }

	void Update ()
    {
		
	}

    public void OnLotusBoosterClick()
    {
        isBoosterActive = GetComponent<Toggle>().isOn;
    }

    public void OnCoinChange()
    {
        if (ScoreManager.instance.scoreModel.coin >= requiredCoinAmount)
        {
            GetComponent<Toggle>().interactable = true;
        }
        else
        {
            GetComponent<Toggle>().interactable = false;
        }

        // Every coin change, including the call from Start, also sets the toggle off.
        GetComponent<Toggle>().isOn = false;
    }

    public bool IsLotusBoosterActive()
    {
        return isBoosterActive;
    }
}
