/*
 * Describes a game participant identified by a uniqueId string. A Player is built from a network
 * config, as a randomly tagged bot, or empty for serialization. Equality depends only on that id.
 * A helper can also read a saved PNG profile picture into a texture.
 */
using System.IO;
using UnityEngine;

[System.Serializable]
public class Player {
    public int turnId;
    public string uniqueId;
    public CardView view;

    /// <summary>
    /// Values Used To Create The User
    /// </summary>
    public Sprite picture;
    public string playerName;
    public NetworkPlayerConfig networkPlayerConfig;

    public Player () { }

    public Player (NetworkPlayerConfig config) {
        this.uniqueId = config.vieID;
        this.playerName = config.playerName;
        this.networkPlayerConfig = config;
    }

    /// <summary>
    /// Range excludes its upper bound, so ids run from ID-100000 to ID99999. Two bots can draw the
    /// same number and would then compare equal.
    /// </summary>
    public static Player RandomPlayer () => new Player() { uniqueId = "ID" + UnityEngine.Random.Range(-100000, 100000), playerName = "BOT" };

    public override string ToString () {
        return string.Format("Name :{0} ,TurnId :{1} ", playerName, turnId);
    }

    private Texture2D LoadTextureToFile (string filename) {

        // Looks for persistentDataPath/ProfilePictures/filename.png. A missing folder or file
        // returns null instead of throwing.
        if (Directory.Exists(Application.persistentDataPath + "/ProfilePictures/") && File.Exists(Application.persistentDataPath + "/ProfilePictures/" + filename + ".png")) {

            byte[] tesxture = File.ReadAllBytes(Application.persistentDataPath + "/ProfilePictures/" + filename + ".png");
            // LoadImage replaces the 1x1 starting size with the decoded image's dimensions.
            Texture2D tex = new Texture2D(1, 1);
            tex.LoadImage(tesxture);
            return tex;
        }
        return null;
    }

    /// <summary>
    /// Players compare equal when their uniqueId strings match; name, turn order and other fields
    /// are ignored. A null Player equals only null.
    /// </summary>
    public static bool operator == (Player lhs, Player rhs) {
        if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null)) return ReferenceEquals(lhs, rhs);
        if (lhs.uniqueId == rhs.uniqueId) return true;
        return false;
    }

    public static bool operator != (Player lhs, Player rhs) {
        return !(lhs == rhs);
    }

}
