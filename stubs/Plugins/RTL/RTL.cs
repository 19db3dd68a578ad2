// Stand-in for the right-to-left text package: prepares Arabic text for a left-to-right text
// renderer by wrapping it into lines and writing each line's characters in reverse order.
using System.Collections.Generic;
using System.Text;

public static class RTL
{
	/// <summary>
	/// Wraps the text at word boundaries into lines of at most maxLineLength characters (0: no
	/// wrapping) and reverses the characters of each line when reverse is set. Runs of Latin
	/// digits keep their own order when keepNumbersLeftToRight is set, and become Arabic-Indic
	/// digits when useHinduNumbers is set.
	/// </summary>
	public static string GetText(string text, bool reverse, bool useHinduNumbers, int maxLineLength, bool keepNumbersLeftToRight)
	{
		if (string.IsNullOrEmpty(text))
		{
			return text;
		}
		List<string> lines = new List<string>();
		foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
		{
			lines.AddRange(Wrap(paragraph, maxLineLength));
		}
		for (int i = 0; i < lines.Count; i++)
		{
			string line = useHinduNumbers ? ToHinduNumbers(lines[i]) : lines[i];
			lines[i] = reverse ? Reverse(line, keepNumbersLeftToRight) : line;
		}
		return string.Join(System.Environment.NewLine, lines);
	}

	static IEnumerable<string> Wrap(string paragraph, int maxLineLength)
	{
		if (maxLineLength <= 0 || paragraph.Length <= maxLineLength)
		{
			yield return paragraph;
			yield break;
		}
		StringBuilder line = new StringBuilder();
		foreach (string word in paragraph.Split(' '))
		{
			if (line.Length > 0 && line.Length + 1 + word.Length > maxLineLength)
			{
				yield return line.ToString();
				line.Clear();
			}
			if (line.Length > 0)
			{
				line.Append(' ');
			}
			line.Append(word);
		}
		yield return line.ToString();
	}

	static string Reverse(string line, bool keepNumbersLeftToRight)
	{
		StringBuilder reversed = new StringBuilder(line.Length);
		int i = line.Length - 1;
		while (i >= 0)
		{
			if (keepNumbersLeftToRight && IsDigit(line[i]))
			{
				int end = i;
				while (i >= 0 && IsDigit(line[i]))
				{
					i--;
				}
				reversed.Append(line, i + 1, end - i);
				continue;
			}
			reversed.Append(line[i]);
			i--;
		}
		return reversed.ToString();
	}

	static bool IsDigit(char c)
	{
		return (c >= '0' && c <= '9') || (c >= '\u0660' && c <= '\u0669');
	}

	static string ToHinduNumbers(string line)
	{
		StringBuilder sb = new StringBuilder(line);
		for (int i = 0; i < sb.Length; i++)
		{
			if (sb[i] >= '0' && sb[i] <= '9')
			{
				sb[i] = (char)('\u0660' + (sb[i] - '0'));
			}
		}
		return sb.ToString();
	}
}
