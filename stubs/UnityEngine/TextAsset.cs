// Stand-in for UnityEngine.TextAsset: a text or binary data file loaded through Resources.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset() : this(new byte[0]) { }

        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? "")) { }

        public TextAsset(byte[] bytes) { data = bytes ?? new byte[0]; }

        public byte[] bytes => data;

        /// <summary>The bytes read as UTF-8, without a leading byte-order mark.</summary>
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        public override string ToString() => text;
    }
}
