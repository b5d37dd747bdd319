/*
 * Adds a group number to a hex, set when constructed or attached to an existing hex's coordinates.
 */
using UnityEngine;

[System.Serializable]
public class GroupedHex : Hex 
{
    // Variables
    public int group;

    // Constructers
    public GroupedHex(int q, int r, int group) : base(q, r)
    {
        this.group = group;
    }

    public GroupedHex(int q, int r, int s, int group) : base(q, r, s)
    {
        this.group = group;
    }

    // Static methods

    public static GroupedHex ConvertHexToGroupedHex(Hex hex, int group)
    {
        // Only Q and R are passed, so the two-argument Hex constructor sets the third coordinate.
        return new GroupedHex(hex.Q, hex.R, group);
    }
}
