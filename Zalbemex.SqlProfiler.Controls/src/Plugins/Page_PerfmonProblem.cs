/*
 * Shows a page for the perfmon problem, with a restart button wired by the constructor to the
 * handler the caller passes in, and a link that opens an article through Process.Start.
 * IsPerfmonStatisticAvailable reports true only when sysperfinfo has rows.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;
using System.Data.Common;
using System.Data.SqlClient;

namespace Zalbemex.SqlProfiler.Controls.Plugins
{
    public partial class Page_PerfmonProblem : UserControl
    {
        private const string SQL_CHECK_PERFMON = "select count(*) from master.dbo.sysperfinfo";
        public Page_PerfmonProblem(EventHandler btnRestartClick)
        {
            InitializeComponent();
            btnRestart.Click += btnRestartClick;
        }
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://support.microsoft.com/default.aspx?scid=kb;en-us;812915&sd=tech");
        }

        public static bool IsPerfmonStatisticAvailable(DbConnection connection)
        {
            try
            {
                // The connection must be an open SqlConnection. A failed cast or a failed query
                // throws, and the catch turns any such exception into false.
                using (IDbCommand command = new SqlCommand(SQL_CHECK_PERFMON, (SqlConnection)connection))
                {
                    // count(*) returns an int; a count of 0 gives false.
                    int recCount = (int)command.ExecuteScalar();
                    return recCount != 0;
                }
            }
            catch (Exception)
            {
                // do nothing;
            }
            return false;
        }
    }
}
