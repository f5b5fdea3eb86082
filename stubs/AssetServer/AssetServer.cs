// Stand-in for the game's asset server, which cannot be had here: serves the bundle files of bundles/ over
// HTTP on a loopback port. The game asks for its fixed URL through a proxy, so a request line holds the
// absolute URL; the file is chosen by the URL's file name. A bundle is a zip archive of .wav clips.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class AssetServer
{
    private static TcpListener listener;

    /// <summary>Starts once, on a free loopback port; returns its address for the proxy setting.</summary>
    public static string Start()
    {
        if (listener == null)
        {
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Thread accept = new Thread(Serve);
            accept.IsBackground = true;
            accept.Start();
        }
        return "http://" + listener.LocalEndpoint;
    }

    private static void Serve()
    {
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            // A thread of its own: a pool thread held by a blocking read starves the client's requests of the pool.
            Thread answer = new Thread(Answer);
            answer.IsBackground = true;
            answer.Start(client);
        }
    }

    private static void Answer(object _client)
    {
        using (TcpClient client = (TcpClient)_client)
        using (NetworkStream stream = client.GetStream())
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = reader.ReadLine().Split(' ');
            string header;
            do
            {
                header = reader.ReadLine();
            }
            while (!string.IsNullOrEmpty(header));

            string file = Path.Combine(AppContext.BaseDirectory, "bundles", Path.GetFileName(new Uri(request[1]).AbsolutePath));
            bool found = File.Exists(file);
            byte[] body = found ? File.ReadAllBytes(file) : new byte[0];
            string head = (found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(body, 0, body.Length);
        }
    }
}
