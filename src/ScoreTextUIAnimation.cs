using UnityEngine;
using TMPro;

/// <summary>
/// A score pop-up: it shows over a point of the board, rises, fades and is gone in a second.
/// </summary>
public class ScoreTextUIAnimation : MonoBehaviour
{
    public float lifeTime = 1f;
    public float riseSpeed = 100f;

    void Start()
    {
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        GetComponent<RectTransform>().anchoredPosition += new Vector2(0f, riseSpeed * Time.deltaTime);

        Color color = GetComponent<TextMeshProUGUI>().color;
        color.a -= Time.deltaTime / lifeTime;
        GetComponent<TextMeshProUGUI>().color = color;
    }

    public void SetText(string text)
    {
        GetComponent<TextMeshProUGUI>().text = text;
    }

    // Places the pop-up over the world point, measured from the canvas' centre on the screen
    public void SetPosition(Transform canvas, Vector3 worldPoint)
    {
        GetComponent<RectTransform>().anchoredPosition = Camera.main.WorldToScreenPoint(worldPoint) - canvas.position;
    }
}
