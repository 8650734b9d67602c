/*
 * Checks the SQL text helpers. ParserServices.Parse picks a parser for each syntax, and that
 * parser's Parse must run before keyword, name and comment queries. IsValidObjectSource compares
 * the object named in a CREATE script with an expected owner and name and rewrites the script when
 * they differ. ScriptParser.ParseScript splits an install script into batches. Parsed builds and
 * parses an MsSqlServer2000 parser, and Fixed runs the 2005 check with rewriting on and returns
 * the rewritten code.
 */
using System;
using System.Linq;
using Xunit;
using Zalbemex.SqlProfiler.Common;

namespace Zalbemex.SqlProfiler.Tests
{
    public class SqlParserTests
    {
        /// <summary>
        /// Tests join lines with the platform's line break, so expected texts match the breaks the
        /// code keeps.
        /// </summary>
        static readonly string NL = Environment.NewLine;

        static SqlParserBase Parsed(string name, string text)
        {
            // ParserServices.Parse only creates the parser for the text; the scan that finds
            // keywords, names and comments runs in parser.Parse.
            SqlParserBase parser = ParserServices.Parse(ParserSyntax.MsSqlServer2000, name, text);
            parser.Parse();
            return parser;
        }

        [Fact]
        public void ParseGivesTheParserOfEachSyntax()
        {
            Assert.IsType<MsSqlParser>(ParserServices.Parse(ParserSyntax.MsSqlServer2000, "p", ""));
            Assert.IsType<MsSqlParser>(ParserServices.Parse(ParserSyntax.MsSqlServer2005, "p", ""));
            Assert.IsType<SybaseParser>(ParserServices.Parse(ParserSyntax.Sybase, "p", ""));
            Assert.IsType<OracleParser>(ParserServices.Parse(ParserSyntax.Oracle, "p", ""));
            // An Unknown syntax gives no parser at all, so callers must check for null.
            Assert.Null(ParserServices.Parse(ParserSyntax.Unknown, "p", ""));
        }

        [Fact]
        public void TheParsedSpansAnswerForKeywordsNamesAndComments()
        {
            string text = "CREATE PROCEDURE dbo.Orders AS" + NL + "EXEC [Orders]";
            SqlParserBase parser = Parsed("Orders", text);
            // Keyword lookup ignores case, so "create" finds CREATE at 0.
            Assert.Equal(0, parser.IndexOfKeyword("create"));
            Assert.Equal(text.IndexOf("EXEC"), parser.IndexOfKeyword("EXEC", 1));
            Assert.Equal(-1, parser.IndexOfKeyword("SELECT"));
            // With its last argument true, "orders" matches Orders regardless of case; with false,
            // the lowercase name misses.
            Assert.Equal(text.IndexOf("Orders"), parser.IndexOfProcedureName("orders", 1, true));
            Assert.Equal(-1, parser.IndexOfProcedureName("orders", 1, false));
            // A name behind an opening quote is found at the quote.
            Assert.Equal(text.IndexOf("[Orders]"), parser.IndexOfProcedureName("Orders", text.IndexOf("EXEC"), true));
            Assert.False(parser.IsInsideComments(0));
            // A longer name than the one tracked, with the tracked one at the text's end.
            Assert.Equal(-1, parser.IndexOfProcedureName("OrdersArchive", 1, true));
        }

        [Fact]
        public void KeywordsAndNamesInCommentsOrLiteralsAreNotFound()
        {
            string text = "/* CREATE /* Orders */ SELECT */ PRINT 'CREATE Orders'" + NL
                + "-- CREATE Orders" + NL + "INSERT Orders_Log VALUES(1)";
            SqlParserBase parser = Parsed("Orders", text);
            // Every CREATE lies in a nested block comment, a string literal or a -- comment, so
            // none is found; Orders_Log only begins with Orders, so Orders is not found either.
            Assert.Equal(-1, parser.IndexOfKeyword("CREATE"));
            Assert.Equal(-1, parser.IndexOfKeyword("SELECT"));
            Assert.Equal(text.IndexOf("INSERT"), parser.IndexOfKeyword("INSERT"));
            Assert.Equal(-1, parser.IndexOfProcedureName("Orders", 0, true));
            // The nested comment ends at the second */, the -- comment at the line break.
            Assert.True(parser.IsInsideComments(text.IndexOf("SELECT")));
            Assert.False(parser.IsInsideComments(text.IndexOf("PRINT")));
            Assert.True(parser.IsInsideComments(text.IndexOf("-- CREATE") + 5));
            Assert.False(parser.IsInsideComments(text.IndexOf("INSERT")));

            // An apostrophe in a comment starts no literal.
            text = "/* don't */ PRINT 'FROM' SELECT 1 FROM t WHERE x = 'y'";
            parser = Parsed("Orders", text);
            Assert.Equal(text.IndexOf("SELECT"), parser.IndexOfKeyword("SELECT"));
            // The first FROM is inside the literal 'FROM', so the keyword found is the one after
            // SELECT 1, one past the space that the IndexOf search matched.
            Assert.Equal(text.IndexOf(" FROM ") + 1, parser.IndexOfKeyword("FROM"));
        }

        [Fact]
        public void SybaseAndOracleParseWithTheirOwnKeywords()
        {
            SqlParserBase sybase = ParserServices.Parse(ParserSyntax.Sybase, "p", "select 1 /* from */ holdlock");
            sybase.Parse();
            Assert.Equal(0, sybase.IndexOfKeyword("SELECT"));
            Assert.Equal(-1, sybase.IndexOfKeyword("from"));
            Assert.Equal(20, sybase.IndexOfKeyword("holdlock"));
            SqlParserBase oracle = ParserServices.Parse(ParserSyntax.Oracle, "p", "SELECT 1 FROM dual");
            oracle.Parse();
            // The Oracle parser does not report SELECT here, unlike the other two syntaxes.
            Assert.Equal(-1, oracle.IndexOfKeyword("SELECT"));
        }

