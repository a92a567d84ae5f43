// Stand-in for UnityEngine.WWWForm: builds a url-encoded form, or a multipart one once binary data is added.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        private sealed class Field
        {
            public string name;
            public byte[] data;
            public string fileName;
            public string mimeType;
        }

        private readonly List<Field> fields = new List<Field>();
        private readonly string boundary = "form-" + Guid.NewGuid().ToString("N");
        private bool multipart;

        public void AddField(string fieldName, string value) =>
            fields.Add(new Field { name = fieldName, data = Encoding.UTF8.GetBytes(value ?? ""), mimeType = "text/plain; charset=\"utf-8\"" });

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            multipart = true;
            fields.Add(new Field
            {
                name = fieldName,
                data = contents ?? new byte[0],
                fileName = fileName ?? fieldName + ".dat",
                mimeType = mimeType ?? "application/octet-stream",
            });
        }

        public Hashtable headers
        {
            get
            {
                var result = new Hashtable();
                result["Content-Type"] = multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded";
                return result;
            }
        }

        public byte[] data
        {
            get
            {
                if (!multipart)
                {
                    var text = new StringBuilder();
                    foreach (Field f in fields)
                    {
                        if (text.Length > 0) text.Append('&');
                        text.Append(Uri.EscapeDataString(f.name)).Append('=').Append(Uri.EscapeDataString(Encoding.UTF8.GetString(f.data)));
                    }
                    return Encoding.UTF8.GetBytes(text.ToString());
                }
                var stream = new MemoryStream();
                void Write(string s) { byte[] b = Encoding.UTF8.GetBytes(s); stream.Write(b, 0, b.Length); }
                foreach (Field f in fields)
                {
                    Write("--" + boundary + "\r\n");
                    Write("Content-Type: " + f.mimeType + "\r\n");
                    Write("Content-disposition: form-data; name=\"" + f.name + "\"" + (f.fileName != null ? "; filename=\"" + f.fileName + "\"" : "") + "\r\n\r\n");
                    stream.Write(f.data, 0, f.data.Length);
                    Write("\r\n");
                }
                Write("--" + boundary + "--\r\n");
                return stream.ToArray();
            }
        }
    }
}
