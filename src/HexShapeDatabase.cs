using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shapes that the slots offer. Shape 0 is a single hex; shape 1 is the tutorial's line of four.
/// Each shape has a percent chance, and the percents add up to 100.
/// </summary>
public class HexShapeDatabase : MonoBehaviour
{
    public static HexShapeDatabase instance;

    public List<HexShape> shapes = new List<HexShape>();

    void Awake()
    {
        instance = this;

        AddShape(10, 0, 0);
        // Hexes 0 and 1 touch the tutorial's green group, hexes 2 and 3 its red group
        AddShape(10, 1, -1, 0, 0, -1, 1, -2, 2);
        AddShape(20, 0, 0, 1, 0);
        AddShape(15, 0, 0, 1, 0, 2, 0);
        AddShape(15, 0, 0, 0, 1, 0, 2);
        AddShape(20, 0, 0, 1, 0, 0, 1);
        AddShape(10, 0, 0, 1, 0, 0, 1, 1, -1);
    }

    // Adds a shape from Q, R pairs; its id is its index
    private void AddShape(int percent, params int[] qr)
    {
        HexShape shape = new HexShape();
        shape.id = shapes.Count;
        shape.percent = percent;
        for (int i = 0; i < qr.Length; i += 2)
        {
            shape.AddHex(new Hex(qr[i], qr[i + 1]), 0);
        }
        shapes.Add(shape);
    }

    public HexShape GetShape(int id)
    {
        return HexShape.Clone(shapes[id]);
    }

    // A shape picked by its percent, all hexes in one random colour
    public HexShape GetRandomShape()
    {
        int pick = Random.Range(0, 100);
        foreach (HexShape shape in shapes)
        {
            if (pick < shape.percent)
                return HexShape.Clone(shape, HexColorDatabase.instance.GetRandomColor().groupNo);
            pick -= shape.percent;
        }
        return HexShape.Clone(shapes[0], HexColorDatabase.instance.GetRandomColor().groupNo);
    }
}
