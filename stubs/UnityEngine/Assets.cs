// Stand-in for Unity's asset types and Resources: TextAsset and placeholder textures read from Resources/ beside the binaries.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] data;

        internal TextAsset(byte[] bytes, string assetName)
        {
            data = bytes;
            name = assetName;
        }

        public string text
        {
            get
            {
                int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, start, data.Length - start);
            }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
    }

    public class Texture : Object
    {
        internal int w;
        internal int h;

        public int width
        {
            get { return w; }
        }

        public int height
        {
            get { return h; }
        }
    }

    // A blank placeholder: it keeps its size but holds no pixels.
    public class Texture2D : Texture
    {
        internal Texture2D(int width, int height)
        {
            w = width;
            h = height;
        }

        /// <summary>
        /// Format and mipmap are ignored, and no pixel storage is made, unlike Unity.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            w = width;
            h = height;
        }

        /// <summary>
        /// Does nothing, whereas Unity copies screen pixels into the texture; Apply likewise
        /// uploads nothing.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public bool LoadImage(byte[] data)
        {
            int pw;
            int ph;
            if (!ImageSize(data, out pw, out ph))
                return false;
            w = pw;
            h = ph;
            return true;
        }

        internal static bool ImageSize(byte[] data, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (data == null || data.Length < 4)
                return false;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            // JPEG data is given a size of 1 by 1 without decoding, where Unity's LoadImage
            // decodes the image and takes its real size.
            if (data[0] == 0xFF && data[1] == 0xD8)
            {
                width = 1;
                height = 1;
                return true;
            }
            return false;
        }
    }

    public static class Resources
    {
        static readonly string[] textExtensions = { ".csv", ".txt", ".json", ".xml", ".bytes", ".html", ".htm", ".yaml" };
        static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg" };

        static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        static string FindFile(string path, string[] extensions)
        {
            string basePath = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
            foreach (string ext in extensions)
            {
                if (File.Exists(basePath + ext))
                    return basePath + ext;
            }
            return null;
        }

        static Object LoadFile(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string assetName = Path.GetFileNameWithoutExtension(file);
            if (Array.IndexOf(textExtensions, ext) >= 0)
            {
                if (!type.IsAssignableFrom(typeof(TextAsset)))
                    return null;
                return new TextAsset(File.ReadAllBytes(file), assetName);
            }
            if (Array.IndexOf(imageExtensions, ext) >= 0)
            {
                if (!type.IsAssignableFrom(typeof(Texture2D)))
                    return null;
                Texture2D tex = new Texture2D(0, 0);
                tex.LoadImage(File.ReadAllBytes(file));
                tex.name = assetName;
                return tex;
            }
            return null;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = FindFile(path, textExtensions) ?? FindFile(path, imageExtensions);
            if (file == null)
                return null;
            return LoadFile(file, systemTypeInstance);
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> found = new List<Object>();
            string dir = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
            if (!Directory.Exists(dir))
                return found.ToArray();
            List<string> files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            foreach (string file in files)
            {
                Object o = LoadFile(file, systemTypeInstance);
                if (o != null)
                    found.Add(o);
            }
            return found.ToArray();
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            T[] result = new T[all.Length];
            for (int i = 0; i < all.Length; i++)
                result[i] = (T)all[i];
            return result;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Frees nothing and returns an operation that is already done, whereas Unity unloads
            // unreferenced assets over later frames.
            AsyncOperation op = new AsyncOperation();
            op.done = true;
            return op;
        }
    }
}
