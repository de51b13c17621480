// Stand-in for the Unity engine (version 4 API): the application, clock, screen, input, settings,
// saved preferences, layers, logging and web requests that the game's scripts call. Nothing is
// rendered: a screenshot is a blank picture. Not the game, and not the engine's own code.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 in this stub, and Time.time advances by 0.02 every frame whatever
        /// timeScale holds; in Unity deltaTime is the measured length of the last frame, and both
        /// it and Time.time scale with timeScale.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float deltaTime => 0.02f;
        public static float timeScale { get; set; } = 1;
        public static float timeSinceLevelLoad => time - Engine.levelLoadTime;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 800;
        public static int height { get; internal set; } = 600;
        public static int sleepTimeout { get; set; }
    }

    public static class Input
    {
        internal static bool down, up;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 is tracked here, and any other button always reads false, unlike Unity,
        /// which reports the other mouse buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Write(message?.ToString() ?? "Null");
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
        static int level;
        /// <summary>
        /// Only stores the index, which nothing reads back; Unity switches the active quality
        /// settings.
        /// </summary>
        public static void SetQualityLevel(int index) => level = index;
    }

    public static class GUI
    {
        public static bool enabled { get; set; } = true;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        /// <summary>Loads the scene at the end of the frame, if the build settings hold it.</summary>
        public static void LoadLevel(string name)
        {
            if (Engine.SceneIndex(name) < 0)
                Engine.Write($"Error: Level '{name}' (-1) couldn't be loaded because it has not been added to the build settings.");
            else Engine.RequestLoad(name);
        }

        public static bool CanStreamedLevelBeLoaded(string name) => Engine.SceneIndex(name) >= 0;

        public static void OpenURL(string url) => Engine.Write("open URL: " + url);

        public static void Quit()
        {
            Engine.Write("quit");
            Engine.QuitRequested = true;
        }

        /// <summary>Writes a blank PNG of the screen's size (times superSize above 1) to the file.</summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            // The picture is always black and is written at once, while Unity captures the
            // rendered frame and saves it at the end of the frame.
            int scale = Math.Max(superSize, 1), w = Screen.width * scale, h = Screen.height * scale;
            var raw = new byte[(w * 3 + 1) * h];
            var zipped = new MemoryStream();
            using (var z = new ZLibStream(zipped, CompressionLevel.Fastest, true)) z.Write(raw, 0, raw.Length);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", BigEndian(w).Concat(BigEndian(h)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", zipped.ToArray());
            Chunk(png, "IEND", new byte[0]);
            File.WriteAllBytes(filename, png.ToArray());
            Engine.Write($"screenshot: {filename} {w}x{h}");
        }

        static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xffffffff;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
            }
            s.Write(BigEndian(data.Length));
            s.Write(body);
            s.Write(BigEndian((int)~crc));
        }
    }

    /// <summary>Ints kept in the file that PLAYERPREFS names (default ~/.playerprefs), read at first use and written by Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS") is string p && p.Length > 0
            ? p : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");

        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int eq = line.LastIndexOf('=');
                        if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
                    }
                return values;
            }
        }

        /// <summary>
        /// A missing key gives 0 as in Unity, but this stub holds ints only, and nothing reaches
        /// the file unless Save is called, whereas Unity also saves PlayerPrefs when the
        /// application quits.
        /// </summary>
        public static int GetInt(string key) => Values.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));

        /// <summary>Engine.Reset: forgets what memory holds, without reading the file again.</summary>
        internal static void Clear() => values = new Dictionary<string, int>();
    }

    public static class LayerMask
    {
        static Dictionary<string, int> layers;

        /// <summary>The engine's builtin layers and the game's own, listed in layers.txt beside the game.</summary>
        public static int NameToLayer(string layerName)
        {
            if (layers == null)
            {
                layers = new Dictionary<string, int> { ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4 };
                string file = Path.Combine(AppContext.BaseDirectory, "layers.txt");
                if (File.Exists(file))
                    foreach (var line in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0))
                    {
                        int space = line.IndexOf(' ');
                        layers[line.Substring(space + 1).Trim()] = int.Parse(line.Substring(0, space));
                    }
            }
            return layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    /// <summary>A real HTTP POST of the form, through the proxy that http_proxy names, if any.</summary>
    public sealed class WWW : IDisposable
    {
        readonly Task<(string text, string error)> request;

        public WWW(string url, WWWForm form)
        {
            request = Task.Run(async () =>
            {
                string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
                var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy), Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy) };
                try
                {
                    using var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
                    var response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    string body = await response.Content.ReadAsStringAsync();
                    return response.IsSuccessStatusCode ? (body, (string)null) : (body, ((int)response.StatusCode) + " " + response.ReasonPhrase);
                }
                catch (Exception e) { return ((string)null, e.Message); }
            });
        }

        public bool isDone => request.IsCompleted;
        public string text => request.Result.text;
        public string error => request.Result.error;
        public void Dispose() { }
    }
}
