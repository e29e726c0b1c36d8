/// <summary>
/// Difficulty of the game against the computer, chosen in the settings.
/// </summary>
public enum GameDifficultyMode
{
    Easy,
    Medium,
    Hard
}
