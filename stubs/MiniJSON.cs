// Stand-in for the MiniJSON library: Json.Deserialize parses JSON text into Dictionary<string, object>,
// List<object>, string, long, double, bool or null (null also for text that is not JSON).
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				int i = 0;
				object value = Value(json, ref i);
				Skip(json, ref i);
				// Text left over after the first value makes the whole result null in this stub,
				// while MiniJSON returns the first value and ignores the rest.
				return i == json.Length ? value : null;
			}
			catch (System.SystemException) { return null; }
		}

		static void Skip(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

		static void Expect(string s, ref int i, char c)
		{
			Skip(s, ref i);
			if (s[i++] != c) throw new System.FormatException();
		}

		static object Value(string s, ref int i)
		{
			Skip(s, ref i);
			char c = s[i];
			if (c == '{')
			{
				var dict = new Dictionary<string, object>();
				i++;
				Skip(s, ref i);
				if (s[i] == '}') { i++; return dict; }
				do
				{
					Skip(s, ref i);
					if (s[i] != '"') throw new System.FormatException();
					string key = Str(s, ref i);
					Expect(s, ref i, ':');
					dict[key] = Value(s, ref i);
					Skip(s, ref i);
				} while (s[i++] == ',');
				if (s[i - 1] != '}') throw new System.FormatException();
				return dict;
			}
			if (c == '[')
			{
				var list = new List<object>();
				i++;
				Skip(s, ref i);
				if (s[i] == ']') { i++; return list; }
				do { list.Add(Value(s, ref i)); Skip(s, ref i); } while (s[i++] == ',');
				if (s[i - 1] != ']') throw new System.FormatException();
				return list;
			}
			if (c == '"') return Str(s, ref i);
			foreach (var word in new[] { "true", "false", "null" })
				if (string.CompareOrdinal(s, i, word, 0, word.Length) == 0) { i += word.Length; return word == "null" ? null : (object)(word == "true"); }
			int start = i;
			while (i < s.Length && "+-.0123456789eE".IndexOf(s[i]) >= 0) i++;
			string num = s.Substring(start, i - start);
			long l;
			if (long.TryParse(num, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l)) return l;
			return double.Parse(num, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		static string Str(string s, ref int i)
		{
			var sb = new StringBuilder();
			for (i++; s[i] != '"'; i++)
			{
				if (s[i] != '\\') { sb.Append(s[i]); continue; }
				char e = s[++i];
				switch (e)
				{
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u': sb.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber)); i += 4; break;
					default: sb.Append(e); break;
				}
			}
			i++;
			return sb.ToString();
		}
	}
}
