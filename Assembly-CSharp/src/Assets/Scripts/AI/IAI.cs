namespace Assets.Scripts.AI
{
    /// <summary>
    /// A computer opponent. AIManager gives it its player with InitAi, then on each of that
    /// player's turns opens the card and lets it pick a statistic.
    /// </summary>
    public interface IAI
    {
        void InitAi(AIManager aiManager, PlayerWithCard aiPlayerWaitCard);
        void OpenCard();
        void GetDataAndTakeAction();
        void Destroy();
    }
}
