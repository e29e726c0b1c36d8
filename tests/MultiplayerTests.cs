using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TAG.LocalNetwork.Peer2Peer;
using UnityEngine;
using Xunit;

/// <summary>
/// Matches on the local network (127.0.0.1) between this process, the scene of TestGame, and
/// example programs started as child processes, each with its own saved data and typed commands
/// on its standard input. The peers take turns of half a second of game time, so their clocks
/// keep together; each player tries its Runs stat whenever its card lets it.
/// </summary>
public class MultiplayerTests : IDisposable
{
    const string Wait = "wait 0.5";
    /// <summary>The game's ports are fixed, so one such test at a time on this machine, whatever
    /// test run it belongs to.</summary>
    readonly FileStream machineLock = Lock();
    readonly List<Peer> children = new List<Peer>();
    /// <summary>The player of this process.</summary>
    string here;

    /// <summary>An example program, its output lines read as they come.</summary>
    class Peer
    {
        public readonly string name;
        readonly List<string> output = new List<string>();
        readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        readonly Process process;
        int sent, echoed;

        public Peer(string name, string dataPath)
        {
            this.name = name;
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "exec \"" + typeof(GameScene).Assembly.Location + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            start.Environment["UNITY_PERSISTENT_DATA_PATH"] = dataPath;
            process = Process.Start(start);
            process.OutputDataReceived += (sender, e) => { if (e.Data != null) lines.Add(e.Data); };
            process.BeginOutputReadLine();
        }

        /// <summary>Sends a command; returns once the one before it is done (the program echoes
        /// a command as it starts it).</summary>
        public void Send(string command)
        {
            process.StandardInput.WriteLine(command);
            sent++;
            while (echoed < sent)
            {
                Assert.True(lines.TryTake(out string line, 60000), name + " stopped answering");
                Read(line);
            }
        }

        void Read(string line)
        {
            output.Add(line);
            if (line.StartsWith("> ")) echoed++;
        }

        /// <summary>Every line so far.</summary>
        public List<string> Lines
        {
            get
            {
                while (lines.TryTake(out string line)) Read(line);
                return output;
            }
        }

        public bool Saw(string text) { return Lines.Any(x => x.Contains(text)); }

        /// <summary>Its turn was told two seconds ago (its card is up) and no round is won since.</summary>
        public bool CardUp()
        {
            int told = Lines.FindLastIndex(IsTurnLine);
            return told >= 0 && output[told].EndsWith(" " + name + " to choose") && output.Skip(told).Count(x => x.StartsWith("> ")) >= 4;
        }

        public bool Gone { get { return process.HasExited; } }

        public void Quit()
        {
            if (process.HasExited) return;
            process.StandardInput.WriteLine("quit");
            if (!process.WaitForExit(10000)) process.Kill();
        }
    }

    /// <summary>A new player with an ODI deck of five cards, the ones with most runs when strong,
    /// else the fewest, and POOR with 50 coins; its saved data's folder.</summary>
    static string NewPlayer(string name, bool strong = false)
    {
        TestGame.Start();
        TestGame.Do("type NameInput " + name);
        TestGame.Do("click OkButton");
        if (name == "POOR")
        {
            CardDatabase.instance.Coins = 50;
            CardDatabase.instance.SaveOtherGameData();
        }
        IEnumerable<CricketPlayer> odi = GameData.Instance.allCards.Where(x => x.matchType == MatchType.ODI).OrderBy(x => x.runs);
        foreach (CricketPlayer card in (strong ? odi.Reverse() : odi).Take(5))
        {
            CardDatabase.instance.MyCards.Add(card);
            CardDatabase.instance.AddCardToMyDeck(card, MatchType.ODI);
        }
        CardDatabase.instance.SaveMyCards();
        CardDatabase.instance.SaveGameDeckChanges();
        return Application.persistentDataPath;
    }

    void Child(string name, bool strong)
    {
        children.Add(new Peer(name, NewPlayer(name, strong)));
    }

    /// <summary>Half a second for everyone: each child does its command, this peer its own.</summary>
    void Turn(string mine = Wait, Func<Peer, string> theirs = null)
    {
        foreach (Peer peer in children.Where(x => !x.Gone))
            peer.Send(theirs == null ? Wait : theirs(peer));
        TestGame.Do(mine);
    }

    void TurnsUntil(Func<bool> done, float seconds, Func<string> mine = null, Func<Peer, string> theirs = null)
    {
        for (float t = 0; !done(); t += 0.5f)
        {
            Assert.True(t < seconds, "not done in " + seconds + " s of game time");
            Turn(mine == null ? Wait : mine(), theirs);
        }
    }

    static bool IsTurnLine(string line) { return line.Contains(" to choose") || line.Contains(" winner : "); }

    /// <summary>On its turn a player picks Runs once its card is up.</summary>
    static string PickRuns(string player)
    {
        string told = TestGame.Log.LastOrDefault(IsTurnLine);
        bool cardUp = told != null && told.EndsWith(" " + player + " to choose") && GameObject.Find(player + "/CardData/Runs") != null;
        return cardUp ? "click " + player + "/CardData/Runs" : Wait;
    }

