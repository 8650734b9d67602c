// Stand-in for the framework's System.Data.SqlTypes.SqlXml: an XML value as SQL Server hands it to
// a CLR function; the host makes it from the XML text.
namespace System.Data.SqlTypes
{
    public sealed class SqlXml
    {
        public SqlXml(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }
}
