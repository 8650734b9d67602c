/*
 * Splits an SQL script into batches separated by GO lines, swaps a namespace tag for the given
 * name, and keeps or drops conditional blocks that open with a "#name" line and close with a line
 * of just "#". ParseScript walks the lines and decides each block, while AddToResult does the
 * per-line substitution and batch building.
 */
using System;
using System.Collections.Generic;

namespace Zalbemex.SqlProfiler.Common
{
	public class ScriptParser
	{
		private const string IFDEF_BEGIN = "#";
		private const string IFDEF_END = "";
		private static string[] IFDEF_NAMES = new string[] { "7", "8", "9", "REG", "CLR", "sy", "sql" };
		private const string TAG_NAMESPACE = "%ZalbeMex%";

		public static List<string> ParseScript(string text, string nameSpace, params string[] ifdef)
		{
			List<string> result = new List<string>();
			bool addEncryption = false;
			string[] ifdefs = new string[ifdef.Length];
			for (int i = 0; i < ifdef.Length; i++)
			{
				if (Array.IndexOf(IFDEF_NAMES, ifdef[i]) < 0)
				{
					throw new System.Exception("Unknown ifdef in parameters: " + ifdef[i]);
				}
				ifdefs[i] = "-" + ifdef[i];
			}

			// Parse script
			string[] lines = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
			for (int i=0; i<lines.Length; i++)
			{
				string line = lines[i];

				if (line.StartsWith(IFDEF_BEGIN) && line.EndsWith(IFDEF_END))
				{
					string name = line.Substring(IFDEF_BEGIN.Length, line.Length - IFDEF_BEGIN.Length - IFDEF_END.Length);
					if (Array.IndexOf(IFDEF_NAMES, name.TrimStart('-')) < 0)
					{
						throw new System.Exception("Unknown ifdef in script: " + line);
					}

					// With ifdef {"CLR"}, ifdefs is {"-CLR"}, so a "#CLR" block is kept, a "#-CLR"
					// block is dropped, and a "#-REG" block is kept.
					bool process = !name.StartsWith("-") && Array.IndexOf(ifdef, name) > -1 ||	// ifdef detected
						name.StartsWith("-") && Array.IndexOf(ifdefs, name) < 0	// #-ifdef mean remove from script
						;
					i++;
					// Only a line that is exactly "#" ends the block, so lines inside it that
					// start with "#" are treated as content; an unclosed block runs to the end of
					// the script.
					for (; i<lines.Length; i++)
					{
						string subLine = lines[i];
						if (subLine == "#")
						{
							break;
						}
						if (process) AddToResult(result, subLine, nameSpace, addEncryption);
					}
					continue;
				}

				AddToResult(result, line, nameSpace, addEncryption);
			}
			return result;
		}
		private static void AddToResult(List<string> result, string line, string nameSpace, bool addEncryption)
		{
			line = line.Replace(TAG_NAMESPACE, nameSpace);
			if (addEncryption)
			{
				line = line.Replace("'", "''");
			}
			// A GO line starts a new empty batch, so consecutive or trailing GO lines leave empty
			// entries in the result.
			if (String.Compare(line.Trim(), "GO", true) == 0)
			{
				result.Add(String.Empty);
			}
			else
			{
				// Blank lines are skipped while the current batch is still empty.
				if (result.Count == 0)
				{
					result.Add(String.Empty);
				}

				// Add if no new line at start or file is not empty
				if (line.Trim() != String.Empty || result[result.Count - 1] != String.Empty)
				{
					result[result.Count - 1] += line + Environment.NewLine;
				}
			}
		}

	}
}
