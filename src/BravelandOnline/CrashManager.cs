/*
 * Collects Unity log messages and explicit reports as JSON lines, keeps them in an error file, and
 * uploads them through Remote.current.ReportErrors. New entries build up in _log. Send moves them
 * into _logDumped, the batch in flight, and _request holds back a second upload until the first
 * completes. Each write of the file puts the in-flight batch first and newer entries after it, so
 * a restart reloads everything not yet accepted and DoAwake sends it again.
 */
using System.IO;
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using BravelandOnline.Core;
using PPTech;
using LitJson;

namespace BravelandOnline {
public class CrashManager : Singleton<CrashManager> {
    string _file;

    StringBuilder _log = new StringBuilder();

    StringBuilder _logDumped = new StringBuilder();
    int _logDumpedCounter = 0;


    BravelandOnline.Core.RemoteRequest _request;

    protected override void DoAwake() {
        // There is one file per GameConfig.serverId, so entries from different servers are stored
        // and resent separately.
        _file = Path.Combine(PlatformUtilities.saveDataDirectory, "Errors-" + GameConfig.serverId + ".log");

        try {
            if(File.Exists(_file)) {
                _log.Append(File.ReadAllText(_file, Utilities.UTF8Encoding));
            }
        }
        catch {}

        Application.logMessageReceived += OnLog;

        if (_log.Length > 0) {
            Send();
        }

        try {
            ReadLevelUpCrashes();
        } catch {

        }
    }

    /// <summary>
    /// Deletes each levelcrash-*.log file at the top level of persistentDataPath without reading
    /// it; a failed listing or a failed delete is skipped silently.
    /// </summary>
    void ReadLevelUpCrashes() {
        string[] files = null;
        try {
            files = Directory.GetFiles(Application.persistentDataPath, "levelcrash-*.log", SearchOption.TopDirectoryOnly);
        } catch {
        }

        if (files == null || files.Length == 0) return;

        foreach(var file in files) {
            try {
                File.Delete(file);
            } catch {

            }
        }
    }

    /// <summary>
    /// Null or empty payloads are dropped. Each report becomes one JSON line carrying the version,
    /// userId and UTC timestamp. The file is then rewritten, not appended, with the in-flight batch
    /// plus the pending entries, and an upload is attempted.
    /// </summary>
    public void Report(JObject data) {
        if (data == null || data.Count == 0) return;

        var e = new JObject {
            { "v", PlatformUtilities.GetVersion() },
            { "userId", Player.current.userId },
            { "timestamp", DateTime.UtcNow },
            { "data", data }
        };

        _log.AppendLine(e.ToJson());

        try {
            using(var sw = new StreamWriter(_file, false, Utilities.UTF8Encoding)) {
                sw.Write(_logDumped);
                sw.Write(_log);
            }
        }
        catch {}

        Send();
    }

    void OnLog(string condition, string stackTrace, UnityEngine.LogType type) {
        try {
            GameAnalyticsSDK.Events.GA_Debug.HandleLog(condition, stackTrace, type);
        } catch {}

        // Warnings and asserts only go to analytics; plain logs, errors and exceptions are also
        // reported to the server.
        if(type != LogType.Warning && type != LogType.Assert) {
            try {
                var e = new JObject {
                    { "error", condition },
                    { "stack", stackTrace },
                    { "type", type.ToString() }
                };
                Report(e);
            }
            catch {}
        }
    }

    void Send() {
        // Only one upload runs at a time; entries added meanwhile wait in _log and are sent from
        // the completion callback.
        if (_request != null) return;

        ++_logDumpedCounter;

        // Appending keeps a batch that failed earlier: after batch A fails and entry B arrives,
        // the next request carries A followed by B.
        _logDumped.Append(_log.ToString());
        _log.Length = 0;

        _request = Remote.current.ReportErrors(_logDumped);
        _request.OnCompleted(r => {
            // The in-flight batch is dropped once the server accepts it; after a failure it stays
            // in memory and in the file, and goes out with the next send or the next start.
            if (r.IsSuccessful) {
                _logDumped.Length = 0;

                try {
                    // After a success the file keeps only the entries logged during the upload, or
                    // it is removed when there are none.
                    if (_log.Length == 0) {
                        if(File.Exists(_file)) File.Delete(_file);
                    } else {
                        File.WriteAllText(_file, _log.ToString(), Utilities.UTF8Encoding);
                    }
                }
                catch{}
            }

            _request = null;

            // _request is cleared first so this Send isn't blocked; entries that arrived during
            // the request go out at once.
            if (_log.Length != 0) {
                Send();
            }
        });
    }
}

} // namespace BravelandOnline
