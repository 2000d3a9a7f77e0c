/*
 * Checks whether the uninstaller runs with administrator rights and, when it does not, starts it
 * again through Windows' elevation prompt.
 */
using System;
using System.Diagnostics;
using System.Security.Principal;
using System.Windows.Forms;

namespace BCTMUninstaller.Helpers
{
    public static class SystemHelper
    {
        /// <summary>
        /// True when the current user holds the Administrator role.
        /// </summary>
        public static bool IsAdmin()
        {
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Starts this program's own executable again with the "runas" verb and closes this
        /// instance. When that start is refused, such as a declined elevation prompt, this
        /// instance stays open as it is.
        /// </summary>
        public static void ReStartAppAsAdmin()
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(Application.ExecutablePath);
            startInfo.UseShellExecute = true;
            startInfo.Verb = "runas";
            try
            {
                Process.Start(startInfo);
            }
            catch
            {
                return;
            }
            Application.Exit();
        }
    }
}
