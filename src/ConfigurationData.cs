/// <summary>
/// The game's rule settings: board size, explosion size, scores and combo timing.
/// </summary>
[System.Serializable]
public class ConfigurationData
{
    public int hexMapRange = 4;
    public int minAdjacentHexToExplosion = 5;
    public int baseScorePerHex = 10;
    public int scoreIncrementPerHex = 5;
    public int hexPlacementPoints = 1;
    public float comboMultiplier = 0.5f;
    public float maxComboDuration = 3f;
}
