// Stand-in for the "Arabic Support for Unity" asset (not served by any registry): ArabicFixer.Fix
// turns logical Arabic text into what a left-to-right renderer must draw: each letter in its
// contextual form (isolated, final, initial, medial), lam-alef ligatures, tashkeel kept or
// dropped, optional Hindu digits, then the line in visual order with Latin and digit runs left
// to right and brackets mirrored. Text without Arabic letters is returned unchanged.
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
	public static class ArabicFixer
	{
		// letter -> isolated, final, initial, medial (0 where the letter has no such form)
		static readonly Dictionary<char, char[]> s_forms = new Dictionary<char, char[]>();
		static readonly Dictionary<char, char[]> s_lamAlef = new Dictionary<char, char[]>
		{
			{ '\u0622', new[] { '\uFEF5', '\uFEF6' } },
			{ '\u0623', new[] { '\uFEF7', '\uFEF8' } },
			{ '\u0625', new[] { '\uFEF9', '\uFEFA' } },
			{ '\u0627', new[] { '\uFEFB', '\uFEFC' } },
		};

		static ArabicFixer()
		{
			// right-joining letters: two forms; dual-joining: four, consecutive from the isolated one
			Two('\u0622', 0xFE81); Two('\u0623', 0xFE83); Two('\u0624', 0xFE85); Two('\u0625', 0xFE87);
			Four('\u0626', 0xFE89); Two('\u0627', 0xFE8D); Four('\u0628', 0xFE8F); Two('\u0629', 0xFE93);
			Four('\u062A', 0xFE95); Four('\u062B', 0xFE99); Four('\u062C', 0xFE9D); Four('\u062D', 0xFEA1);
			Four('\u062E', 0xFEA5); Two('\u062F', 0xFEA9); Two('\u0630', 0xFEAB); Two('\u0631', 0xFEAD);
			Two('\u0632', 0xFEAF); Four('\u0633', 0xFEB1); Four('\u0634', 0xFEB5); Four('\u0635', 0xFEB9);
			Four('\u0636', 0xFEBD); Four('\u0637', 0xFEC1); Four('\u0638', 0xFEC5); Four('\u0639', 0xFEC9);
			Four('\u063A', 0xFECD); Four('\u0641', 0xFED1); Four('\u0642', 0xFED5); Four('\u0643', 0xFED9);
			Four('\u0644', 0xFEDD); Four('\u0645', 0xFEE1); Four('\u0646', 0xFEE5); Four('\u0647', 0xFEE9);
			Two('\u0648', 0xFEED); Two('\u0649', 0xFEEF); Four('\u064A', 0xFEF1);
			Four('\u067E', 0xFB56); Four('\u0686', 0xFB7A); Two('\u0698', 0xFB8A); Four('\u06A9', 0xFB8E);
			Four('\u06AF', 0xFB92); Four('\u06CC', 0xFBFC);
			s_forms['\u0621'] = new[] { '\uFE80', '\0', '\0', '\0' };
			s_forms['\u0640'] = new[] { '\u0640', '\u0640', '\u0640', '\u0640' };
		}
		static void Two(char c, int iso) { s_forms[c] = new[] { (char)iso, (char)(iso + 1), '\0', '\0' }; }
		static void Four(char c, int iso) { s_forms[c] = new[] { (char)iso, (char)(iso + 1), (char)(iso + 2), (char)(iso + 3) }; }

		static bool IsTashkeel(char c) { return (c >= '\u064B' && c <= '\u0652') || c == '\u0670'; }
		static bool IsArabicLetter(char c) { return s_forms.ContainsKey(c); }
		static bool JoinsNext(char c) { char[] f; return s_forms.TryGetValue(c, out f) && f[2] != '\0'; }
		static bool JoinsPrevious(char c) { char[] f; return s_forms.TryGetValue(c, out f) && f[1] != '\0'; }

		public static string Fix(string str) { return Fix(str, false, true); }

		public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
		{
			if (string.IsNullOrEmpty(str)) return str;
			bool arabic = false;
			foreach (char c in str) if (IsArabicLetter(c)) { arabic = true; break; }
			if (!arabic) return str;

			string[] lines = str.Split('\n');
			for (int i = 0; i < lines.Length; i++) lines[i] = Visual(Shape(lines[i], showTashkeel, useHinduNumbers));
			return string.Join("\n", lines);
		}

		static string Shape(string line, bool showTashkeel, bool useHinduNumbers)
		{
			StringBuilder src = new StringBuilder();
			foreach (char c in line)
			{
				if (IsTashkeel(c) && !showTashkeel) continue;
				src.Append(useHinduNumbers && c >= '0' && c <= '9' ? (char)('\u0660' + (c - '0')) : c);
			}
			string s = src.ToString();
			StringBuilder dst = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (!IsArabicLetter(c)) { dst.Append(c); continue; }
				int prev = Neighbour(s, i, -1), next = Neighbour(s, i, +1);
				bool fromPrev = prev >= 0 && JoinsNext(s[prev]) && JoinsPrevious(c);
				char[] lig;
				if (c == '\u0644' && i + 1 < s.Length && s_lamAlef.TryGetValue(s[i + 1], out lig))
				{
					dst.Append(fromPrev ? lig[1] : lig[0]);
					i++;
					continue;
				}
				bool toNext = next >= 0 && JoinsNext(c) && JoinsPrevious(s[next]);
				char[] f = s_forms[c];
				char form = fromPrev && toNext ? f[3] : (fromPrev ? f[1] : (toNext ? f[2] : f[0]));
				dst.Append(form == '\0' ? f[0] : form);
			}
			return dst.ToString();
		}

		/// The index of the nearest letter before or after, skipping tashkeel; -1 if none.
		static int Neighbour(string s, int i, int step)
		{
			for (int j = i + step; j >= 0 && j < s.Length; j += step)
			{
				if (IsTashkeel(s[j])) continue;
				return IsArabicLetter(s[j]) ? j : -1;
			}
			return -1;
		}

		static bool IsLtr(char c)
		{
			if (char.IsDigit(c)) return true;
			return char.IsLetter(c) && !(c >= '\u0600' && c <= '\u06FF') && !(c >= '\uFB50' && c <= '\uFEFF');
		}

		static char Mirror(char c)
		{
			switch (c)
			{
				case '(': return ')'; case ')': return '(';
				case '[': return ']'; case ']': return '[';
				case '{': return '}'; case '}': return '{';
				case '<': return '>'; case '>': return '<';
			}
			return c;
		}

		/// Visual order: right-to-left, with each left-to-right run (and the neutrals inside it) kept as written.
		static string Visual(string s)
		{
			List<string> runs = new List<string>();
			int i = 0;
			while (i < s.Length)
			{
				int start = i;
				if (IsLtr(s[i]))
				{
					int end = i;
					for (int j = i; j < s.Length; j++)
					{
						if (IsLtr(s[j])) end = j;
						else if (char.IsLetter(s[j])) break;
					}
					runs.Add(s.Substring(start, end - start + 1));
					i = end + 1;
				}
				else
				{
					StringBuilder r = new StringBuilder();
					while (i < s.Length && !IsLtr(s[i])) r.Insert(0, Mirror(s[i++]));
					runs.Add(r.ToString());
				}
			}
			runs.Reverse();
			return string.Concat(runs);
		}
	}
}
