/*
 * Pairs a group number with the colour shown for it.
 */
using UnityEngine;

[System.Serializable]
public class HexColor
{
    public int groupNo;
    public Color color;
}
