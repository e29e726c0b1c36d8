/// <summary>
/// Answer a client sends to the host; travels over the network as its integer value.
/// </summary>
public enum ClientResponse
{
}
