using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class HexShape 
{
    // Variables
    public int id;
    public int percent;
    public List<Hex> hexes;

    // Constructers
    public HexShape()
    {     
        hexes = new List<Hex>();
    }

    // Functions
    // Add a new hex to the shape
    public void AddHex(Hex hex) 
    {
        hexes.Add(hex);
    }

    // Add a new hex to the shape with grouping
    public void AddHex(Hex hex, int group)
    {
        // Only Q and R are copied and the incoming hex is wrapped as a GroupedHex, so any group it
        // already had is replaced.
        hexes.Add(new GroupedHex(hex.Q, hex.R, group));
    }

    // Get amount of hexes that is placed adjacent to a specific hex in a shape
    public static int AdjacentHexCount(HexShape shape, Hex center)
    {
        // The center itself is skipped, so the count is 0 to 6 even when center is one of the
        // shape's hexes.
        int adjCounter = 0;

        foreach (Hex hex in shape.hexes)
        {
            if(hex.Equals(center)) continue;

            if (Hex.IsNeighbour(center, hex))
                adjCounter++;
        }

        return adjCounter;
    }

    // Get neighbours of a specific hex in a shape
    public static List<Hex> ShapeNeighbours(HexShape shape, Hex center)
    {
        List<Hex> neighbours = new List<Hex>();

        foreach (Hex hex in shape.hexes)
        {
            if (hex.Equals(center)) continue;

            if (Hex.IsNeighbour(center, hex))
                neighbours.Add(hex);
        }

        return neighbours;
    }

    public override string ToString()
    {
        string returnString = string.Empty;

        foreach (var hex in hexes)
            returnString += hex.ToString() + " - ";

        return returnString;
    }

    public string GetID()
    {
        return id.ToString();
    }

    // Static e.g that there is a logic that doesn't required a instance
    // Clones Shape without any group
    public static HexShape Clone(HexShape hexShape)
    {
        HexShape newShape = new HexShape();

        // Every element is cast to GroupedHex, so a shape holding a plain Hex throws
        // InvalidCastException here; the clone resets each group to 0.
        foreach (GroupedHex hex in hexShape.hexes)
        {
            newShape.AddHex(new GroupedHex(hex.Q, hex.R, 0));
        }

        newShape.id = hexShape.id;
        newShape.percent = hexShape.percent;

        return newShape;
    }

    /// <summary>
    /// Same as the ungrouped clone but stamps one group on every hex, so the whole copy takes a
    /// single colour.
    /// </summary>
    public static HexShape Clone(HexShape hexShape, int group)
    {
        HexShape newShape = new HexShape();

        foreach (GroupedHex hex in hexShape.hexes)
        {
            newShape.AddHex(new GroupedHex(hex.Q, hex.R, group));
        }

        newShape.id = hexShape.id;
        newShape.percent = hexShape.percent;

        return newShape;
    }
}
