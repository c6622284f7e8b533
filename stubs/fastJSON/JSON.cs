// Stand-in for fastJSON (not served by any registry): the members our code calls. Parse turns
// JSON text into Dictionary<string, object> (objects), List<object> (arrays), string, long
// (integers), double (other numbers), bool and null; ToJSON writes those shapes back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace fastJSON
{
	public sealed class Reflection
	{
		public delegate object GenericGetter(object obj);
	}

	public static class JSON
	{
		public static object Parse(string json)
		{
			Parser p = new Parser(json);
			object value = p.Value();
			p.SkipWhite();
			if (!p.End) throw new Exception("Unexpected characters at index " + p.Index);
			return value;
		}

		public static string ToJSON(object obj)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object o)
		{
			if (o == null || o is DBNull) { sb.Append("null"); return; }
			if (o is string || o is char || o is Enum || o is Guid) { WriteString(sb, o.ToString()); return; }
			if (o is bool) { sb.Append((bool)o ? "true" : "false"); return; }
			if (o is DateTime) { WriteString(sb, ((DateTime)o).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)); return; }
			if (o is IConvertible) { sb.Append(Convert.ToString(o, CultureInfo.InvariantCulture)); return; }
			IDictionary d = o as IDictionary;
			if (d != null)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry e in d)
				{
					if (!first) sb.Append(',');
					first = false;
					WriteString(sb, e.Key.ToString());
					sb.Append(':');
					Write(sb, e.Value);
				}
				sb.Append('}');
				return;
			}
			IEnumerable list = o as IEnumerable;
			if (list != null)
			{
				sb.Append('[');
				bool first = true;
				foreach (object item in list)
				{
					if (!first) sb.Append(',');
					first = false;
					Write(sb, item);
				}
				sb.Append(']');
				return;
			}
			WriteString(sb, o.ToString());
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
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ' || c > '~') sb.Append("\\u").Append(((int)c).ToString("X4"));
						else sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}

		sealed class Parser
		{
			readonly string m_s;
			int m_i;
			public Parser(string s) { m_s = s ?? ""; }
			public int Index { get { return m_i; } }
			public bool End { get { return m_i >= m_s.Length; } }

			public void SkipWhite() { while (m_i < m_s.Length && char.IsWhiteSpace(m_s[m_i])) m_i++; }

			Exception Error(string what) { return new Exception("Expected " + what + " at index " + m_i); }

			public object Value()
			{
				SkipWhite();
				if (End) throw Error("a value");
				char c = m_s[m_i];
				switch (c)
				{
					case '{': return Object();
					case '[': return Array();
					case '"': return String();
					case 't': Word("true"); return true;
					case 'f': Word("false"); return false;
					case 'n': Word("null"); return null;
				}
				if (c == '-' || c == '+' || c == '.' || char.IsDigit(c)) return Number();
				throw Error("a value");
			}

			void Word(string w)
			{
				if (string.CompareOrdinal(m_s, m_i, w, 0, w.Length) != 0) throw Error(w);
				m_i += w.Length;
			}

			Dictionary<string, object> Object()
			{
				Dictionary<string, object> d = new Dictionary<string, object>();
				m_i++;
				SkipWhite();
				if (!End && m_s[m_i] == '}') { m_i++; return d; }
				while (true)
				{
					SkipWhite();
					if (End || m_s[m_i] != '"') throw Error("a name");
					string name = String();
					SkipWhite();
					if (End || m_s[m_i] != ':') throw Error("':'");
					m_i++;
					d[name] = Value();
					SkipWhite();
					if (End) throw Error("'}'");
					if (m_s[m_i] == ',') { m_i++; continue; }
					if (m_s[m_i] == '}') { m_i++; return d; }
					throw Error("',' or '}'");
				}
			}

			List<object> Array()
			{
				List<object> l = new List<object>();
				m_i++;
				SkipWhite();
				if (!End && m_s[m_i] == ']') { m_i++; return l; }
				while (true)
				{
					l.Add(Value());
					SkipWhite();
					if (End) throw Error("']'");
					if (m_s[m_i] == ',') { m_i++; continue; }
					if (m_s[m_i] == ']') { m_i++; return l; }
					throw Error("',' or ']'");
				}
			}

			string String()
			{
				StringBuilder sb = new StringBuilder();
				m_i++;
				while (true)
				{
					if (End) throw Error("'\"'");
					char c = m_s[m_i++];
					if (c == '"') return sb.ToString();
					if (c != '\\') { sb.Append(c); continue; }
					if (End) throw Error("an escape");
					char e = m_s[m_i++];
					switch (e)
					{
						case 'n': sb.Append('\n'); break;
						case 'r': sb.Append('\r'); break;
						case 't': sb.Append('\t'); break;
						case 'b': sb.Append('\b'); break;
						case 'f': sb.Append('\f'); break;
						case 'u':
							if (m_i + 4 > m_s.Length) throw Error("four hex digits");
							sb.Append((char)int.Parse(m_s.Substring(m_i, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
							m_i += 4;
							break;
						default: sb.Append(e); break;
					}
				}
			}

			object Number()
			{
				int start = m_i;
				bool real = false;
				while (m_i < m_s.Length && "+-0123456789.eE".IndexOf(m_s[m_i]) >= 0)
				{
					if (".eE".IndexOf(m_s[m_i]) >= 0) real = true;
					m_i++;
				}
				string t = m_s.Substring(start, m_i - start);
				long l;
				if (!real && long.TryParse(t, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return l;
				double d;
				if (double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
				throw Error("a number");
			}
		}
	}
}
