/*
 * Unpins the SPATradeMaster executable from the Start Menu and taskbar by invoking the matching
 * shell verbs on its file through Shell32. It then deletes the Contoso Labs folder under the
 * common Start Menu programs, along with everything in it. The executable path is built as in the
 * other TM steps, from the parent of the given path.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceProcess;

namespace BCTMUninstaller.TradeMaster
{
    public class RemoveTMTaskbarStartMenu
    {
        public static string Execute(string TMLocation)
        {
            TMLocation = Directory.GetParent(TMLocation).ToString();
            TMLocation = Path.Combine(TMLocation, "SPATradeMaster\\SPATradeMaster.exe");
            return Unpin(TMLocation, "TM", "Trademaster", "SPATradeMaster.exe");
        }

        /// <summary>
        /// Unpins the executable at ExePath and deletes the common Start Menu folder, as
        /// described above; the BeyondCharts taskbar step uses it for BeyondCharts.exe.
        /// </summary>
        internal static string Unpin(string ExePath, string Product, string AppName, string ExeName)
        {
            string msg = string.Empty;

            msg += "Removing " + Product + " from Taskbar and Start Menu...\r\n";

            try
            {
                Shell32.Shell shell = new Shell32.Shell();

                string path = System.IO.Path.GetDirectoryName(ExePath);
                string fileName = System.IO.Path.GetFileName(ExePath);

                Shell32.Folder folder = shell.NameSpace(path);
                // A folder that is gone skips only the unpinning; the common Start Menu deletion
                // below still runs.
                if(folder == null)
                {
                    msg += "Cant unpin " + AppName + "\r\n";
                }
                else
                {
                    // ParseName gives null when the executable is missing, so Verbs() then throws and
                    // the catch logs the failure; the Start Menu deletion still runs afterwards.
                    Shell32.FolderItem folderItem = folder.ParseName(fileName);
                    Shell32.FolderItemVerbs verbs = folderItem.Verbs();

                    foreach(Shell32.FolderItemVerb verb in verbs)
                    {
                        // Verb names are compared after dropping the & accelerator markers and
                        // lowercasing, so "Unpin from tas&kbar" becomes "unpin from taskbar"; only
                        // these two display texts trigger an unpin.
                        string verbName = verb.Name.Replace("&", string.Empty).ToLower();

                        if(verbName.Equals("unpin from start menu"))
                        {
                            msg += " - Unpinned " + ExeName + " from the Start Menu\r\n";
                            verb.DoIt();
                        }


                        if(verbName.Equals("unpin from taskbar"))
                        {
                            msg += " - Unpinned " + ExeName + " from the Taskbar\r\n";
                            verb.DoIt();
                        }
                    }
                }
                shell = null;
            }
            catch(Exception ex)
            {
                msg += " - Failed to Unpin " + ExeName + ". Exception: " + ex.ToString() + "\r\n";
            }



            //common start menu
            string _startMenu_Dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu);
            string _bcStartMenuDir = Path.Combine(_startMenu_Dir, @"Programs\Contoso Labs");
            if(Directory.Exists(_bcStartMenuDir))
            {
                try
                {
                    msg += "Deleting shortcut in Common StartUp\r\n";
                    Directory.Delete(_bcStartMenuDir, true);
                }
                catch(Exception ex)
                {
                    msg += " - Failed to delete " + _bcStartMenuDir + ". Exception: " + ex.ToString() + "\r\n";
                }
            }

            msg += "Removing " + Product + " from Taskbar and Start Menu Completed.\r\n";
            return msg;
        }
    }
}
