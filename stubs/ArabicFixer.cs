// Stand-in for the Arabic support library (UnityArabicSupport.ArabicFixer): shapes Arabic letters
// into their joined presentation forms and reverses each line for left-to-right display, keeping runs
// of digits and Latin text in reading order; digits may be written as Arabic-Indic ones.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityArabicSupport
{
	public static class ArabicFixer
	{
		// Joining class of each letter U+0621..U+064A, in the order of Presentation Forms-B:
		// U = hamza (one form), R = joins only the letter before it (isolated, final), D = joins both
		// sides (isolated, final, initial, medial), Y = alef maksura (D, initial and medial from
		// Forms-A), T = tatweel (joins, keeps its shape), space = no forms.
		const string Classes = "URRRRDRDRDDDDDRRRRDDDDDDDD     TDDDDDDDRYD";
		static readonly int[] isolated = new int[Classes.Length];
		static bool hindu;

		static ArabicFixer()
		{
			for (int i = 0, form = 0xFE80; i < Classes.Length; i++)
			{
				isolated[i] = form;
				form += Classes[i] == 'U' ? 1 : "RY".Contains(Classes[i]) ? 2 : Classes[i] == 'D' ? 4 : 0;
			}
		}

		public static void UseHinduNumbers() { hindu = true; }
		public static void UseDefaultNumbers() { hindu = false; }

		public static string Fix(string text)
		{
			if (text == null) return null;
			return string.Join("\n", text.Split('\n').Select(line => line.Any(c => c >= '\u0621' && c <= '\u064A') ? Reverse(Shape(line)) : line));
		}

		static char Class(char c) { return c >= '\u0621' && c <= '\u064A' ? Classes[c - 0x621] : ' '; }
		static bool IsMark(char c) { return c >= '\u064B' && c <= '\u065F' || c == '\u0670'; }
		static bool IsRtl(char c) { return c >= '\u0600' && c <= '\u06FF' && !(c >= '\u0660' && c <= '\u0669') && !IsMark(c) || c >= '\uFB50' && c <= '\uFEFC'; }
		static bool IsLtr(char c) { return c >= '\u0660' && c <= '\u0669' || char.IsLetterOrDigit(c) && !IsRtl(c); }

		// The nearest character in direction d that is not a vowel mark, or -1.
		static int Neighbour(string s, int i, int d)
		{
			for (i += d; i >= 0 && i < s.Length; i += d) if (!IsMark(s[i])) return i;
			return -1;
		}

		static string Shape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i], k = Class(c);
				if (k == ' ' || k == 'T') { sb.Append(hindu && c >= '0' && c <= '9' ? (char)(c - '0' + 0x660) : c); continue; }
				int p = Neighbour(s, i, -1), n = Neighbour(s, i, 1);
				bool before = k != 'U' && p >= 0 && "DYT".Contains(Class(s[p]));
				int lamAlef = c == '\u0644' && n >= 0 ? "\u0622\u0623\u0625\u0627".IndexOf(s[n]) : -1;
				if (lamAlef >= 0) { sb.Append((char)(0xFEF5 + lamAlef * 2 + (before ? 1 : 0))).Append(s, i + 1, n - i - 1); i = n; continue; }
				bool after = "DYT".Contains(k) && n >= 0 && "RDYT".Contains(Class(s[n]));
				int form = before ? (after ? 3 : 1) : (after ? 2 : 0);
				sb.Append(k == 'Y' && form >= 2 ? (char)(0xFBE8 + form - 2) : (char)(isolated[c - 0x621] + form));
			}
			return sb.ToString();
		}

		// Visual order: characters reversed, vowel marks kept after their letter, runs of Latin text and
		// digits (with what lies between them) kept as they are, brackets mirrored.
		static string Reverse(string s)
		{
			const string Pairs = "()[]{}<>";
			var parts = new List<string>();
			for (int i = 0; i < s.Length; i++)
			{
				if (IsMark(s[i]) && parts.Count > 0) { parts[parts.Count - 1] += s[i]; continue; }
				int end = i;
				if (IsLtr(s[i])) for (int j = i + 1; j < s.Length && !IsRtl(s[j]); j++) if (IsLtr(s[j])) end = j;
				int m = end == i ? Pairs.IndexOf(s[i]) : -1;
				parts.Add(m >= 0 ? Pairs[m ^ 1].ToString() : s.Substring(i, end - i + 1));
				i = end;
			}
			parts.Reverse();
			return string.Concat(parts);
		}
	}
}
