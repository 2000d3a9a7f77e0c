/*
 * Runs the uninstaller window on a single-threaded apartment thread, which the COM shell and
 * script-host objects used by the removal steps require.
 */
using System;
using System.Windows.Forms;

namespace BCTMUninstaller
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
