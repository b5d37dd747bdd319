/// <summary>
/// The score, best score and coins that the score views and the session read and write.
/// </summary>
public interface IScoreModel
{
    int highscore { get; set; }
    int currentScore { get; set; }
    int coin { get; set; }
}
