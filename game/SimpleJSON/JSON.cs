/*
 * Reads JSON text into nodes: objects, arrays, strings with their escapes,
 * numbers and the words true, false and null. Bad text throws a FormatException.
 */
using System;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public static class JSON
	{
		/// <summary>
		/// Reads one value starting at index 0; text after that value is not checked.
		/// </summary>
		public static JSONNode Parse(string text)
		{
			int pos = 0;
			return ReadValue(text, ref pos);
		}

		/// <summary>
		/// Advances pos past one value; objects and arrays call back into this method for each
		/// member.
		/// </summary>
		static JSONNode ReadValue(string s, ref int pos)
		{
			SkipSpace(s, ref pos);
			if (pos >= s.Length)
				throw new FormatException("JSON: value expected at " + pos);
			char c = s[pos];
			if (c == '{') {
				JSONClass obj = new JSONClass();
				pos++;
				// Empty objects and arrays are handled before the loop, so a trailing comma fails:
				// in [1,] the next ReadValue meets ']' and throws.
				if (Next(s, ref pos) == '}') {
					pos++;
					return obj;
				}
				while (true) {
					if (Next(s, ref pos) != '"')
						throw new FormatException("JSON: key expected at " + pos);
					string key = ReadString(s, ref pos);
					Expect(s, ref pos, ':');
					// A repeated key overwrites the earlier value, so the last one wins.
					obj.items[key] = ReadValue(s, ref pos);
					if (Next(s, ref pos) == '}') {
						pos++;
						return obj;
					}
					Expect(s, ref pos, ',');
				}
			}
			if (c == '[') {
				JSONArray arr = new JSONArray();
				pos++;
				if (Next(s, ref pos) == ']') {
					pos++;
					return arr;
				}
				while (true) {
					arr.items.Add(ReadValue(s, ref pos));
					if (Next(s, ref pos) == ']') {
						pos++;
						return arr;
					}
					Expect(s, ref pos, ',');
				}
			}
			if (c == '"')
				return new JSONData(ReadString(s, ref pos));
			// Anything else is scanned as a bare word of letters, digits, '-', '+' and '.'. For
			// example -12.5e3 is kept, while tru or 1abc throws. Numbers stay as text for the As*
			// readers to parse later.
			int start = pos;
			while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || "-+.".IndexOf(s[pos]) >= 0))
				pos++;
			string word = s.Substring(start, pos - start);
			double number;
			if (word == "true" || word == "false" || word == "null"
				|| word.Length > 0 && (char.IsDigit(word[0]) || word[0] == '-')
				&& double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				return new JSONData(word);
			throw new FormatException("JSON: bad value at " + start);
		}

		/// <summary>
		/// Called with pos on the opening quote; returns the unescaped text and leaves pos after
		/// the closing quote. Escapes not listed, such as \" or \\, keep the escaped character
		/// itself.
		/// </summary>
		static string ReadString(string s, ref int pos)
		{
			StringBuilder sb = new StringBuilder();
			pos++;
			while (pos < s.Length && s[pos] != '"') {
				char c = s[pos++];
				if (c == '\\' && pos < s.Length) {
					c = s[pos++];
					switch (c) {
					case 'b': c = '\b'; break;
					case 'f': c = '\f'; break;
					case 'n': c = '\n'; break;
					case 'r': c = '\r'; break;
					case 't': c = '\t'; break;
					case 'u':
						if (pos + 4 > s.Length)
							throw new FormatException("JSON: bad escape at " + pos);
						c = (char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
						pos += 4;
						break;
					}
				}
				sb.Append(c);
			}
			if (pos >= s.Length)
				throw new FormatException("JSON: unterminated string");
			pos++;
			return sb.ToString();
		}

		/// <summary>
		/// Returns '\0' at the end of the text, which no caller expects, so a missing bracket or
		/// separator throws.
		/// </summary>
		static char Next(string s, ref int pos)
		{
			SkipSpace(s, ref pos);
			return pos < s.Length ? s[pos] : '\0';
		}

		static void Expect(string s, ref int pos, char c)
		{
			if (Next(s, ref pos) != c)
				throw new FormatException("JSON: '" + c + "' expected at " + pos);
			pos++;
		}

		static void SkipSpace(string s, ref int pos)
		{
			while (pos < s.Length && char.IsWhiteSpace(s[pos]))
				pos++;
		}
	}
}
