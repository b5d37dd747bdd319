/*
 * Checks the rules behind the game features. Hex maths runs without a scene; board storage,
 * insertion, explosion and lotus scoring, shape picking, combos and coin spending run on a started
 * Game scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on: hex geometry, board lookups and insertion, shapes, scoring,
/// combos and coins.
/// </summary>
public class RuleTests : GameTest
{
    private static void AssertHex(int q, int r, Hex hex)
    {
        // Cube coordinates keep q + r + s = 0, so S must be -q-r.
        Assert.Equal(new Hex(q, r), hex);
        Assert.Equal(-q - r, hex.S);
    }

    [Fact]
    public void HexNeighboursFollowTheDirections()
    {
        // Direction 0 steps +1 in q, 5 steps +1 in r and 3 steps -1 in q; outside 0..5 there is no
        // direction, and Neighbor throws.
        AssertHex(1, 0, Hex.Neighbor(new Hex(0, 0), 0));
        AssertHex(0, 1, Hex.Neighbor(new Hex(0, 0), 5));
        AssertHex(-2, 3, Hex.Neighbor(new Hex(-1, 3), 3));
        Assert.True(Hex.IsNeighbour(new Hex(0, 0), new Hex(1, -1)));
        Assert.False(Hex.IsNeighbour(new Hex(0, 0), new Hex(2, -1)));
        Assert.Null(Hex.Direction(6));
        Assert.Throws<NullReferenceException>(() => Hex.Neighbor(new Hex(0, 0), -1));
    }

    [Fact]
    public void HexAreaAndCircleCounts()
    {
        for (int range = 0; range <= 3; range++)
        {
            List<Hex> area = Hex.HexArea(new Hex(1, -1), range);
            // A radius-r area holds 1 + 3r(r+1) distinct hexes, 19 for r = 2, and a ring holds 6r,
            // or only the centre at r = 0; distinct strings catch duplicates.
            Assert.Equal(1 + 3 * range * (range + 1), area.Select(h => h.ToString()).Distinct().Count());
            Assert.All(area, h => Assert.True(Distance(h, new Hex(1, -1)) <= range));
            List<Hex> ring = Hex.HexCircle(new Hex(1, -1), range);
            Assert.Equal(range == 0 ? 1 : 6 * range, ring.Select(h => h.ToString()).Distinct().Count());
            Assert.All(ring, h => Assert.Equal(range, Distance(h, new Hex(1, -1))));
        }
    }

    private static int Distance(Hex a, Hex b)
    {
        // Cube distance is the largest of the three coordinate differences.
        return Math.Max(Math.Abs(a.Q - b.Q), Math.Max(Math.Abs(a.R - b.R), Math.Abs(a.S - b.S)));
    }

    [Fact]
    public void SpiralIndexWalksRingsAndStopsPastTheRange()
    {
        // Index 0 is the centre, 1 to 6 walk ring 1 from (-1,1), and 7 opens ring 2 at (-2,2); 19
        // indexes cover radius 2 once, and any index past the range gives (-99,-99).
        AssertHex(0, 0, Hex.GetHexWithSpiralIndex(0, 2));
        AssertHex(-1, 1, Hex.GetHexWithSpiralIndex(1, 2));
        AssertHex(1, 0, Hex.GetHexWithSpiralIndex(3, 2));
        AssertHex(-2, 2, Hex.GetHexWithSpiralIndex(7, 2));
        string[] spiral = Enumerable.Range(0, 19).Select(i => Hex.GetHexWithSpiralIndex(i, 2).ToString()).ToArray();
        Assert.Equal(Hex.HexArea(new Hex(0, 0), 2).Select(h => h.ToString()).OrderBy(s => s), spiral.OrderBy(s => s));
        AssertHex(-99, -99, Hex.GetHexWithSpiralIndex(7, 1));
        AssertHex(-99, -99, Hex.GetHexWithSpiralIndex(19, 2));
    }

    [Fact]
    public void HexPositionsAndCorners()
    {
        Vector2 p = new Hex(1, 2).Position(true);
        // Pointy layout with size 1: x = √3·(q + r/2) = 2√3 and y = 1.5·r = 3 for (1,2).
        Assert.Equal(2 * Mathf.Sqrt(3), p.x, 4);
        Assert.Equal(3f, p.y, 4);
        Vector2 flat = new Hex(1, 2).Position(false);
        Assert.Equal(3f, flat.x, 4);
        Vector2 corner = Hex.GetHexCorner(new Hex(1, 2), 0);
        // Corner 0 lies at 30 degrees, (√3/2, 1/2) from the centre, and corner 1 lies straight up;
        // all six are one unit out.
        Assert.Equal(p.x + Mathf.Sqrt(3) / 2, corner.x, 4);
        Assert.Equal(p.y + 0.5f, corner.y, 4);
        List<Vector2> corners = Hex.GetHexCorners(new Hex(0, 0));
        Assert.Equal(6, corners.Count);
        Assert.Equal(1f, corners[1].y, 4);
        Assert.All(corners, c => Assert.Equal(1f, Mathf.Sqrt(c.x * c.x + c.y * c.y), 4));
    }

    [Fact]
    public void BoardStorageLookupsAndOffBoardCorners()
    {
        StartGame();
        for (int q = -4; q <= 4; q++)
            for (int r = -4; r <= 4; r++)
            {
                // The board keeps |q|, |r| and |q+r| at most 4; other cells are null, as is (2,3),
                // whose s is -5.
                if (Math.Abs(q + r) > 4)
                {
                    Assert.Null(Map.GetHexTile(q, r));
                    continue;
                }
                AssertHex(q, r, Map.GetHexTile(q, r).GetHex());
                Assert.Same(Map.GetHex(q, r), Map.GetHexTile(new Hex(q, r)).GetHex());
            }
        Assert.Null(Map.GetHexTile(5, 0));
        Assert.Null(Map.GetHexTile(0, -5));
        Assert.Null(Map.GetHex(-5, 0));
        Assert.Null(Map.GetHexTile(new Hex(2, 3)));
    }

    [Fact]
    public void ShapeThatOverlapsOrLeavesTheBoardChangesNothing()
    {
        StartGame();
        // (2,0) is taken, so the line fails at (0,0) and (1,0) and leaves the board at (3,0);
        // failed inserts, checks and ghosts change no tile and score nothing.
        Fill(1, 2, 0);
        HexShape line = HexShape.Clone(HexShapeDatabase.instance.shapes[3], 4);
        Map.InsertShape(line, Tile(0, 0));
        Assert.False(Map.InsertShapeBool(line, Tile(3, 0)));
        Assert.False(Map.IsShapeInsertable(line, Tile(1, 0)));
        Map.DrawHexShapeGhost(line, Tile(1, 0));
        Assert.Empty(Map.GetGhostTiles());
        Assert.Empty(Map.GetLastInsertedHexShape());
        Assert.Equal(new[] { 0, 1, 0 }, new[] { Group(0, 0), Group(2, 0), Group(3, 0) });
        Assert.Equal(0, Score.scoreModel.currentScore);

        // At (-1,1) the line covers (-1,1), (0,1) and (1,1), all free, for one point per hex.
        Assert.True(Map.IfInsertShape(line, Tile(-1, 1)));
        Map.InsertShape(line, Tile(-1, 1));
        Assert.Equal(3, Map.GetLastInsertedHexShape().Count);
        Assert.Equal(3, Score.scoreModel.currentScore);
    }

    [Fact]
    public void ExplosionAndLotusScores()
    {
        StartGame();
        Fill(2, -3, 0, -2, 0, -1, 0, 0, 0, 1, 0, 2, 0, 3, 0);
        Map.ExplodeHexTile(Tile(0, 0));
        // Exploding inside a row of seven scores 85; the lotus on the three-hex cluster adds 45
        // and empties (1,0).
        Assert.Equal(70 + 5 + 10, Score.scoreModel.currentScore);

        Fill(3, 0, 0, 1, 0, 0, 1);
        Map.ExplodeLotus(Tile(0, 0));
        Assert.Equal(85 + 0 + 5 + 10 + 30, Score.scoreModel.currentScore);
        Assert.Equal(0, Group(1, 0));
    }

    [Fact]
    public void ShapeClonesAndAdjacency()
    {
        HexShape shape = new HexShape();
        shape.AddHex(new Hex(0, 0), 2);
        shape.AddHex(new Hex(1, 0), 3);
        shape.AddHex(new Hex(0, 1), 3);
        shape.id = 5;
        // Clone without a colour sets every hex to 0 and with one recolours them all; both keep
        // the id and leave the source unchanged.
        Assert.All(HexShape.Clone(shape).hexes, h => Assert.Equal(0, ((GroupedHex)h).group));
        Assert.All(HexShape.Clone(shape, 4).hexes, h => Assert.Equal(4, ((GroupedHex)h).group));
        Assert.Equal(5, HexShape.Clone(shape).id);
        Assert.Equal(2, ((GroupedHex)shape.hexes[0]).group);

        // Only shape hexes count: (0,0) touches (1,0) and (0,1), and so does (1,1) through its
        // (0,-1) and (-1,0) steps.
        Assert.Equal(2, HexShape.AdjacentHexCount(shape, new Hex(0, 0)));
        Assert.Equal(2, HexShape.AdjacentHexCount(shape, new Hex(1, 1)));
        Assert.Equal(0, HexShape.AdjacentHexCount(shape, new Hex(3, 3)));

        shape.AddHex(new Hex(2, 0));
        // AddHex without a colour adds a plain Hex, which the cast in Clone rejects.
        Assert.Throws<InvalidCastException>(() => HexShape.Clone(shape));
    }

    [Fact]
    public void ShapeDatabasePicksByPercentInOneColour()
    {
        StartGame();
        // Percents total 100; shape 0 is one hex, shape 1 fits at (0,0), and every random pick has
        // one colour from 1 to 5.
        Assert.Equal(100, HexShapeDatabase.instance.shapes.Sum(s => s.percent));
        Assert.Single(HexShapeDatabase.instance.GetShape(0).hexes);
        HexShape tutorial = HexShapeDatabase.instance.GetShape(1);
        Assert.True(Map.IsShapeInsertable(tutorial, Tile(0, 0)));
        for (int i = 0; i < 20; i++)
        {
            HexShape shape = HexShapeDatabase.instance.GetRandomShape();
            Assert.Single(shape.hexes.Select(h => ((GroupedHex)h).group).Distinct());
            Assert.InRange(((GroupedHex)shape.hexes[0]).group, 1, 5);
        }
    }

    [Fact]
    public void ComboBonusUsesCountBeforeStepAndSplashFollowsLength()
    {
        StartGame();
        ComboCounter combo = Score.GetComponent<ComboCounter>();
        // The bonus uses the count before each step: 10, 15, then 20 for three calls of 10.
        Assert.Equal(new[] { 10, 15, 20 }, new[] { combo.CalculatePoint(10), combo.CalculatePoint(10), combo.CalculatePoint(10) });
        // Each ended combo picks its splash by length (three gives splash1, two splash0, five
        // splash2) and pays coins adding up to 3 + 2 + 5.
        Commands.Wait(3.2f);
        Assert.Equal("splash1", Score.scoreParent.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite.name);

        combo.CalculatePoint(10);
        combo.CalculatePoint(10);
        Commands.Wait(3.2f);
        Assert.Equal("splash0", Score.scoreParent.Cast<Transform>().Last(t => t.name == "ComboSplash(Clone)").GetComponent<UnityEngine.UI.Image>().sprite.name);

        for (int i = 0; i < 5; i++) combo.CalculatePoint(10);
        Commands.Wait(3.2f);
        Assert.Equal("splash2", Score.scoreParent.Cast<Transform>().Last(t => t.name == "ComboSplash(Clone)").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal(3 + 2 + 5, Score.scoreModel.coin);
    }

    [Fact]
    public void BestScoreNeverDrops()
    {
        ScoreModel model = new ScoreModel();
        // A lower best is ignored, and a new model reads back the kept 50.
        model.highscore = 50;
        model.highscore = 20;
        Assert.Equal(50, model.highscore);
        Assert.Equal(50, new ScoreModel().highscore);
    }

    [Fact]
    public void SpendingMoreCoinsThanHeldChangesNothing()
    {
        PlayerPrefs.SetInt("coin", 3);
        StartGame();
        // Spending more than is held keeps the coins and logs a message; spending exactly all of
        // them saves 0.
        Score.SpendCoin(5);
        Assert.Equal(3, Score.scoreModel.coin);
        Assert.Contains("Not enough Coin!", output.ToString());
        Score.SpendCoin(3);
        Assert.Equal(0, PlayerPrefs.GetInt("coin"));
    }
}
