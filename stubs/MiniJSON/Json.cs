// Stand-in for MiniJSON's Json: objects as Dictionary<string,object>, arrays as List<object>, integers as long, other numbers as double; invalid text gives null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            Reader reader = new Reader(json);
            object value;
            if (!reader.TryValue(out value))
            {
                return null;
            }
            reader.SkipSpace();
            // Text after the first value gives null here, whereas MiniJSON's Deserialize returns
            // the first value and ignores what follows.
            return reader.AtEnd ? value : null;
        }

        public static string Serialize(object obj)
        {
            StringBuilder sb = new StringBuilder();
            Write(sb, obj);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object value)
        {
            if (value == null)
            {
                sb.Append("null");
            }
            else if (value is string s)
            {
                WriteString(sb, s);
            }
            else if (value is bool b)
            {
                sb.Append(b ? "true" : "false");
            }
            else if (value is IDictionary dict)
            {
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry entry in dict)
                {
                    if (!first)
                    {
                        sb.Append(',');
                    }
                    first = false;
                    WriteString(sb, entry.Key.ToString());
                    sb.Append(':');
                    Write(sb, entry.Value);
                }
                sb.Append('}');
            }
            else if (value is IList list)
            {
                sb.Append('[');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(',');
                    }
                    Write(sb, list[i]);
                }
                sb.Append(']');
            }
            else if (value is char c)
            {
                WriteString(sb, c.ToString());
            }
            else if (value is float f)
            {
                sb.Append(f.ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is double d)
            {
                sb.Append(d.ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is decimal m)
            {
                sb.Append(m.ToString(CultureInfo.InvariantCulture));
            }
            else if (value is int || value is uint || value is long || value is ulong
                     || value is short || value is ushort || value is byte || value is sbyte)
            {
                sb.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
            }
            else
            {
                // Anything else, enums included, goes out as the text of its ToString.
                WriteString(sb, value.ToString());
            }
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ' || c > '~')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            sb.Append('"');
        }

        /// <summary>Recursive-descent reader over the text; every Try* returns false on malformed input.</summary>
        sealed class Reader
        {
            readonly string text;
            int pos;

            public Reader(string text)
            {
                this.text = text;
            }

            public bool AtEnd
            {
                get { return pos >= text.Length; }
            }

            public void SkipSpace()
            {
                while (pos < text.Length && (text[pos] == ' ' || text[pos] == '\t' || text[pos] == '\n' || text[pos] == '\r'))
                {
                    pos++;
                }
            }

            public bool TryValue(out object value)
            {
                value = null;
                SkipSpace();
                if (AtEnd)
                {
                    return false;
                }
                char c = text[pos];
                if (c == '{')
                {
                    return TryObject(out value);
                }
                if (c == '[')
                {
                    return TryArray(out value);
                }
                if (c == '"')
                {
                    string s;
                    bool ok = TryString(out s);
                    value = s;
                    return ok;
                }
                if (c == '-' || (c >= '0' && c <= '9'))
                {
                    return TryNumber(out value);
                }
                if (TryWord("true"))
                {
                    value = true;
                    return true;
                }
                if (TryWord("false"))
                {
                    value = false;
                    return true;
                }
                return TryWord("null");
            }

            bool TryWord(string word)
            {
                if (string.CompareOrdinal(text, pos, word, 0, word.Length) != 0)
                {
                    return false;
                }
                pos += word.Length;
                return true;
            }

            bool TryObject(out object value)
            {
                value = null;
                Dictionary<string, object> dict = new Dictionary<string, object>();
                pos++;
                SkipSpace();
                if (pos < text.Length && text[pos] == '}')
                {
                    pos++;
                    value = dict;
                    return true;
                }
                while (true)
                {
                    SkipSpace();
                    string key;
                    if (AtEnd || text[pos] != '"' || !TryString(out key))
                    {
                        return false;
                    }
                    SkipSpace();
                    if (AtEnd || text[pos] != ':')
                    {
                        return false;
                    }
                    pos++;
                    object item;
                    if (!TryValue(out item))
                    {
                        return false;
                    }
                    dict[key] = item;
                    SkipSpace();
                    if (AtEnd)
                    {
                        return false;
                    }
                    char c = text[pos++];
                    if (c == '}')
                    {
                        value = dict;
                        return true;
                    }
                    if (c != ',')
                    {
                        return false;
                    }
                }
            }

            bool TryArray(out object value)
            {
                value = null;
                List<object> list = new List<object>();
                pos++;
                SkipSpace();
                if (pos < text.Length && text[pos] == ']')
                {
                    pos++;
                    value = list;
                    return true;
                }
                while (true)
                {
                    object item;
                    if (!TryValue(out item))
                    {
                        return false;
                    }
                    list.Add(item);
                    SkipSpace();
                    if (AtEnd)
                    {
                        return false;
                    }
                    char c = text[pos++];
                    if (c == ']')
                    {
                        value = list;
                        return true;
                    }
                    if (c != ',')
                    {
                        return false;
                    }
                }
            }

            bool TryString(out string value)
            {
                value = null;
                StringBuilder sb = new StringBuilder();
                pos++;
                while (pos < text.Length)
                {
                    char c = text[pos++];
                    if (c == '"')
                    {
                        value = sb.ToString();
                        return true;
                    }
                    if (c != '\\')
                    {
                        sb.Append(c);
                        continue;
                    }
                    if (AtEnd)
                    {
                        return false;
                    }
                    char e = text[pos++];
                    switch (e)
                    {
                        case '"': sb.Append('"'); break;
                        case '\\': sb.Append('\\'); break;
                        case '/': sb.Append('/'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'u':
                            int code;
                            if (pos + 4 > text.Length
                                || !int.TryParse(text.AsSpan(pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                            {
                                return false;
                            }
                            sb.Append((char)code);
                            pos += 4;
                            break;
                        default:
                            return false;
                    }
                }
                return false;
            }

            bool TryNumber(out object value)
            {
                value = null;
                int start = pos;
                if (text[pos] == '-')
                {
                    pos++;
                }
                if (SkipDigits() == 0)
                {
                    return false;
                }
                bool whole = true;
                if (pos < text.Length && text[pos] == '.')
                {
                    whole = false;
                    pos++;
                    if (SkipDigits() == 0)
                    {
                        return false;
                    }
                }
                if (pos < text.Length && (text[pos] == 'e' || text[pos] == 'E'))
                {
                    // An exponent makes the number a double here, while MiniJSON reads as double
                    // only a number with a '.' and turns 1e5 into a long 0.
                    whole = false;
                    pos++;
                    if (pos < text.Length && (text[pos] == '+' || text[pos] == '-'))
                    {
                        pos++;
                    }
                    if (SkipDigits() == 0)
                    {
                        return false;
                    }
                }
                ReadOnlySpan<char> number = text.AsSpan(start, pos - start);
                long integer;
                if (whole && long.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out integer))
                {
                    value = integer;
                    return true;
                }
                double real;
                if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out real))
                {
                    return false;
                }
                value = real;
                return true;
            }

            int SkipDigits()
            {
                int start = pos;
                while (pos < text.Length && text[pos] >= '0' && text[pos] <= '9')
                {
                    pos++;
                }
                return pos - start;
            }
        }
    }
}
