// Stand-in for the game's rating server, which can't be had. rateScript posts its answer to the
// server's address; with http_proxy pointed at this stand-in, the request arrives here in proxy
// form ("POST http://host/path HTTP/1.1"), whatever the address. It takes the url-encoded
// "response" field, counts yes and no, answers 200 with the counts as text and prints each vote.
// Run: dotnet run --project stubs/rating-server -- [port, default 8642]. Not the real server.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public sealed class RatingServer : IDisposable
{
    readonly TcpListener listener;
    int yes, no;

    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;
    public int Yes => yes;
    public int No => no;

    RatingServer(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
    }

    /// <summary>Listens on the loopback port (0 for a free one) until disposed.</summary>
    public static RatingServer Start(int port = 0)
    {
        var server = new RatingServer(port);
        Task.Run(server.Accept);
        return server;
    }

    public void Dispose() => listener.Stop();

    async Task Accept()
    {
        try
        {
            while (true)
            {
                var client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Serve(client));
            }
        }
        catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { }
    }

    /// <summary>One request: its head up to the blank line, then a body of Content-Length bytes.</summary>
    void Serve(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            var head = new StringBuilder();
            while (!head.ToString().EndsWith("\r\n\r\n"))
            {
                int b = stream.ReadByte();
                if (b < 0) return;
                head.Append((char)b);
            }
            var lines = head.ToString().Split("\r\n");
            int length = 0;
            foreach (var line in lines)
                if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
            var body = new byte[length];
            for (int read = 0, n; read < length; read += n)
                if ((n = stream.Read(body, read, length - read)) <= 0) return;
            string vote = null;
            foreach (var field in Encoding.ASCII.GetString(body).Split('&'))
                if (field.StartsWith("response=")) vote = WebUtility.UrlDecode(field.Substring(9));
            if (vote == "yes") Interlocked.Increment(ref yes);
            else if (vote == "no") Interlocked.Increment(ref no);
            string counts = $"yes {yes}, no {no}";
            Console.WriteLine($"{lines[0]}: vote {vote ?? "(none)"}; {counts}");
            stream.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: {counts.Length}\r\nConnection: close\r\n\r\n{counts}"));
        }
    }
}

static class Program
{
    static void Main(string[] args)
    {
        using var server = RatingServer.Start(args.Length > 0 ? int.Parse(args[0]) : 8642);
        Console.WriteLine($"rating server stand-in on 127.0.0.1:{server.Port}; point http_proxy at http://127.0.0.1:{server.Port}");
        Thread.Sleep(Timeout.Infinite);
    }
}
