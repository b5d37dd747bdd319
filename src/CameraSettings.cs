using UnityEngine;

/// <summary>
/// Zooms the camera so that the whole board fits the width of the screen.
/// </summary>
public class CameraSettings : MonoBehaviour
{
    public static CameraSettings instance;

    void Awake()
    {
        instance = this;
    }

    // The view is 2 * range + 1 units wide; the shape slots sit range units above its bottom edge
    public void SetZoomByWidthOfHexMap(int range)
    {
        GetComponent<Camera>().orthographicSize = (2f * range + 1) * Screen.height / Screen.width;
    }
}