    static string PickRuns(Peer peer)
    {
        return peer.CardUp() ? "click " + peer.name + "/CardData/Runs" : Wait;
    }

    /// <summary>One player does the command while the others wait.</summary>
    void Does(string player, string command)
    {
        if (player == here)
            Turn(command);
        else
            Turn(Wait, peer => peer.name == player ? command : Wait);
    }

    List<string> LogOf(string player) { return player == here ? TestGame.Log : children.Single(x => x.name == player).Lines; }

    /// <summary>
    /// Starts a match of the given players, new ones with a five card ODI deck (STRONG's with the
    /// most runs): the first hosts, the others join one by one; this process plays the first when
    /// hostHere, else the second.
    /// </summary>
    void StartMatch(bool hostHere, params string[] names)
    {
        Join(hostHere, names);
        TurnsUntil(() => names.All(x => LogOf(x).Any(line => line.StartsWith("Game start"))), 10);
    }

    /// <summary>The first of the players hosts a game of the first room, the others join it.</summary>
    void Join(bool hostHere, params string[] names)
    {
        here = hostHere ? names[0] : names[1];
        foreach (string name in names.Where(x => x != here))
            Child(name, name == "STRONG");
        NewPlayer(here);
        foreach (string command in new[] { "click PlayButton", "wait 3", "click MultiPlayerButton", "wait 3" })
            Turn(command, peer => command);

        Does(names[0], "click HostButton");
        Does(names[0], "wait 1");
        if (names.Length > 2)
            Does(names[0], "click " + names.Length + "PlayersButton");
        Does(names[0], "click NextButton");
        foreach (string joiner in names.Skip(1))
        {
            int seen = LogOf(joiner).Count;
            Does(joiner, "click RefreshButton");
            TurnsUntil(() => LogOf(joiner).Skip(seen).Any(x => x.StartsWith("Server found")), 10);
            Does(joiner, "click Server_1");
        }
    }

