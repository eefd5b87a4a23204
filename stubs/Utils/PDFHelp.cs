// Stand-in for the utility library's help viewer (namespace Selmetra.Thermography.Utils): it hands
// the request on to the Windows Forms help viewer.
using System.Windows.Forms;

namespace Selmetra.Thermography.Utils
{
    public static class PDFHelp
    {
        public static void ShowHelp(Control parent, string helpFileName, HelpNavigator command, object parameter) {
            Help.ShowHelp(parent, helpFileName, command, parameter);
        }
    }
}
