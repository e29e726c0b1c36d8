/*
 * Holds one player's connection settings and converts them to and from JSON with Json.NET so they
 * can travel as one string; IsReference makes the serializer write $id and $ref markers so a
 * repeated reference stays one object.
 */
using Newtonsoft.Json;
using UnityEngine;
[System.Serializable]
[JsonObject(IsReference =true)]
public class NetworkPlayerConfig
{
    public string vieID;
    public string playerName;
    public int characterID;
    public NetworkPlayer networkPlayer;
    public bool isServer;

    public NetworkPlayerConfig(string playerName,NetworkPlayer player,int characterId,bool isServer)
    {
        characterID = characterId;
        this.playerName = playerName;
        networkPlayer = player;
        // vieID is a copy of the NetworkPlayer's guid taken at construction.
        vieID = networkPlayer.guid;
        this.isServer = isServer;
    }
    public string ToJson()
    {
        return JsonConvert.SerializeObject(this);
    }
    public static NetworkPlayerConfig ToObject(string data)
    {
        return JsonConvert.DeserializeObject<NetworkPlayerConfig>(data);
    }
}
