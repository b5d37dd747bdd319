using System.Collections.Generic;

/// <summary>
/// A saved game: the coloured tiles, the score, the continue chance and the shapes in the slots.
/// </summary>
[System.Serializable]
public class Session
{
    public List<GroupedHex> hexesOnBoard = new List<GroupedHex>();
    public IScoreModel lastScore;
    public int continueChance;
    public List<HexShape> avaliableShapes = new List<HexShape>();
}
