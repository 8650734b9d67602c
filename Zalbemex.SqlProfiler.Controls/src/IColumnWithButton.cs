/*
 * Describes the button caption, width and height a grid column carries.
 */
namespace Zalbemex.SqlProfiler.Controls
{
    public interface IColumnWithButton
    {
        string ButtonText
        {
            get;
            set;
        }

        int ButtonWidth
        {
            get;
            set;
        }

        int ButtonHeight
        {
            get;
            set;
        }
    }
}
