// Stands in for the game's card server, the web script developer/get.php on
// www.cards-server.example that TestData1 posts its form to. A small HTTP server on 127.0.0.1
// (port chosen by the caller; 0 takes a free one) that answers a POST of the get.php form
// (last_updated_date) with {"status":"success","payload":[...]}: one entry per card of the master
// card data file (its allCards), each card's own fields plus is_deleted as the string "true" or
// "false". A card counts as deleted when its entry in the master data says "is_deleted": true;
// the master data has no change dates, so every card is sent whatever date is posted.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

public class CardServer : IDisposable
{
    const string GetPath = "/developer/get.php";
    readonly TcpListener listener;
    readonly string masterDataFile;

    /// <summary>The port it answers on.</summary>
    public int Port { get; }

    /// <summary>Starts answering on 127.0.0.1:port from the master card data file.</summary>
    public CardServer(string masterDataFile, int port)
    {
        this.masterDataFile = masterDataFile;
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        Task.Run(AcceptLoop);
    }

    async Task AcceptLoop()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = await listener.AcceptTcpClientAsync();
            }
            catch (Exception)
            {
                return;
            }
            _ = Task.Run(() => Answer(client));
        }
    }

    void Answer(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            string head = ReadHead(stream);
            string[] requestLine = head.Split("\r\n")[0].Split(' ');
            int length = 0;
            foreach (string line in head.Split("\r\n"))
                if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                    length = int.Parse(line.Substring(15).Trim());
            // The form is read to its end; every card is sent whatever date it holds.
            stream.ReadExactly(new byte[length]);

            string status = "200 OK", json;
            if (requestLine.Length > 1 && requestLine[0] == "POST" && requestLine[1] == GetPath)
                json = Payload();
            else
            {
                status = "404 Not Found";
                json = "{\"status\":\"error\"}";
            }
            byte[] content = Encoding.UTF8.GetBytes(json);
            byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json\r\nContent-Length: "
                + content.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(header, 0, header.Length);
            stream.Write(content, 0, content.Length);
        }
    }

    /// <summary>The request line and headers, up to the blank line.</summary>
    static string ReadHead(Stream stream)
    {
        StringBuilder head = new StringBuilder();
        int b;
        while ((b = stream.ReadByte()) >= 0)
        {
            head.Append((char)b);
            if (head.Length >= 4 && head.ToString(head.Length - 4, 4) == "\r\n\r\n")
                break;
        }
        return head.ToString();
    }

    string Payload()
    {
        JsonArray payload = new JsonArray();
        foreach (JsonNode card in JsonNode.Parse(File.ReadAllText(masterDataFile))["allCards"].AsArray())
        {
            JsonObject entry = card.DeepClone().AsObject();
            entry["is_deleted"] = entry["is_deleted"]?.GetValue<bool>() == true ? "true" : "false";
            payload.Add(entry);
        }
        return new JsonObject { ["status"] = "success", ["payload"] = payload }.ToJsonString();
    }

    public void Dispose()
    {
        listener.Stop();
    }
}
