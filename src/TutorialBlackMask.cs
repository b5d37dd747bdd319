/*
 * Swaps the tutorial overlay sprite by index and pushes its first child up and its second child
 * down by extraMaskOffset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialBlackMask : MonoBehaviour
{
    public List<Sprite> masks;
    public float extraMaskOffset;

    void Start()
    {
    }

    public void SetMask(int id)
    {
        GetComponent<Image>().sprite = masks[id];
        transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, extraMaskOffset);
        transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -extraMaskOffset);
    }
}
