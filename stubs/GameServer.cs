// Stand-in for the game's server, not rebuilt: it keeps the error reports, or refuses them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

public class GameServer : IDisposable {
    readonly HttpListener _listener = new();
    public readonly List<string> reports = new();
    public bool refuse;

    public GameServer(string url) {
        _listener.Prefixes.Add(url);
        _listener.Start();
        Serve();
    }

    async void Serve() {
        try {
            while (true) {
                var context = await _listener.GetContextAsync();
                var text = new StreamReader(context.Request.InputStream).ReadToEnd();
                if (!refuse) reports.Add(text);
                context.Response.StatusCode = refuse ? 503 : 200;
                context.Response.Close();
            }
        } catch (ObjectDisposedException) {} // closed
    }

    public void Dispose() => _listener.Close();
}
