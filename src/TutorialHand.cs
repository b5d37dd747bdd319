/*
 * Animates a tutorial hand, either sliding between two positions or pulsing its scale, as chosen
 * by the animation field that the two setup methods set.
 */
using UnityEngine;

public class TutorialHand : MonoBehaviour
{
    public int animation;
    public Vector2 position1;
    public Vector2 position2;

    public Vector2 scale1;
    public Vector2 scale2;

    void Update()
    {
        if (animation == 1)
        {
            // t runs from 0 to 1.2 every 2.4 s of game time, and Lerp clamps values above 1, so
            // the hand rests at position2 for the last 0.4 s. With timeScale 0 it holds at
            // position1.
            transform.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(position1, position2, (Time.time * 0.5f % (1.2f)) * Time.timeScale);
        }
        else if (animation == 2)
        {
            // Unscaled time keeps the pulse going while the game is paused.
            transform.GetComponent<RectTransform>().localScale = Vector2.Lerp(scale1, scale2, Mathf.PingPong(Time.unscaledTime, 1));
        }
    }

    public void SlideAnimation(Vector2 p1, Vector2 p2)
    {
        animation = 1;
        position1 = p1;
        position2 = p2;
    }

    public void BounceAnimation(Vector2 p1)
    {
        animation = 2;
        position1 = p1;
        transform.GetComponent<RectTransform>().anchoredPosition = position1;
    }
}
