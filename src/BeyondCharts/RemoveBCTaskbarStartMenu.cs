/*
 * Unpins BeyondCharts.exe, found directly in the installation folder passed in, from the Start
 * Menu and taskbar through the shell verbs, then deletes the Contoso Labs folder under the common
 * Start Menu programs. The work is RemoveTMTaskbarStartMenu's, for the BeyondCharts executable.
 */
using System;
using System.IO;
using BCTMUninstaller.TradeMaster;

namespace BCTMUninstaller.BeyondCharts
{
    public class RemoveBCTaskbarStartMenu
    {
        public static string Execute(string InstallPath)
        {
            string bcLocation = Path.Combine(InstallPath, "BeyondCharts.exe");
            return RemoveTMTaskbarStartMenu.Unpin(bcLocation, "BC", "BeyondCharts", "BeyondCharts.exe");
        }
    }
}
