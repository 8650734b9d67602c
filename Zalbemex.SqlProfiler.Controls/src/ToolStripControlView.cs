/*
 * Hosts a UserControl on a ToolStrip and, if the control has a public property named
 * ToolStripHost, sets it to this host.
 */
using System.Windows.Forms;
using System.Reflection;

namespace Zalbemex.SqlProfiler.Controls
{
    public class ToolStripControlView : ToolStripControlHost  
    {
        public ToolStripControlView(UserControl control) : base(control)
        {
            PropertyInfo info = control.GetType().GetProperty("ToolStripHost");
            if (info != null)
            {
                info.SetValue(control, this, new object[0]);
            }
        }

        public ToolStripDropDown DropDownOwner
        {
            get
            {
                // Null unless the host sits on a drop-down.
                return this.Owner as ToolStripDropDown;
            }
        }
    }

 }
