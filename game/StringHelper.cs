/*
 * Stateless text helpers: n-th-match searches over strings and char arrays, character removal,
 * HTML-to-plain-text cleanup, word wrapping with optional reversed line order, and parsers from
 * short strings to colours, vectors, anchors, alignments, languages and integers. removeHTMLCodes
 * uses the substring and character searches to cut anchor tags, and StringToVector3 uses the
 * character search to find its commas.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public class StringHelper
{
    public static int findIndexSubString(string text, string pattern, int startIndex, int index)
    {
        return StringHelper.findIndexSubString(text, pattern, startIndex, index, text.Length - pattern.Length);
    }

    /// <summary>
    /// Returns the start of the index-th non-overlapping match (1-based) at or after startIndex,
    /// checking start positions up to endIndex inclusive, or -1 if there is none or index is below
    /// 1. Example: "abxabxx", "ab", index 2: round one stops at 0, round two resumes at 0 + 2 and
    /// stops at 3, so 3 is returned.
    /// </summary>
    public static int findIndexSubString(string text, string pattern, int startIndex, int index, int endIndex)
	{
		int length = pattern.Length;
		int position = startIndex;
		bool found = false;
		for (int i = 0; i < index; i++)
		{
			if (found)
			{
				position += length;
			}
			for (int j = position; j <= endIndex; j++)
			{
				found = false;
				if (text[j] == pattern[0])
				{
					found = true;
					for (int k = 1; k < length; k++)
					{
						if (text[j + k] == pattern[k])
						{
							found = true;
						}
						else
						{
							found = false;
							break;
						}
					}
				}
				position = j;
				if (found)
				{
					break;
				}
			}
		}
		return (!found) ? -1 : position;
	}

	/// <summary>
	/// Returns the index-th occurrence (1-based) of pattern at or after startIndex, or -1, resuming
	/// one character after each hit; e.g. "a,b,c", ',', index 2 gives 3.
	/// </summary>
	public static int findIndexChar(string text, char pattern, int startIndex, int index)
	{
		int length = text.Length;
		int position = startIndex;
		bool found = false;
		for (int i = 0; i < index; i++)
		{
			if (found)
			{
				position++;
			}
			for (int j = position; j <= length - 1; j++)
			{
				found = false;
				if (text[j] == pattern)
				{
					found = true;
					position = j;
					break;
				}
			}
		}
		return (!found) ? -1 : position;
	}

	/// <summary>
	/// Copies the kept characters into a buffer of the original length and builds the string from
	/// the filled prefix only.
	/// </summary>
	public static string removeCharacter(string text, char ch)
	{
		char[] kept = new char[text.Length];
		int count = 0;
		foreach (char c in text)
		{
			if (c != ch)
			{
				kept[count] = c;
				count++;
			}
		}
		return new string(kept, 0, count);
	}

    public static int findIndexSubString(char[] text, string pattern, int startIndex, int index)
    {
        return StringHelper.findIndexSubString(text, pattern, startIndex, index, text.Length - pattern.Length);
    }

	public static int findIndexSubString(char[] text, string pattern, int startIndex, int index, int endIndex)
	{
		int length = pattern.Length;
		int position = startIndex;
		bool found = false;
		for (int i = 0; i < index; i++)
		{
			if (found)
			{
				position += length;
			}
			for (int j = position; j <= endIndex; j++)
			{
				found = false;
				if (text[j] == pattern[0])
				{
					found = true;
					for (int k = 1; k < length; k++)
					{
						if (text[j + k] == pattern[k])
						{
							found = true;
						}
						else
						{
							found = false;
							break;
						}
					}
				}
				position = j;
				if (found)
				{
					break;
				}
			}
		}
		return (!found) ? -1 : position;
	}

	public static int findIndexChar(char[] text, char pattern, int startIndex, int index)
	{
		int length = text.Length;
		int position = startIndex;
		bool found = false;
		for (int i = 0; i < index; i++)
		{
			if (found)
			{
				position++;
			}
			for (int j = position; j <= length - 1; j++)
			{
				found = false;
				if (text[j] == pattern)
				{
					found = true;
					position = j;
					break;
				}
			}
		}
		return (!found) ? -1 : position;
	}

	public static string removeCharacter(char[] text, char ch)
	{
		char[] kept = new char[text.Length];
		int count = 0;
		foreach (char c in text)
		{
			if (c != ch)
			{
				kept[count] = c;
				count++;
			}
		}
		return new string(kept, 0, count);
	}

	/// <summary>
	/// Copies length characters from index; reading past the end of text throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static char[] substring(char[] text, int index, int length)
	{
		char[] result = new char[length];
		int position = index;
		for (int i = 0; i < length; i++)
		{
			result[i] = text[position];
			position++;
		}
		return result;
	}

	/// <summary>
	/// Raw newlines and tabs are removed first, so the only line breaks left are those made from
	/// &lt;/p&gt;, &lt;br /&gt; and &lt;b&gt; tags; the listed numeric entities become plain
	/// quotes, an apostrophe or a hyphen.
	/// </summary>
	public static string removeHTMLCodes(string subs)
	{
		subs = subs.Replace("\n", string.Empty);
		subs = subs.Replace("\t", string.Empty);
		subs = subs.Replace("<p>", string.Empty);
		subs = subs.Replace("</p>", "\n");
		subs = subs.Replace("<br />", "\n");
		subs = subs.Replace("<br/>", "\n");
		subs = subs.Replace("<b>", "\n");
		subs = subs.Replace("</b>", "\n");
		subs = subs.Replace("&#8220;", "\"");
		subs = subs.Replace("&#8221;", "\"");
		subs = subs.Replace("&#8243;", "\"");
		subs = subs.Replace("&#8216;", "'");
		subs = subs.Replace("&#8217;", "'");
		subs = subs.Replace("&#8211;", "-");
		subs = subs.Replace("&nbsp;", " ");
		subs = subs.Replace("<strong>", string.Empty);
		subs = subs.Replace("</strong>", string.Empty);
		subs = subs.Replace("<a>", string.Empty);
		subs = subs.Replace("</a>", string.Empty);
		subs = subs.Replace("<em>", string.Empty);
		subs = subs.Replace("</em>", string.Empty);
		subs = subs.Replace("_blank", string.Empty);
		// Cuts each "<a " tag with attributes through its '>', which is searched for from the tag
		// start; each pass removes one tag, so the loop ends when none remain or a tag is not closed.
		while (true)
		{
			int tagStart = StringHelper.findIndexSubString(subs, "<a ", 0, 1);
			if (tagStart < 0)
			{
				break;
			}
			int tagEnd = StringHelper.findIndexChar(subs, '>', tagStart, 1) + 1;
			if (tagEnd <= 0)
			{
				break;
			}
			subs = subs.Remove(tagStart, tagEnd - tagStart);
		}
		return subs;
	}

	/// <summary>
	/// Wraps by turning spaces into '\n': lineStart is the current line start, lineLimit its limit.
	/// An existing '\n' before the limit starts the next line after it; otherwise the last space at or
	/// before the limit becomes the break, and a line with no space is left whole while the window
	/// moves on by lineLength. Example: "aaa bbb ccc" with 5 breaks at 3 and 7, giving three lines.
	/// </summary>
	public static string StringBreaker(string input, int lineLength, bool isArabic = false)
	{
		char[] chars = input.ToCharArray();
		int lineLimit = lineLength;
		int lineStart = 1;
		if (lineLimit > 0)
		{
			while (lineLimit < chars.Length)
			{
				bool newlineFound = false;
				for (int i = lineStart; i < lineLimit; i++)
				{
					if (chars[i] == '\n')
					{
						lineStart = i + 1;
						lineLimit = lineStart + lineLength;
						newlineFound = true;
						break;
					}
				}
				if (!newlineFound)
				{
					bool spaceFound = false;
					for (int j = lineLimit; j > lineStart; j--)
					{
						if (chars[j] == ' ')
						{
							chars[j] = '\n';
							lineStart = j + 1;
							lineLimit = lineStart + lineLength;
							spaceFound = true;
							break;
						}
					}
					if (!spaceFound)
					{
						lineStart += lineLength;
						lineLimit = lineStart + lineLength;
					}
				}
			}
		}
		string text = new string(chars);
		// Only the order of lines is reversed, so "a\nb\nc" becomes "c\nb\na".
		if (isArabic)
		{
			string[] lines = text.Split(new char[]
			{
				'\n'
			});
			Array.Reverse(lines);
			text = string.Empty;
			for (int k = 0; k < lines.Length - 1; k++)
			{
				text = text + lines[k] + '\n';
			}
			text += lines[lines.Length - 1];
		}
		return text;
	}

	public static int ReturnCounter(string text)
	{
		int count = 0;
		foreach (char c in text)
		{
			if (c == '\n')
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Reads "RRGGBB" or "RRGGBBAA", with an optional "0x" prefix, as high*16+low over 255 per
	/// pair; "0xFF8000" gives r 1, g 128/255, b 0, a 1. Alpha defaults to 1 with six digits; fewer
	/// than six throws IndexOutOfRangeException.
	/// </summary>
	public static Color StringHexToColor(string color)
	{
		if (color.StartsWith("0x"))
		{
			color = color.Remove(0, 2);
		}
		float r = (StringHelper.HexToInt(color[1]) + StringHelper.HexToInt(color[0]) * 16f) / 255f;
		float g = (StringHelper.HexToInt(color[3]) + StringHelper.HexToInt(color[2]) * 16f) / 255f;
		float b = (StringHelper.HexToInt(color[5]) + StringHelper.HexToInt(color[4]) * 16f) / 255f;
		float a = (color.Length <= 6) ? 1f : ((StringHelper.HexToInt(color[7]) + StringHelper.HexToInt(color[6]) * 16f) / 255f);
		return new Color(r, g, b, a);
	}

	/// <summary>
	/// Either letter case works; any non-hex character counts as 0.
	/// </summary>
	private static int HexToInt(char h)
	{
		switch (h)
		{
		case '0':
			return 0;
		case '1':
			return 1;
		case '2':
			return 2;
		case '3':
			return 3;
		case '4':
			return 4;
		case '5':
			return 5;
		case '6':
			return 6;
		case '7':
			return 7;
		case '8':
			return 8;
		case '9':
			return 9;
		case 'A':
		case 'a':
			return 10;
		case 'B':
		case 'b':
			return 11;
		case 'C':
		case 'c':
			return 12;
		case 'D':
		case 'd':
			return 13;
		case 'E':
		case 'e':
			return 14;
		case 'F':
		case 'f':
			return 15;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Case-sensitive; anything but "center" or "right", null included, gives Left.
	/// </summary>
	public static TextAlignment StringToAlignment(string alignment)
	{
		switch (alignment)
		{
		case "center":
			return TextAlignment.Center;
		default:
			return TextAlignment.Left;
		case "right":
			return TextAlignment.Right;
		}
	}

	/// <summary>
	/// Splits at the first two commas: "1.5,2,-3" has commas at 3 and 5, so the parts are "1.5",
	/// "2" and "-3". float.Parse follows the current culture's number format.
	/// </summary>
	public static Vector3 StringToVector3(string vector)
	{
		int yStart = StringHelper.findIndexChar(vector, ',', 0, 1) + 1;
		int zStart = StringHelper.findIndexChar(vector, ',', yStart, 1) + 1;
		int length = vector.Length;
		return new Vector3(float.Parse(vector.Substring(0, yStart - 1)), float.Parse(vector.Substring(yStart, zStart - 1 - yStart)), float.Parse(vector.Substring(zStart, length - zStart)));
	}

	/// <summary>
	/// The first letter u, m or l picks the row and the second l, c or r the column; null or any
	/// other code gives UpperLeft.
	/// </summary>
	public static TextAnchor StringToAnchor(string anchor)
	{
		string text = anchor;
		if (text != null)
		{
			if (!(text == "ul"))
			{
				if (!(text == "uc"))
				{
					if (!(text == "ur"))
					{
						if (!(text == "ml"))
						{
							if (!(text == "mc"))
							{
								if (!(text == "mr"))
								{
									if (!(text == "ll"))
									{
										if (!(text == "lc"))
										{
											if (text == "lr")
											{
												return TextAnchor.LowerRight;
											}
										}
										else
										{
											return TextAnchor.LowerCenter;
										}
									}
									else
									{
										return TextAnchor.LowerLeft;
									}
								}
								else
								{
									return TextAnchor.MiddleRight;
								}
							}
							else
							{
								return TextAnchor.MiddleCenter;
							}
						}
						else
						{
							return TextAnchor.MiddleLeft;
						}
					}
					else
					{
						return TextAnchor.UpperRight;
					}
				}
				else
				{
					return TextAnchor.UpperCenter;
				}
			}
			return TextAnchor.UpperLeft;
		}
		return TextAnchor.UpperLeft;
	}

	/// <summary>
	/// Unknown codes and null give English.
	/// </summary>
	public static SystemLanguage StringToLanguage(string language)
	{
		switch (language)
		{
		case "pt":
			return SystemLanguage.Portuguese;
		case "es":
			return SystemLanguage.Spanish;
		default:
			return SystemLanguage.English;
		case "fr":
			return SystemLanguage.French;
		case "it":
			return SystemLanguage.Italian;
		case "ru":
			return SystemLanguage.Russian;
		case "ar":
			return SystemLanguage.Arabic;
		case "tr":
			return SystemLanguage.Turkish;
		case "de":
			return SystemLanguage.German;
		}
	}

	public static string LanguageToString(SystemLanguage language)
	{
		switch (language)
		{
		case SystemLanguage.Arabic:
			return "ar";
		case SystemLanguage.German:
			return "de";
		default:
			return "en";
		case SystemLanguage.French:
			return "fr";
		case SystemLanguage.Italian:
			return "it";
		case SystemLanguage.Portuguese:
			return "pt";
		case SystemLanguage.Russian:
			return "ru";
		case SystemLanguage.Spanish:
			return "es";
		case SystemLanguage.Turkish:
			return "tr";
		}
	}

	/// <summary>
	/// Weights each digit by 10 to the power of its distance from the end; non-digits, a sign
	/// included, count as 0 but keep their place, so "1a2" gives 102.
	/// </summary>
	public static int StringToInt(string integer)
	{
		int result = 0;
		for (int i = 0; i < integer.Length; i++)
		{
			int exponent = integer.Length - 1 - i;
			int weight = 1;
			if (exponent == 0)
			{
				weight = 1;
			}
			else
			{
				weight = 1;
				for (int j = 0; j < exponent; j++)
				{
					weight *= 10;
				}
			}
			result += StringHelper.CharToInt(integer[i]) * weight;
		}
		return result;
	}

	public static int CharToInt(char integer)
	{
		switch (integer)
		{
		case '0':
			return 0;
		case '1':
			return 1;
		case '2':
			return 2;
		case '3':
			return 3;
		case '4':
			return 4;
		case '5':
			return 5;
		case '6':
			return 6;
		case '7':
			return 7;
		case '8':
			return 8;
		case '9':
			return 9;
		default:
			return 0;
		}
	}
}