    static FileStream Lock()
    {
        string path = Path.Combine(Path.GetTempPath(), "cricket-card-game-network.lock");
        for (int tries = 0; ; tries++)
        {
            try { return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
            catch (IOException) when (tries < 3000) { Thread.Sleep(100); }
        }
    }

    public void Dispose()
    {
        try
        {
            foreach (Peer peer in children)
                peer.Quit();
            MultiPlayerManager.instance.Disconnect();
            Engine.Clear();
        }
        finally
        {
            machineLock.Dispose();
        }
    }

    static string LastLine(List<string> log, string text) { return log.LastOrDefault(x => x.Contains(text)); }

    /// <summary>A turn was told after the last line with the marker.</summary>
    static bool ToldAfter(List<string> log, string marker)
    {
        int at = log.FindLastIndex(x => x.Contains(marker));
        return at >= 0 && log.Skip(at).Any(x => x.Contains(" to choose"));
    }

    static int Told(List<string> log) { return log.Count(x => x.Contains(" to choose")); }

    static PopUpMediator PopUp { get { return UIManager.instance.currentPopups.LastOrDefault(); } }

    [Fact]
    public void TwoPlayersPlayAMatchToTheResultScreen()
    {
        StartMatch(true, "HOST", "JOINER");
        Peer joiner = children[0];
        Assert.True(Network.isServer);
        Assert.Equal(new[] { "HOST", "JOINER" }, GameManager.instance.players.Select(x => x.player.playerName).OrderBy(x => x));

        TurnsUntil(() => UnityEngine.Object.FindObjectOfType<GameOverView>() != null && joiner.Saw("Game over"), 120,
            () => PickRuns("HOST"), PickRuns);

        Assert.Equal(LastLine(TestGame.Log, "First turn"), LastLine(joiner.Lines, "First turn"));
        Assert.Equal(LastLine(TestGame.Log, "Game over"), LastLine(joiner.Lines, "Game over"));
        Assert.Equal(5, GameManager.instance.players.Sum(x => x.numberOfRoundWins));
    }

    /// <summary>
    /// Here a client: its round ends on its screen, but the next turn waits for the server's word.
    /// When the host leaves, the match ends with the disconnect pop-up.
    /// </summary>
    [Fact]
    public void OnlyTheServerMovesTheTurn()
    {
        StartMatch(false, "HOST", "JOINER");
        Peer host = children[0];
        Assert.False(Network.isServer);
        TurnsUntil(() => TestGame.Log.Any(x => x.StartsWith("Round 1 winner")), 30, () => PickRuns("JOINER"), PickRuns);

        TestGame.Do("wait 15");
        Assert.Equal(0, GameManager.instance.currentTrunIndex);
        Assert.DoesNotContain(TestGame.Log, x => x.StartsWith("Round 2 of"));

        TurnsUntil(() => TestGame.Log.Any(x => x.StartsWith("Round 2 of")) && host.Saw("Round 2 of"), 15);
        Assert.Equal(1, GameManager.instance.currentTrunIndex);
        Assert.Equal(LastLine(host.Lines, "Round 2 of"), LastLine(TestGame.Log, "Round 2 of"));

        host.Quit();
        TestGame.Do("wait 1");
        Assert.Equal("DISCONNECTED FROM SERVER", PopUp.msgText.text);
    }

    /// <summary>
    /// No one picks: the server's turn timer gives the turn to the next player, on every peer, and
    /// no round is counted. When the other player leaves, the match ends with the pop-up.
    /// </summary>
    [Fact]
    public void ATurnTimeoutPassesToTheNextActivePlayer()
    {
        StartMatch(true, "HOST", "JOINER");
        Peer joiner = children[0];
        TurnsUntil(() => TestGame.Log.Any(x => x.StartsWith("Round 1 of")), 10);
        string first = LastLine(TestGame.Log, "Round 1 of");

        TurnsUntil(() => LastLine(TestGame.Log, "Round 1 of") != first && LastLine(joiner.Lines, "Round 1 of") != first, 20);
        string next = first.EndsWith("HOST to choose") ? "JOINER to choose" : "HOST to choose";
        Assert.EndsWith(next, LastLine(TestGame.Log, "Round 1 of"));
        Assert.EndsWith(next, LastLine(joiner.Lines, "Round 1 of"));
        Assert.Contains("Skip turn time out:)", TestGame.Log);
        Assert.True(joiner.Saw("Skip turn time out:)"));
        Assert.Equal(0, GameManager.instance.currentTrunIndex);

        joiner.Quit();
        TestGame.Do("wait 1");
        Assert.Equal("OTHER PLAYER DISCONNECTED", PopUp.msgText.text);
    }

    /// <summary>
    /// Of three players the one with the strongest cards leaves: the other two play on, and the
    /// rounds are won among them.
    /// </summary>
    [Fact]
    public void ALeavingPlayerIsDroppedFromTheComparison()
    {
        StartMatch(true, "HOST", "JOINER", "STRONG");
        Peer joiner = children[0], strong = children[1];
        TurnsUntil(() => TestGame.Log.Any(x => x.StartsWith("Round 1 of")), 10);

        strong.Quit();
        // The table is cleared first; the server tells the turn again once the player is gone.
        TurnsUntil(() => ToldAfter(TestGame.Log, "Skip turn for disconnected player") && Told(joiner.Lines) == Told(TestGame.Log), 10);
        TurnsUntil(() => TestGame.Log.Any(x => x.StartsWith("Round 2 winner")) && joiner.Saw("Round 2 winner"), 60,
            () => PickRuns("HOST"), PickRuns);

        Assert.Null(PopUp);
        Assert.True(joiner.Saw("remove player :)"));
        Assert.Equal(new[] { "HOST", "JOINER" }, GameManager.instance.players.Where(x => x.IsPlayerActive).Select(x => x.player.playerName).OrderBy(x => x));
        Assert.DoesNotContain(TestGame.Log.Concat(joiner.Lines), x => x.Contains("winner : STRONG"));
    }

    /// <summary>
    /// A joiner whose coins don't cover the room's stake is turned away with the pop-up, and the
    /// host waits for another player.
    /// </summary>
    [Fact]
    public void AJoinerWithoutTheStakeIsTurnedAway()
    {
        Join(false, "HOST", "POOR");
        Peer host = children[0];
        TurnsUntil(() => PopUp != null && host.Saw("OnPlayerDisconnected"), 10);
        Does("HOST", "show");

        Assert.Equal(Constants.YOU_DONT_HAVE_ENOUGH_COINS, PopUp.msgText.text);
        Assert.True(host.Saw("PLAYERS 1/2"));
        Assert.DoesNotContain(TestGame.Log.Concat(host.Lines), x => x.StartsWith("Game start"));
    }

    /// <summary>
    /// The server search hears every server that answers the broadcast, not only the first.
    /// </summary>
    [Fact]
    public void TheServerSearchHearsEveryServerThatAnswers()
    {
        NewPlayer("JOINER");
        List<string> found = new List<string>();
        NetworkManager.OnNetworkServerFound told = server => found.Add(server.name);
        NetworkManager.onServerFound += told;
        try
        {
            foreach (string command in new[] { "click PlayButton", "wait 3", "click MultiPlayerButton", "wait 3", "click RefreshButton" })
                TestGame.Do(command);
            int port = ((IPEndPoint)NetworkManager.Instance.clientUDP.Client.LocalEndPoint).Port;
            using (UdpClient servers = new UdpClient())
                foreach (string name in new[] { "ANN", "BOB" })
                    servers.Send(Encoding.ASCII.GetBytes(name), name.Length, "127.0.0.1", port);
            for (int i = 0; i < 20 && found.Distinct().Count() < 2; i++)
            {
                Thread.Sleep(100);
                TestGame.Do(Wait);
            }

            Assert.Equal(new[] { "ANN", "BOB" }, found.Distinct());
        }
        finally
        {
            NetworkManager.onServerFound -= told;
        }
    }
}
