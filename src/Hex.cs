/*
 * Hex grid coordinates in cube form, where the two-argument constructor keeps S as -(Q+R). Static
 * helpers step between neighbours, turn a cell into a 2D centre and corners, and list cells as a
 * filled area, a single ring or a spiral index. Equality compares Q and R only, so IsNeighbour and
 * any lookup by Hex match cells on those two values.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Hex
{
    public int Q;
    public int R;
    public int S;

    private static readonly float WIDTH_MULTIPLIER = Mathf.Sqrt(3) / 2;
    private static readonly float RADIUS = 1f;

    /// <summary>
    /// Unit steps indexed 0..5. Index 4 is (-1,1,0), the step the ring walks below use to move
    /// outward before circling with directions 0..5.
    /// </summary>
    public static readonly Hex[] DIRECTIONS = new[] { new Hex(1, 0, -1), new Hex(1, -1, 0), new Hex(0, -1, 1), new Hex(-1, 0, 1), new Hex(-1, 1, 0), new Hex(0, 1, -1) };

    public Hex(int q, int r)
    {
        this.Q = q;
        this.R = r;
        this.S = -(q + r);
    }

    public Hex(int q, int r, int s)
    {
        this.Q = q;
        this.R = r;
        this.S = s;
    }

    public Vector2 Position(bool pointyTop)
    {
        if (pointyTop)
        {
            float hexHeight = RADIUS * 2;
            float hexWidth = WIDTH_MULTIPLIER * hexHeight;
            float vertDist = hexHeight * 3 / 4;
            float horiDist = hexWidth;

            // Pointy-top layout with unit radius: x = sqrt(3)*(Q + R/2) and y = 1.5*R, so Hex(1,2)
            // sits at about (3.46, 3).
            return new Vector2(horiDist * (this.Q + this.R / 2f), vertDist * this.R);
        }
        else
        {
            float hexHeight = RADIUS * 2;
            float hexWidth = WIDTH_MULTIPLIER * hexHeight;
            float vertDist = hexHeight * 3 / 4;
            float horiDist = hexWidth;

            // The flat-top result is the pointy-top formula with x and y swapped.
            return new Vector2(vertDist * this.R, horiDist * (this.Q + this.R / 2f));
        }
    }

    public static Hex Direction(int direction)
    {
        if (direction < 0 || direction >= 6)
        {
            // Indices outside 0..5 give null rather than wrapping around.
            return null;
        }

        return DIRECTIONS[direction];
    }

    public static Hex Neighbor(Hex hex, int direction)
    {
        return(AddHex(hex, Direction(direction)));
    }

    public static bool IsNeighbour(Hex hex, Hex neighbor)
    {
        for (int i = 0; i < 6; i++)
        {
            if (neighbor.Equals(Neighbor(hex, i)))
            {
                return true;
            }
        }

        return false;
    }

    public static Hex AddHex(Hex a, Hex b)
    {
        // Built with the two-argument constructor, so S is recomputed from the summed Q and R.
        return new Hex(a.Q + b.Q, a.R + b.R);
    }

    public override string ToString()
    {
        return "(Q:" + Q + ", R:" + R + ", S:" + S + ")";
    }

    public string ToString2()
    {
        return Q + " " + R + " " + S;
    }
    public override bool Equals(object hex)
    {
        Hex other = hex as Hex;
        if (other == null)
            return false;

        return this.Q == other.Q && this.R == other.R;
    }

    public static Hex GetHexWithSpiralIndex(int index, int mapRange)
    {
        if (index == 0)
            return new Hex(0, 0);

        // The first loop finds the ring holding index. center ends as the cell count up to ring i
        // (7, 19, ...), total as the first index on ring i (1, 7, ...), and mapCenter steps
        // outward to that ring's start. For index 8 with mapRange 2 it stops at ring 2, starting
        // at (-2,2) with total 7, and one step in direction 0 returns (-1,2).
        int MapRangeIndex = 1;
        int center = 1;
        int total = 1;

        Hex mapCenter = new Hex(0, 0);

        for (int i = 1; i <= mapRange; i++)
        {
            center += i * 6;
            total += (i - 1) * 6;

            mapCenter = Neighbor(mapCenter, 4);

            if (index < center)
            {
                MapRangeIndex = i;
                break;
            }
        }

        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < MapRangeIndex; j++)
            {
                if (total == index)
                    return mapCenter;

                mapCenter = Neighbor(mapCenter, i);

                total++;
            }
        }

        // Returned when the ring walk reaches no matching index.
        return new Hex(-99, -99);
    }

    public static List<Hex> HexArea(Hex center, int range)
    {
        List<Hex> results = new List<Hex>();
        results.Add(center);

        if (range == 0)
        {
            return results;
        }

        // Ring k starts k steps from center in direction 4. Walking k steps in each of the six
        // directions comes back to that start and adds 6k cells, so range 2 gives 1 + 6 + 12 = 19
        // cells.
        Hex start = Neighbor(center, 4);

        for (int ring = 0; ring < range; ring++)
        {
            for (int dir = 0; dir < 6; dir++)
            {
                for (int i = 0; i <= ring; i++)
                {
                    start = Neighbor(start, dir);
                    results.Add(start);
                }
            }
            start = Neighbor(start, 4);
        }

        return results;
    }

    public static List<Hex> HexCircle(Hex center, int range)
    {
        List<Hex> results = new List<Hex>();

        if (range == 0)
        {
            results.Add(center);
            return results;
        }

        Hex start = center;
        for (int i = 0; i < range; i++)
        {
            start = Neighbor(start, 4);
        }

        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < range; j++)
            {
                start = Neighbor(start, i);
                results.Add(start);
            }
        }

        start = Neighbor(start, 4);

        return results;
    }

    public static Vector2 GetHexCorner(Hex root, int corner)
    {
        // Corner n lies at 60*(n + 0.5) degrees, so corner 0 is at 30 degrees. This matches the
        // pointy-top layout, since Position is called with true here.
        float angle_rad = 2 * Mathf.PI * (0.5f + corner) / 6f;
        Vector2 offset = new Vector2(RADIUS * Mathf.Cos(angle_rad), RADIUS * Mathf.Sin(angle_rad));
        return new Vector2(root.Position(true).x + offset.x , root.Position(true).y + offset.y);
    }

    public static List<Vector2> GetHexCorners(Hex root){
		List<Vector2> corners = new List<Vector2>();
		for(int i = 0; i < 6; i++){
			corners.Add(GetHexCorner(root, i));
		}
		return corners;
	}
}
