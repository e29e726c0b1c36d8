/// <summary>
/// Request the host sends to a client; travels over the network as its integer value.
/// </summary>
public enum ServerRequest
{
    SendYourDeck
}
