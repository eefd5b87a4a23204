/*
 * Runs the viewer window on a GridImage loaded from the single grid file named on the command
 * line, returning 1 on wrong argument count.
 */
using System;
using System.Windows.Forms;

namespace Selmetra.Viewer
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: Selmetra.Viewer.exe <grid.txt>  (one row of °C values a line)");
                return 1;
            }
            Application.EnableVisualStyles();
            // Run blocks until the form closes; only then is 0 returned.
            Application.Run(new ViewerForm(new GridImage(args[0])));
            return 0;
        }
    }
}
