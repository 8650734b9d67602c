/*
 * Locates comments, string literals, keywords, procedure names and given variable names in SQL
 * text, recording each find as start and exclusive end positions in the original text. Parse
 * rebuilds every list in a fixed order: block comments, line comments, their merge, word matches
 * through GetSubstrings, string literals, then a pass that drops comments and literals starting
 * inside each other and word matches starting inside either. IndexOfKeyword, IndexOfProcedureName
 * and IsInsideComments only read these lists, so before the first Parse they return -1 or false.
 * The marker properties are virtual, so a subclass can change the syntax and the keyword list.
 */
using System;
using System.Collections.Generic;

namespace Zalbemex.SqlProfiler.Common
{
	/// <summary>
	/// Summary description for SqlParserBase.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class SqlParserBase
	{
		/// <summary>
		/// The object name becomes the only entry of ProcNames; the text is never changed, and
		/// every stored position indexes into it.
		/// </summary>
		public SqlParserBase(string objectName, string text)
		{
			_text = text;
			procNames = new string[] { objectName };
		}

		/// <summary>
		/// A full parse with no variable names, so the variable list ends up empty.
		/// </summary>
		public void Parse()
		{
			Parse(new string[0]);
		}

		/// <summary>
		/// Ranges are found on a lower-cased copy, but IndexOfKeyword and IndexOfProcedureName cut
		/// the matched text from this original.
		/// </summary>
		private string _text;

		/// <summary>
		/// Коллекция содержит массив из двух эл-тов: X-нач.позиция, Y-конеч.позиция
		/// </summary>
		private List<int[]> commentPositions = new List<int[]>();

		/// <summary>
		/// Line comments only, each running from its dash pair to where the line break starts, or
		/// to the end of the text. Parse merges these same arrays into commentPositions, and
		/// IsInsideComments checks this list on its own.
		/// </summary>
		private List<int[]> commentPositions2 = new List<int[]>();


		/// <summary>
		/// Коллекция содержит массив из двух эл-тов: X-нач.позиция, Y-конеч.позиция
		/// </summary>
		private List<int[]> procCalls = new List<int[]>();

		/// <summary>
		/// Коллекция содержит массив из двух эл-тов: X-нач.позиция, Y-конеч.позиция
		/// </summary>
		private List<int[]> stringConsts = new List<int[]>();

		/// <summary>
		/// Коллекция содержит массив из двух эл-тов: X-нач.позиция, Y-конеч.позиция
		/// </summary>
		private List<int[]> keywords = new List<int[]>();

		/// <summary>
		/// Коллекция содержит массив из двух эл-тов: X-нач.позиция, Y-конеч.позиция
		/// </summary>
		private List<int[]> vars = new List<int[]>();

		private string[] procNames = new string[0];

		/// <summary>
		/// ObjectTypeNames hands out this array itself rather than a copy.
		/// </summary>
		private string[] objectTypeNames = new string[] {"PROCEDURE", "PROC", "TRIGGER", "FUNCTION" };

		/// <summary>
		/// GetSubstrings matches these as whole words, ignoring case. The getter builds a new array
		/// on each call, and overriding it lets a subclass supply another dialect's words.
		/// </summary>
		internal virtual string[] Keywords
		{
			get { return new string[] 
			{
				"ABSOLUTE",
				"ACTION",
				"ADA",
				"ADD",
				"ALL",
				"ALLOCATE",
				"ALTER",
				"AND",
				"ANY",
				"ARE",
				"AS",
				"ASC",
				"ASSERTION",
				"AT",
				"AUTHORIZATION",
				"AVG",
				"BEGIN",
				"BETWEEN",
				"BIT",
				"BIT_LENGTH",
				"BOTH",
				"BY",
				"CASCADE",
				"CASCADED",
				"CASE",
				"CAST",
				"CATALOG",
				"CHAR",
				"CHAR_LENGTH",
				"CHARACTER",
				"CHARACTER_LENGTH",
				"CHECK",
				"CLOSE",
				"COALESCE",
				"COLLATE",
				"COLLATION",
				"COLUMN",
				"COMMIT",
				"CONNECT",
				"CONNECTION",
				"CONSTRAINT",
				"CONSTRAINTS",
				"CONTINUE",
				"CONVERT",
				"CORRESPONDING",
				"COUNT",
				"CREATE",
				"CROSS",
				"CURRENT",
				"CURRENT_DATE",
				"CURRENT_TIME",
				"CURRENT_TIMESTAMP",
				"CURRENT_USER",
				"CURSOR",
				"DATE",
				"DAY",
				"DEALLOCATE",
				"DEC",
				"DECIMAL",
				"DECLARE",
				"DEFAULT",
				"DEFERRABLE",
				"DEFRRED",
				"DELETE",
				"DESC",
				"DESCRIBE",
				"DESCRIPTOR",
				"DIAGNOSTICS",
				"DISCONNECT",
				"DISTINCT",
				"DOMAIN",
				"DOUBLE",
				"DROP",
				"ELSE",
				"END",
				"END-EXEC",
				"ESCAPE",
				"EXCEPT",
				"EXCEPTION",
				"EXEC",
				"EXECUTE",
				"EXISTS",
				"EXTERNAL",
				"EXTRACT",
				"FALSE",
				"FETCH",
				"FIRST",
				"FLOAT",
				"FOR",
				"FOREIGN",
				"FONRTRAN",
				"FOUND",
				"FROM",
				"FULL",
				"FUNCTION",
				"GET",
				"GLOBAL",
				"GO",
				"GOTO",
				"GRANT",
				"GROUP",
				"HAVING",
				"HOUR",
				"IDENTITY",
				"IMMEDIATE",
				"IN",
				"INCLUDE",
				"INDEX",
				"INDICATOR",
				"INITIALLY",
				"INNER",
				"INPUT",
				"INSENSITIVE",
				"INSERT",
				"INT",
				"INTEGER",
				"INTERSECT",
				"INTERVAL",
				"INTO",
				"IS",
				"ISOLATION",
				"JOIN",
				"KEY",
				"LANGUAGE",
				"LAST",
				"LEADING",
				"LEFT",
				"LEVEL",
				"LIKE",
				"LOCAL",
				"MATCH",
				"MAX",
				"MINUTE",
				"MODULE",
				"MONTH",
				"NAMES",
				"NATIONAL",
				"NATURAL",
				"NCHAR",
				"NEXT",
				"NO",
				"NONE",
				"NOT",
				"NULL",
				"NULLIF",
				"NUMERIC",
				"OCTET_LENGTH",
				"OF",
				"ON",
				"ONLY",
				"OPEN",
				"OPTION",
				"OR",
				"ORDER",
				"OUTER",
				"OUTPUT",
				"OVERLAPS",
				"PAD",
				"PARTIAL",
				"PASCAL",
				"POSITION",
				"PRECISION",
				"PREPARE",
				"PRESERVE",
				"PRIMARY",
				"PRIOR",
				"PRIVILEGES",
				"PROCEDURE",
				"PROC",
				"PUBLIC",
				"READ",
				"REAL",
				"REFERENCES",
				"RELATIVE",
				"RESTRICT",
				"REVOKE",
				"RIGHT",
				"ROLLBACK",
				"ROWS",
				"SCHEMA",
				"SCROLL",
				"SECOND",
				"SECTION",
				"SELECT",
				"SESSION",
				"SESSION_USER",
				"SET",
				"SIZE",
				"SMALLINT",
				"SOME",
				"SPACE",
				"SQL",
				"SQLCA",
				"SQLCODE",
				"SQLERROR",
				"SQLSTATE",
				"SQLWARNING",
				"SUBSTRING",
				"SUM",
				"SYSTEM_USER",
				"TABLE",
				"TEMPORARY",
				"THEN",
				"TIME",
				"TIMESTAMP",
				"TIMEZONE_HOUR",
				"TIMEZONE_MINUTE",
				"TO",
				"TRAILING",
				"TRANSACTION",
				"TRANSLATE",
				"TRANSLATION",
				"TRIGGER",
				"TRIM",
				"TRUE",
				"UNION",
				"UNIQUE",
				"UNKNOWN",
				"UPDATE",
				"UPPER",
				"USAGE",
				"USER",
				"USING",
				"VALUE",
				"VALUES",
				"VARCHAR",
				"VARYING",
				"VIEW",
				"WHEN",
				"WHENEVER",
				"WHERE",
				"WITH",
				"WORK",
				"WRITE",
				"YEAR",
				"ZONE",
			}; }
		}


		/// <summary>
		/// A new set of names affects only the next Parse; the existing procedure matches stay
		/// until then.
		/// </summary>
		internal string[] ProcNames
		{
			get { return procNames; }
			set { procNames = value; }
		}

		#region helper methods

		protected bool AllowedCharNearKeywordOrProcName(char ch)
		{
			if(Char.IsLetterOrDigit(ch)) return false;
			switch(ch)
			{
				case '_' :
				case '#' :
				case '$' :
				case '@' :
					return false;
			}
			return true;
		}

		/// <summary>
		/// Returns the whole-word, case-insensitive occurrences of every value as start and
		/// exclusive end pairs, ordered by start, with any range lying inside another range
		/// removed. A text edge counts as an allowed neighbour.
		/// </summary>
		internal List<int[]> GetSubstrings(string code, string[] values)
		{
			code = code.ToLower();
			List<int[]> res = new List<int[]>();
			for(int i = 0; i < values.Length; i++)
			{
				bool next = true;
				int startPos = 0;
				string val = values[i];
				while(next)
				{
					next = false;
					// The next search starts at the end of this hit whether or not the hit was
					// accepted, so overlapping occurrences of one value are skipped.
					int idx = code.IndexOf(val.ToLower(), startPos);
					if(idx > -1)
					{
						int endIdx = idx + val.Length;
						bool keyword = true;
						if(idx > 0 && !AllowedCharNearKeywordOrProcName(code[idx-1])) keyword = false;
						// An endIdx equal to the text length means the word ends the text and has
						// no right neighbour to test.
						if( endIdx <= code.Length-1 && !AllowedCharNearKeywordOrProcName(code[endIdx])) keyword = false;
						if(keyword)
						{
							bool sorted = false;
							// Inserting before the first range with a larger start keeps res
							// sorted; ranges with equal starts stay in the order in which the
							// values were searched.
							for(int j = 0; j < res.Count; j++)
							{
								if(res[j][0] > idx)
								{
									res.Insert(j, new int[] { idx, endIdx });
									sorted = true;
									break;
								}
							}
							if(!sorted)
							{
								res.Add(new int[] { idx, endIdx });
							}
						}
						next = true;
						startPos = endIdx;
					}
				}
			}
			// удаление вложенных подстрок
			int k = 0;
			bool delete = true;
			// Drops each range that lies within another. For END-EXEC at 0..8, END at 0..3 and
			// EXEC at 4..8 also pass the neighbour test because '-' is allowed; both are removed
			// here, leaving the whole keyword.
			while(k < res.Count)
			{
				delete = false;
				int idxK1 = res[k][0];
				int idxK2 = res[k][1];
				for(int j = 0; j < res.Count; j++)
				{
					if(idxK1 >= res[j][0] && 
						idxK2 <= res[j][1] &&
						k != j)
					{
						delete = true;
						break;
					}
				}
				if(delete)
				{
					res.RemoveAt(k);
				}
				else
				{
					k++;
				}
			}
			return res;
		}
		#endregion helper methods

		#region parsing methods

		/// <summary>
		/// Rebuilds all range lists from _text, so repeated calls never carry old ranges over. The
		/// variables are matched as whole words, like keywords. The counter i is shared by most
		/// stages and is reset before each one.
		/// </summary>
		internal virtual void Parse(string[] variables)
		{
			string code = _text;
			int i = 0;
			commentPositions = new List<int[]>();
			commentPositions2 = new List<int[]>();
			procCalls = new List<int[]>();
			stringConsts = new List<int[]>();
			keywords = new List<int[]>();
			vars = new List<int[]>();

			// поиск комментариев - многострочных
			int fromIdx = 0;
			bool next = true;
			while(next)
			{
				next = false;
				int startIdx = code.IndexOf(this.BeginComment, fromIdx);
				if(startIdx > -1)
				{
					int endIdx = code.IndexOf(this.EndComment, startIdx);
					if(startIdx != -1 && endIdx > startIdx)
					{
						if(this.SupportsInnerComments)
						#region SupportsInnerComments == true
						{
							// подсчет кол-ва вложенных комментариев:
							// считаются начала комментариев, расположенные до endIdx,
							// для каждого вложения конец комментария переносится на следующее окончание
							int fromPos = startIdx+1;
							bool found = true;
							int innerCount = 0;
							while(found)
							{
								found = false;
								int idx = code.IndexOf(this.BeginComment, fromPos);
								if(idx < endIdx && idx != -1)
								{
									found = true;
									fromPos = idx+1;
									innerCount++;
								}
							}
							// innerCount can grow inside this loop, so the loop runs until every
							// counted opener is paired or no closer remains.
							for(i = 0; i < innerCount; i++)
							{
								int idx = code.IndexOf(this.EndComment, endIdx+1);
								if(idx < endIdx) break; // дальнейших окончаний комментария нет
								if(idx > endIdx)
								{
									// Openers between the old end and the new one are nested as well.
									int open = code.IndexOf(this.BeginComment, endIdx + this.EndComment.Length);
									while(open > -1 && open < idx)
									{
										innerCount++;
										open = code.IndexOf(this.BeginComment, open + 1);
									}
									endIdx = idx;
								}
							}
						}
						#endregion SupportsInnerComments == true

						// добавить коммент в список комментов
						bool sorted = false;
						for(i = 0; i < commentPositions.Count; i++)
						{
							if(commentPositions[i][0] > startIdx)
							{
								// The stored end is exclusive: the closer's start plus its length.
								commentPositions.Insert(i, new int[] { startIdx , endIdx + this.EndComment.Length});
								sorted = true;
								break;
							}
						}
						if(!sorted)
						{
							commentPositions.Add(new int[] { startIdx , endIdx + this.EndComment.Length});
						}

						next = true;
						// Searching resumes past the closer, so openers inside a finished comment
						// are not picked up again.
						fromIdx = endIdx + 1;
					}
					else // комментарий не закрыт, выделить остаток кода как комментарий
					{
						bool sorted = false;
						for(i = 0; i < commentPositions.Count; i++)
						{
							if(commentPositions[i][0] > startIdx)
							{
								commentPositions.Insert(i, new int[] { startIdx , code.Length});
								sorted = true;
								break;
							}
						}
						if(!sorted)
						{
							commentPositions.Add(new int[] { startIdx , code.Length});
						}

						// Everything after an unclosed opener is comment, so the scan ends here.
						break;
					}
				}
			}

			// поиск комментариев - однострочных
			next = true;
			fromIdx = 0;
			while(next)
			{
				next = false;
				// This pass also finds dash pairs inside block comments and string literals; the
				// nesting removal and the comment-versus-literal pass deal with those.
				int startIdx = code.IndexOf(this.BeginSinleLineComment, fromIdx);
				if(startIdx > -1)
				{
					// The range stops where Environment.NewLine starts, which leaves the break
					// itself outside. If the text's line breaks differ from Environment.NewLine,
					// the first line comment runs to the end of the text.
					int endIdx = code.IndexOf(Environment.NewLine, startIdx);
					if(startIdx != -1 && endIdx > startIdx)
					{
						// добавить коммент в список комментов
						bool sorted = false;
						for(i = 0; i < commentPositions2.Count; i++)
						{
							if(commentPositions2[i][0] > startIdx)
							{
								commentPositions2.Insert(i, new int[] { startIdx , endIdx});
								sorted = true;
								break;
							}
						}
						if(!sorted)
						{
							commentPositions2.Add(new int[] { startIdx , endIdx});
						}

						next = true;
						fromIdx = endIdx + 1;
					}
					else // комментарий не закрыт, выделить остаток кода как комментарий
					{
						bool sorted = false;
						for(i = 0; i < commentPositions2.Count; i++)
						{
							if(commentPositions2[i][0] > startIdx)
							{
								commentPositions2.Insert(i, new int[] { startIdx , code.Length});
								sorted = true;
								break;
							}
						}
						if(!sorted)
						{
							commentPositions2.Add(new int[] { startIdx , code.Length});
						}
						break;
					}
				}
			}
			// объединить многострочные и однострочные комменты
			for(i = 0; i < commentPositions2.Count; i++)
			{
				// Each line comment goes in before the first block comment that starts later, so
				// commentPositions holds both kinds sorted by start; commentPositions2 keeps
				// referring to the same arrays.
				bool sorted = false;
				for(int j = 0; j < commentPositions.Count; j++)
				{
					if(commentPositions2[i][0] < commentPositions[j][0])
					{
						commentPositions.Insert(j, commentPositions2[i]);
						sorted = true;
						break;
					}
				}
				if(!sorted)
				{
					commentPositions.Add(commentPositions2[i]);
				}
			}
			// удалить вложенные комменты
			i = 0;
			while(i < commentPositions.Count)
			{
				int j = i+1;
				while(j < commentPositions.Count)
				{
					if(commentPositions[i][0] <= commentPositions[j][0] && commentPositions[i][1] >= commentPositions[j][1])
					{
						commentPositions.RemoveAt(j);
					}
					else
					{
						j++;
					}
				}
				i++;
			}
			// поиск имен процедур и функций
			procCalls = GetSubstrings(code, this.ProcNames);
			// поиск ключевых слов
			keywords = GetSubstrings(code, this.Keywords);
			// поиск переменных
			vars = GetSubstrings(code, variables);

			// поиск строковых констант
			fromIdx = 0;
			next = true;
			while(next)
			{
				next = false;
				// An apostrophe inside a comment that begins in code starts no literal; the scan
				// goes on after that comment.
				int startIdx = code.IndexOf(this.BeginStringConst, fromIdx);
				if(startIdx > -1)
				{
					// The test only considers comments whose start is at or after fromIdx, the
					// point from which the scan resumed.
					bool commented = false;
					for(i = 0; i < commentPositions.Count; i++)
					{
						if(commentPositions[i][0] >= fromIdx && commentPositions[i][0] < startIdx && startIdx < commentPositions[i][1])
						{
							commented = true;
							fromIdx = commentPositions[i][1];
							break;
						}
					}
					if(commented)
					{
						next = true;
						continue;
					}
					bool nextEnding = true;
					int endIdx = code.IndexOf(this.EndStringConst, startIdx+1);
					while(nextEnding)
					{
						// A candidate closer that is directly followed by another apostrophe is an
						// escaped quote, and the search moves past the pair. In 'it''s' the
						// candidate at 3 is followed by one at 4, so the search resumes at 5 and
						// stops at 6. A doubled quote that ends the text is taken as a closer.
						nextEnding = endIdx > -1 && 
							(endIdx + this.QuoteMark.Length < code.Length && code.Substring(endIdx, this.QuoteMark.Length) == this.QuoteMark);
						if(nextEnding) // экранированная кавычка, не окончание строки
						{
							int newEnd = code.IndexOf(this.EndStringConst, endIdx + this.QuoteMark.Length);
							if(newEnd != -1)
							{
								endIdx = newEnd;
							}
							else
							{
								endIdx = -1;
								break; // незакрытая кавычка
							}
						}
					}
					// An unclosed literal leaves endIdx at -1, so nothing is recorded and next
					// stays false, which ends the scan.
					if(startIdx != -1 && endIdx > startIdx)
					{
						// The stored end is endIdx plus EndComment's length minus one, which with
						// the default markers is one past the closing apostrophe: 0..7 for
						// 'it''s'.
						stringConsts.Add(new int[] { startIdx , endIdx + this.EndComment.Length - 1});
						next = true;
						fromIdx = endIdx + 1;
					}
				}
			}
			// удаление процедур/ключевых слов/переменных, расположенных в комментах или строковых константах
			// удаление строковых констант, расположенных в комментах
			/// filtered procCalls
			/// filtered keywords
			/// filtered vars
			int commIndx = 0;
			int strIndx = 0;
			// Walks comments and literals together in start order. Whichever starts first wins,
			// and every item of the other kind that starts strictly inside it is removed; the walk
			// stops once either list runs out. In select '--x' from t the literal at 7 starts
			// before the line comment at 8, so that comment is dropped.
			while(strIndx != stringConsts.Count && commIndx != commentPositions.Count)
			{
				int commIdxStart = commentPositions[commIndx][0];
				int strIdxStart = stringConsts[strIndx][0];
				if(commIdxStart < strIdxStart)
				{
					// последующие строки кода - неокончание комментария
					i = 0;
					while(i < stringConsts.Count)
					{
						int startPos = commentPositions[commIndx][0];
						int endPos = commentPositions[commIndx][1];
						if(stringConsts[i][0] > startPos && stringConsts[i][0] < endPos)
						{
							stringConsts.RemoveAt(i);
						}
						else
						{
							i++;
						}
					}
					commIndx++;
				}
				else if(commIdxStart > strIdxStart)
				{
					// строковая константа - неокончание комментария
					i = 0;
					while(i < commentPositions.Count)
					{
						int startPos = stringConsts[strIndx][0];
						int endPos = stringConsts[strIndx][1];
						if(commentPositions[i][0] > startPos && commentPositions[i][0] < endPos)
						{
							commentPositions.RemoveAt(i);
						}
						else
						{
							i++;
						}
					}
					strIndx++;
				}
			}
			// удаление процедур, расположенных в комменте
			i = 0;
			// A match is dropped when it starts strictly after a comment's first character and
			// before that comment's end; the same rule is applied to keywords and variables below.
			while(i < procCalls.Count)
			{
				int startStr = procCalls[i][0];
				bool rem = false;
				for(int j = 0; j < commentPositions.Count; j++)
				{
					int startComm = commentPositions[j][0];
					int endComm = commentPositions[j][1];
					if(startStr > startComm && startStr < endComm)
					{
						rem = true;
						break;
					}
				}
				if(rem)
				{
					procCalls.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
			// удаление ключевых слов, расположенных в комменте
			i = 0;
			while(i < keywords.Count)
			{
				int startStr = keywords[i][0];
				bool rem = false;
				for(int j = 0; j < commentPositions.Count; j++)
				{
					int startComm = commentPositions[j][0];
					int endComm = commentPositions[j][1];
					if(startStr > startComm && startStr < endComm)
					{
						rem = true;
						break;
					}
				}
				if(rem)
				{
					keywords.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
			// удаление переменных, расположенных в комменте
			i = 0;
			while(i < vars.Count)
			{
				int startStr = vars[i][0];
				bool rem = false;
				for(int j = 0; j < commentPositions.Count; j++)
				{
					int startComm = commentPositions[j][0];
					int endComm = commentPositions[j][1];
					if(startStr > startComm && startStr < endComm)
					{
						rem = true;
						break;
					}
				}
				if(rem)
				{
					vars.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
			// удаление процедур, расположенных в конст-строке
			i = 0;
			// The same filtering against string literals, using the ranges that remain after
			// comments removed the literals starting inside them.
			while(i < procCalls.Count)
			{
				int startStr = procCalls[i][0];
				bool rem = false;
				for(int j = 0; j < stringConsts.Count; j++)
				{
					int startComm = stringConsts[j][0];
					int endComm = stringConsts[j][1];
					if(startStr > startComm && startStr < endComm)
					{
						rem = true;
						break;
					}
				}
				if(rem)
				{
					procCalls.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
			// удаление ключевых слов, расположенных в конст-строке
			i = 0;
			while(i < keywords.Count)
			{
				int startStr = keywords[i][0];
				bool rem = false;
				for(int j = 0; j < stringConsts.Count; j++)
				{
					int startComm = stringConsts[j][0];
					int endComm = stringConsts[j][1];
					if(startStr > startComm && startStr < endComm)
					{
						rem = true;
						break;
					}
				}
				if(rem)
				{
					keywords.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
			// удаление переменных, расположенных в конст-строке
			i = 0;
			while(i < vars.Count)
			{
				int startStr = vars[i][0];
				bool rem = false;
				for(int j = 0; j < stringConsts.Count; j++)
				{
					int startComm = stringConsts[j][0];
					int endComm = stringConsts[j][1];
					if(startStr > startComm && startStr < endComm)
					{
						rem = true;
						break;
					}
				}
				if(rem)
				{
					vars.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
		}
		#endregion parsing methods

		public int IndexOfKeyword(string keyword)
		{
			return IndexOfKeyword(keyword, 0);
		}
		
		/// <summary>
		/// Returns the start of the earliest surviving keyword match at or after startPos whose
		/// text equals keyword, ignoring case, or -1. A keyword inside a comment or literal is
		/// never found, since Parse removed it.
		/// </summary>
		public int IndexOfKeyword(string keyword, int startPos)
		{
			for(int i = 0; i < keywords.Count; i++)
			{
				int kwstart = keywords[i][0]; 
				int kwend = keywords[i][1];
				if(kwstart < startPos) continue;
				string keywr = _text.Substring(kwstart, kwend-kwstart);
				if(String.Compare(keyword, keywr, true) == 0)
				{
					return kwstart;
				}
			}
			return -1;
		}

		/// <summary>
		/// Returns the start of the earliest procedure-name match at or after startIdx whose text
		/// equals name, or -1. When an opening object quote precedes the match, the result steps
		/// back onto the quote, so for exec [MyProc] with the name at 6 the result is 5. A match at
		/// position 0 is skipped.
		/// </summary>
		public int IndexOfProcedureName(string name, int startIdx, bool ignoreCase)
		{
			for(int i = 0; i < procCalls.Count; i++)
			{
				if(procCalls[i][0] < startIdx)
				{
					continue;
				}
				int itemStartIdx = procCalls[i][0];

				if(itemStartIdx>0)
				{
					string itemName = _text.Substring(procCalls[i][0], procCalls[i][1] - procCalls[i][0]);
					
					if(String.Compare(itemName, name, ignoreCase) == 0)
					{
						char beforeCh = _text[itemStartIdx-1];
						for(int j = 0; j < this.BeginObjectQuoteMarks.Length; j++)
						{
							if(beforeCh == BeginObjectQuoteMarks[j][0])
							{
								itemStartIdx -- ;
								break;
							}
						}
						return itemStartIdx;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// The name is not compared: the earliest recorded match at or after startIdx is returned,
		/// stepping back over an opening quote as in the overload above, and a match at 0 is
		/// returned as 0.
		/// </summary>
		public int IndexOfProcedureName(string name, int startIdx)
		{
			for(int i = 0; i < procCalls.Count; i++)
			{
				if(procCalls[i][0] < startIdx)
				{
					continue;
				}
				int itemStartIdx = procCalls[i][0];
				if(itemStartIdx>0)
				{
					char beforeCh = _text[itemStartIdx-1];
					for(int j = 0; j < this.BeginObjectQuoteMarks.Length; j++)
					{
						if(beforeCh == BeginObjectQuoteMarks[j][0])
						{
							itemStartIdx -- ;
							break;
						}
					}
				}
				return itemStartIdx;
			}
			return -1;
		}

		/// <summary>
		/// Checks the merged list with an exclusive end, then the line comment list with an
		/// inclusive end, so the position where a line comment's line break starts also counts.
		/// </summary>
		public bool IsInsideComments(int index)
		{
			for(int i = 0; i < commentPositions.Count; i++)
			{
				int startidx = commentPositions[i][0];
				int endidx = commentPositions[i][1];
				if(index >= startidx && index < endidx)
				{
					return true;
				}
			}
			for(int i = 0; i < commentPositions2.Count; i++)
			{
				int startidx = commentPositions2[i][0];
				int endidx = commentPositions2[i][1];
				if(index >= startidx && index <= endidx)
				{
					return true;
				}
			}
			return false;
		}

		#region properties

		/// <summary>
		/// IndexOfProcedureName compares only the first character of each mark with the character
		/// before a match.
		/// </summary>
		public virtual string[] BeginObjectQuoteMarks
		{
			get { return new string[] { "[" , "\"" }; }
		}
		public virtual string[] EndObjectQuoteMarks
		{
			get { return new string[] { "]", "\"" }; }
		}
		public virtual string ObjectNameDelimiter
		{
			get {return ".";}
		}
		/// <summary>
		/// Besides marking block comments, Parse uses EndComment's length when it sizes string
		/// literal ranges.
		/// </summary>
		public virtual string BeginComment
		{
			get { return "/*";}
		}

		public virtual string EndComment
		{
			get { return "*/";}
		}

		public virtual string BeginStringConst
		{
			get { return "'"; }
		}

		public virtual string BeginSinleLineComment
		{
			get { return "--"; }
		}

		/// <summary>
		/// Two apostrophes in a row inside a literal stand for one quote and do not end it.
		/// </summary>
		public virtual string QuoteMark
		{
			get { return "''"; }
		}



		public virtual string EndStringConst
		{
			get { return "'"; }
		}

		public virtual string[] ObjectTypeNames
		{
			get { return objectTypeNames; }
		}

		/// <summary>
		/// When false, the first closer ends a block comment, whatever openers lie inside it.
		/// </summary>
		public virtual bool SupportsInnerComments
		{
			get { return true;}
		}

		#endregion properties


	}
}
