using System;

/// <summary>
/// A team's entry in the master game data, kept in GameData.teams under the team id.
/// </summary>
[Serializable]
public class FlagPayload
{
}
