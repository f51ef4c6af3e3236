// Stand-in for Xamarin.Essentials (served, but its non-device build throws for these members):
// Preferences and SecureStorage. Values live in a plain key=value text file, one entry a line,
// so that settings survive a restart. The file is the one the environment variable TELROTRA_PREFS
// names (read on every call, so tests may switch files), else ~/.telrotra/prefs.txt.
// SecureStorage (the device keystore stand-in) keeps its entries in the same file under "secure:".
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly object Gate = new object();

        public static string FilePath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("TELROTRA_PREFS");
                return string.IsNullOrEmpty(p)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".telrotra", "prefs.txt")
                    : p;
            }
        }

        public static string Get(string key, string defaultValue) => Read(key) ?? defaultValue;
        public static bool Get(string key, bool defaultValue) => bool.TryParse(Read(key), out var b) ? b : defaultValue;
        public static void Set(string key, string value) => Write(key, value);
        public static void Set(string key, bool value) => Write(key, value ? "true" : "false");
        public static void Remove(string key) => Write(key, null);

        internal static string Read(string key)
        {
            lock (Gate) return Load(FilePath).TryGetValue(key, out var v) ? v : null;
        }

        // value null removes the key; returns whether the key was there.
        internal static bool Write(string key, string value)
        {
            lock (Gate)
            {
                var path = FilePath;
                var map = Load(path);
                bool had = map.ContainsKey(key);
                if (value == null) map.Remove(key); else map[key] = value;
                var sb = new StringBuilder();
                foreach (var kv in map) sb.Append(kv.Key).Append('=').Append(Escape(kv.Value)).Append('\n');
                var dir = Path.GetDirectoryName(Path.GetFullPath(path));
                Directory.CreateDirectory(dir);
                var tmp = path + ".tmp";
                File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
                if (File.Exists(path)) File.Delete(path);
                File.Move(tmp, path);
                return had;
            }
        }

        static Dictionary<string, string> Load(string path)
        {
            var map = new Dictionary<string, string>();
            if (!File.Exists(path)) return map;
            foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
            {
                int i = line.IndexOf('=');
                if (i > 0) map[line.Substring(0, i)] = Unescape(line.Substring(i + 1));
            }
            return map;
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            if (s.IndexOf('\\') < 0) return s;
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
    }

    public static class SecureStorage
    {
        const string Prefix = "secure:";
        public static Task<string> GetAsync(string key) => Task.FromResult(Preferences.Read(Prefix + key));
        public static Task SetAsync(string key, string value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            Preferences.Write(Prefix + key, value);
            return Task.CompletedTask;
        }
        public static bool Remove(string key) => Preferences.Write(Prefix + key, null);
    }
}
