/*
 * Holds five colours keyed by tile group number and exposes them through a static instance set in
 * Awake, for lookup by group or a random pick.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The colours of the tile groups 1 to 5.
/// </summary>
public class HexColorDatabase : MonoBehaviour
{
    public static HexColorDatabase instance;

    public List<HexColor> colors = new List<HexColor>
    {
        new HexColor { groupNo = 1, color = new Color(66f / 255, 133f / 255, 244f / 255) },
        new HexColor { groupNo = 2, color = new Color(251f / 255, 188f / 255, 5f / 255) },
        new HexColor { groupNo = 3, color = new Color(234f / 255, 67f / 255, 53f / 255) },
        new HexColor { groupNo = 4, color = new Color(52f / 255, 168f / 255, 83f / 255) },
        new HexColor { groupNo = 5, color = new Color(171f / 255, 71f / 255, 188f / 255) }
    };

    void Awake()
    {
        // The last copy to wake becomes instance.
        instance = this;
    }

    public Color GetColor(int groupNo)
    {
        return colors.Find(c => c.groupNo == groupNo).color;
    }

    public HexColor GetRandomColor()
    {
        // Range excludes its upper bound, so the index runs from 0 to Count - 1, each entry
        // equally likely.
        return colors[Random.Range(0, colors.Count)];
    }
}
