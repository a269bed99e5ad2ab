// Stand-in for the image-recognition camera apps (outside programs that can't be had here): the
// Fenrovo detector and the SyraRix camera. Each answers with the session result JSON that the
// person running the host wrote (device input "ir"), as the real app would send it; it computes
// nothing of its own. Without that input the intent is "cancelled", as for any outside app.
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using Android.App;
using Android.Content;

namespace Android.Hosting
{
    public static class RecognitionCamera
    {
        /// <summary>The apps' start actions, with the extra that carries their result and the broadcast that tells a session completed (none for the detector).</summary>
        private static readonly Dictionary<string, (string ResultExtra, string Broadcast)> Apps = new Dictionary<string, (string, string)>
        {
            ["ro.fenrovo.beer.ACTION_VISIT"] = ("IrResult", null),
            ["com.fenrovo.aqua.ACTION_VISIT"] = ("IrResult", null),
            ["com.ssbs.sw.ircamera.START"] = ("IRCameraResult", "com.ssbs.sw.ircamera.BROADCAST_SESSION_COMPLETED"),
        };

        /// <summary>An intent for one of the apps, which names its activity (explicit) as the app calls it.</summary>
        public static bool IsApp(Intent intent) => intent.Action != null && Apps.ContainsKey(intent.Action);

        /// <summary>
        /// Answers a recognition app's intent with the session file: the result intent and, for an app
        /// that broadcasts its completion, the broadcast (sent a moment after the result, as the app
        /// finishes its session in the background). A photo the file names by a path relative to it
        /// is handed on with its full path, as the app hands its own files.
        /// </summary>
        public static bool TryAnswer(Intent intent, out Result result, out Intent data)
        {
            result = Result.Canceled;
            data = null;
            if (!IsApp(intent))
            {
                return false;
            }
            var app = Apps[intent.Action];
            if (Device.Inputs.TryGetValue("ir", out var file) && File.Exists(file))
            {
                var json = JsonNode.Parse(File.ReadAllText(file));
                FullPaths(json, Path.GetDirectoryName(file));
                string session = json.ToJsonString();
                result = Result.Ok;
                data = new Intent().PutExtra(app.ResultExtra, session);
                if (app.Broadcast != null)
                {
                    var completed = new Intent(app.Broadcast).PutExtra(app.ResultExtra, session);
                    Device.Queue.Post(() => Application.Context.SendBroadcast(completed), 1000);
                }
            }
            return true;
        }

        private static void FullPaths(JsonNode node, string folder)
        {
            switch (node)
            {
                case JsonObject o:
                    foreach (var key in new List<string>(((IDictionary<string, JsonNode>)o).Keys))
                    {
                        if (o[key] is JsonValue v && v.TryGetValue(out string text) && text.Length > 0 && !Path.IsPathRooted(text) && !text.Contains("://") && File.Exists(Path.Combine(folder, text)))
                        {
                            o[key] = Path.GetFullPath(Path.Combine(folder, text));
                        }
                        else
                        {
                            FullPaths(o[key], folder);
                        }
                    }
                    break;
                case JsonArray a:
                    foreach (var item in a)
                    {
                        FullPaths(item, folder);
                    }
                    break;
            }
        }
    }
}
