// Stand-in for Unity's WWW: file:// addresses are read from disk; every other host is refused, no connection is ever opened.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();

        public Dictionary<string, string> headers = new Dictionary<string, string>();

        public void AddField(string fieldName, string value)
        {
            fields[fieldName] = value;
        }

        public void AddField(string fieldName, int i)
        {
            fields[fieldName] = i.ToString();
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            fields[fieldName] = Convert.ToBase64String(contents);
        }

        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> p in fields)
                {
                    if (sb.Length > 0)
                        sb.Append('&');
                    sb.Append(Uri.EscapeDataString(p.Key)).Append('=').Append(Uri.EscapeDataString(p.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public class WWW : IDisposable
    {
        public const string Unreachable = "host unreachable (no network here)";

        byte[] data = new byte[0];
        string errorText;
        bool done;

        public string url;
        public Dictionary<string, string> responseHeaders = new Dictionary<string, string>();

        public WWW(string url)
        {
            this.url = url;
            Engine.Post(Complete);
        }

        public WWW(string url, byte[] postData) : this(url)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url)
        {
        }

        public WWW(string url, WWWForm form) : this(url)
        {
        }

        void Complete()
        {
            if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = Uri.UnescapeDataString(url.Substring("file://".Length));
                if (File.Exists(path))
                    data = File.ReadAllBytes(path);
                else
                    errorText = "Couldn't open file " + path;
            }
            else
            {
                errorText = Unreachable;
            }
            done = true;
        }

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            get { return done ? 1f : 0f; }
        }

        public float uploadProgress
        {
            get { return done ? 1f : 0f; }
        }

        public string error
        {
            get { return errorText; }
        }

        public byte[] bytes
        {
            get { return done && errorText == null ? data : new byte[0]; }
        }

        public int bytesDownloaded
        {
            get { return bytes.Length; }
        }

        public string text
        {
            get
            {
                byte[] b = bytes;
                int start = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, start, b.Length - start);
            }
        }

        public Texture2D texture
        {
            get
            {
                if (!done || errorText != null)
                    return null;
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(data);
                tex.name = Path.GetFileNameWithoutExtension(url);
                return tex;
            }
        }

        public Texture2D textureNonReadable
        {
            get { return texture; }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (done && errorText == null && tex != null)
                tex.LoadImage(data);
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s);
        }

        public static string UnEscapeURL(string s)
        {
            return Uri.UnescapeDataString(s);
        }

        public void Dispose()
        {
        }
    }
}
