/*
 * Runs the common library's calls one after another on made-up input and prints each result to the
 * console. ScriptParser cuts a script into batches, and ParserServices searches and checks a
 * procedure's source. RegistryStorageManager keeps a recent-files list, which is saved under the
 * current user's registry key and read back by a second manager. The steps share nothing but the
 * console and that key.
 */
using System;
using Zalbemex.SqlProfiler.Common;

// Shows the common library's main calls and prints what each gives.
static class Program
{
	static void Main()
	{
		string nl = Environment.NewLine;

		Console.WriteLine("== ScriptParser.ParseScript, with the CLR section and %ZalbeMex% set to Prof");
		// Two GO lines cut the script, and %ZalbeMex% appears twice. The #CLR and #-CLR sections
		// each end at a line holding only #, so each printed batch shows what ParseScript kept,
		// dropped and replaced.
		string script = "CREATE TABLE %ZalbeMex%.Log (Id int)" + nl + "GO" + nl
			+ "#CLR" + nl + "CREATE ASSEMBLY %ZalbeMex%Clr FROM 'clr.dll'" + nl + "#" + nl
			+ "#-CLR" + nl + "PRINT 'no CLR'" + nl + "#" + nl + "GO" + nl + "SELECT 1";
		foreach (string batch in ScriptParser.ParseScript(script, "Prof", "CLR"))
		{
			Console.WriteLine("-- batch:" + nl + batch);
		}

		Console.WriteLine("== ParserServices: keywords, the procedure name and comments");
		string code = "/* CREATE PROCEDURE dbo.Draft */" + nl + "CREATE PROCEDURE dbo.OldName -- was dbo.Older" + nl + "AS SELECT 'AS' FROM t";
		SqlParserBase parser = ParserServices.Parse(ParserSyntax.MsSqlServer2005, "OldName", code);
		parser.Parse();
		Console.WriteLine("CREATE at " + parser.IndexOfKeyword("CREATE") + ", OldName at " + parser.IndexOfProcedureName("OldName", 0, true)
			+ ", AS at " + parser.IndexOfKeyword("AS") + ", position 3 in a comment: " + parser.IsInsideComments(3));

		Console.WriteLine("== ParserServices.IsValidObjectSource, stored as sales.NewName");
		string fixedCode;
		// The source names dbo.OldName while the check asks for sales.NewName with the flag set;
		// the rewritten script comes back through fixedCode.
		bool valid = ParserServices.IsValidObjectSource(ParserSyntax.MsSqlServer2005, "sales", "NewName", code, true, out fixedCode);
		Console.WriteLine("valid: " + valid + nl + "fixed script:" + nl + fixedCode);

		Console.WriteLine("== RegistryStorageManager: recent files, at most 3, saved and loaded back");
		const string key = @"Software\Zalbemex\SqlProfiler\Examples\RecentFiles";
		RegistryStorageManager recent = new RegistryStorageManager();
		recent.RecentItemType = typeof(RecentFilesNode);
		recent.MruListCount = 3;
		recent.RecentItemAdded += delegate { Console.WriteLine("added, now: " + string.Join(", ", Names(recent))); };
		// Five adds, with a.sql twice, against a limit of three. The event prints the list after
		// each add, showing how repeats and overflow are handled.
		foreach (string file in new[] { "a.sql", "b.sql", "a.sql", "c.sql", "d.sql" })
		{
			RecentFilesNode node = new RecentFilesNode();
			node.FileName = file;
			recent.Add(node);
		}
		recent.Save(key);
		// The fresh manager is given the same RecentItemType as the one that saved, and keeps its
		// default MruListCount while it reads back the key that Save wrote.
		RegistryStorageManager loaded = new RegistryStorageManager();
		loaded.RecentItemType = typeof(RecentFilesNode);
		loaded.Load(key);
		Console.WriteLine("loaded from HKCU\\" + key + ": " + string.Join(", ", Names(loaded)));
	}

	/// <summary>
	/// Turns each of the manager's Items into its ToString text for printing.
	/// </summary>
	static string[] Names(RegistryStorageManager manager)
	{
		return Array.ConvertAll(manager.Items.ToArray(), item => item.ToString());
	}
}
