/// <summary>
/// PlayWithAI is the game against the computer, Multiplayer the game on the local network.
/// </summary>
public enum GameMode
{
    PlayWithAI,
    Multiplayer,
    stars
}
