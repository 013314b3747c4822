// Stand-in for Unity's WWW: file:// addresses are read from disk; every other host is refused, no connection is ever opened.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        const string Unreachable = "host unreachable (no network here)";

        byte[] data = new byte[0];
        string errorText;
        bool done;

        public string url;

        public WWW(string url)
        {
            this.url = url;
            Engine.Post(Complete);
        }

        /// <summary>
        /// postData and headers are ignored in this stub, so the request is never a POST, unlike
        /// Unity's WWW, which sends them.
        /// </summary>
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url)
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

        public string error
        {
            get { return errorText; }
        }

        public byte[] bytes
        {
            get { return done && errorText == null ? data : new byte[0]; }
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

        public void Dispose()
        {
        }
    }
}
