using System.Collections.Generic;

/// <summary>
/// Card server answer: a status string ("success") and the changed player entries.
/// </summary>
public class RootObject
{
    public string status;
    public List<Payload> payload;
}

/// <summary>
/// One player entry of the card server answer; is_deleted is the string "true" for removed cards.
/// </summary>
public class Payload
{
    public string is_deleted;
}