        static string Fixed(string owner, string name, string code, out bool valid)
        {
            string fixedCode;
            // The true argument turns rewriting on; the rewritten script comes back in fixedCode,
            // and valid tells whether the script already named the object.
            valid = ParserServices.IsValidObjectSource(ParserSyntax.MsSqlServer2005, owner, name, code, true, out fixedCode);
            return fixedCode;
        }

        [Fact]
        public void IsValidObjectSourceRewritesAScriptThatNamesAnotherObject()
        {
            bool valid;
            // A differing owner is replaced by the bracketed expected owner; when the expected
            // owner is dbo, a script with no owner gets only the bracketed name.
            Assert.Equal("CREATE PROCEDURE [sales].[NewName] AS SELECT 1", Fixed("sales", "NewName", "CREATE PROCEDURE dbo.OldName AS SELECT 1", out valid));
            Assert.False(valid);
            Assert.Equal("CREATE PROC [sales].[NewName]" + NL + "AS SELECT 1", Fixed("sales", "NewName", "CREATE PROC [dbo].[OldName]" + NL + "AS SELECT 1", out valid));
            Assert.Equal("CREATE FUNCTION [NewName] () RETURNS int AS BEGIN RETURN 1 END", Fixed("dbo", "NewName", "CREATE FUNCTION OldName () RETURNS int AS BEGIN RETURN 1 END", out valid));
            // An owner that already matches stays as it is.
            Assert.Equal("CREATE TRIGGER /* dbo.Other */ dbo.[NewName] ON t FOR INSERT AS RETURN", Fixed("dbo", "NewName", "CREATE TRIGGER /* dbo.Other */ dbo.OldName ON t FOR INSERT AS RETURN", out valid));
            Assert.False(valid);
            // A trigger's table and a function's parameters are no part of its name.
            Assert.Equal("CREATE TRIGGER [trNew] ON dbo.Orders FOR INSERT AS RETURN", Fixed("dbo", "trNew", "CREATE TRIGGER trOld ON dbo.Orders FOR INSERT AS RETURN", out valid));
            Assert.Equal("CREATE FUNCTION [sales].[NewName](@a int) RETURNS int AS BEGIN RETURN @a END", Fixed("sales", "NewName", "CREATE FUNCTION dbo.OldName(@a int) RETURNS int AS BEGIN RETURN @a END", out valid));

            string fixedCode;
            // With rewriting off, fixedCode is empty. The extra false argument makes case count,
            // so orders no longer matches Orders and the script is rewritten to [Orders].
            Assert.False(ParserServices.IsValidObjectSource(ParserSyntax.MsSqlServer2005, "dbo", "NewName", "CREATE PROC OldName AS RETURN", false, out fixedCode));
            Assert.Equal("", fixedCode);
            Assert.False(ParserServices.IsValidObjectSource(ParserSyntax.MsSqlServer2005, "dbo", "Orders", "CREATE PROC orders AS RETURN", true, out fixedCode, false));
            Assert.Equal("CREATE PROC [Orders] AS RETURN", fixedCode);
        }

        [Fact]
        public void AScriptThatNamesItsObjectOrCannotBeCheckedStaysAsItIs()
        {
            // A matching name, a name that differs only in case, a CREATE found only inside a
            // comment, and a CREATE TABLE all count as valid and come back unchanged.
            foreach (string code in new[] { "CREATE PROCEDURE dbo.[Orders] AS SELECT 1", "CREATE PROC orders AS RETURN", "/* CREATE PROC x AS */ SELECT 1", "CREATE TABLE t (i int)" })
            {
                bool valid;
                Assert.Equal(code, Fixed("dbo", "Orders", code, out valid));
                Assert.True(valid);
            }
            string fixedCode;
            // The Oracle syntax reports the script as valid and unchanged even though it names
            // another object.
            Assert.True(ParserServices.IsValidObjectSource(ParserSyntax.Oracle, "dbo", "Orders", "CREATE PROCEDURE Other AS", true, out fixedCode));
            Assert.Equal("CREATE PROCEDURE Other AS", fixedCode);
        }

        [Fact]
        public void ParseScriptSplitsBatchesAtGoAndKeepsTheSectionsOfTheIfdefsPassed()
        {
            // %ZalbeMex% becomes the schema argument, and go lines of any case or padding end a
            // batch. A #NAME … # section is kept only when NAME is the define passed in, and a
            // #-NAME … # section only when it is not. The blank line after go does not appear, and
            // each kept line ends with a line break.
            string script = string.Join(NL, "CREATE TABLE %ZalbeMex%.Log (i int)", "go", "", "#CLR", "CLR only", "#", "#-CLR", "no CLR", "#",
                "#REG", "REG only", "#", "  GO  ", "SELECT 1");
            Assert.Equal(new[] { "CREATE TABLE Prof.Log (i int)" + NL, "CLR only" + NL, "SELECT 1" + NL },
                ScriptParser.ParseScript(script, "Prof", "CLR"));
            Assert.Equal(new[] { "CREATE TABLE x.Log (i int)" + NL, "no CLR" + NL + "REG only" + NL, "SELECT 1" + NL },
                ScriptParser.ParseScript(script, "x", "REG"));
        }
    }
}
