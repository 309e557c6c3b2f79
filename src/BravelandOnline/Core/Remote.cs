/*
 * Carries HTTP work that runs on background tasks back onto the frame loop. Wait returns a request
 * at once and starts Complete, which checks the task once per frame. When the task ends, Complete
 * fills data only on success and then raises the completion handlers. ReportErrors posts a log to
 * the server this way.
 */
using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using PPTech;

namespace BravelandOnline.Core {
/// <summary>
/// The game's client of its server; a request ends on the engine's main loop, on a later frame.
/// </summary>
public class Remote : GlobalSingleton<Remote> {
    /// <summary>
    /// One client is shared by all requests.
    /// </summary>
    static readonly HttpClient _http = new();

    public RemoteRequest ReportErrors(StringBuilder log) {
        var post = _http.PostAsync(GameConfig.serverUrl + "errors", new StringContent(log.ToString(), Utilities.UTF8Encoding));
        // t.Result rethrows a failed post, and EnsureSuccessStatusCode throws on a status such as
        // 503, so either one ends the request as unsuccessful.
        return Wait(post.ContinueWith(t => t.Result.EnsureSuccessStatusCode()));
    }

    public RemoteRequest<T> Wait<T>(Task<T> task) {
        var request = new RemoteRequest<T>();
        StartCoroutine(Complete(task, request));
        return request;
    }

    IEnumerator Complete<T>(Task<T> task, RemoteRequest<T> request) {
        do {
            // The first yield comes before any check, so completion never happens inside Wait,
            // even for a finished task.
            yield return null;
        } while (!task.IsCompleted);
        // On failure or cancellation, data keeps its default.
        if (task.IsCompletedSuccessfully) request.data = task.Result;
        request.Complete(task.IsCompletedSuccessfully);
    }
}

public class RemoteRequest {
    Action<RemoteRequest> _completed;

    public bool IsCompleted { get; private set; }
    public bool IsSuccessful { get; private set; }

    /// <summary>
    /// Handlers added after completion are never called.
    /// </summary>
    public void OnCompleted(Action<RemoteRequest> handler) => _completed += handler;

    internal void Complete(bool successful) {
        IsCompleted = true;
        IsSuccessful = successful;
        _completed?.Invoke(this);
    }
}

public class RemoteRequest<T> : RemoteRequest {
    public T data;
}
} // namespace BravelandOnline.Core
