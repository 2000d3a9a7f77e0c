/*
 * Deletes .lnk shortcuts to BeyondCharts: those whose target is BeyondCharts.exe in the
 * installation folder, and, when a product ID is given, the installer's advertised shortcuts,
 * whose target lies in the Windows Installer folder named after that product ID. It looks where
 * RemoveTMShortcuts looks (the current user's Programs folder and its immediate subfolders, the
 * Contoso Labs folder under the all-users Start Menu programs, the current user's desktop), and
 * compares targets the same way, after removing every backslash. A folder that does not exist,
 * or that Environment.GetFolderPath does not give, is skipped, and each shortcut is tried on its
 * own, so one that cannot be read or deleted is logged and the rest are still examined.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IWshRuntimeLibrary;

namespace BCTMUninstaller.BeyondCharts
{
    public class RemoveBCShortcuts
    {
        public static string Execute(string InstallPath, string ProdId)
        {
            string msg = string.Empty;
            msg += "Removing BC Shortcuts...\r\n";

            string bcLocation = Path.Combine(InstallPath, "BeyondCharts.exe").Replace("\\", "");

            List<string> folders = new List<string>();
            string programs = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
            if(Directory.Exists(programs))
            {
                folders.Add(programs);
                folders.AddRange(Directory.GetDirectories(programs));
            }
            string cmn_StartMenuProg = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            folders.Add(Path.Combine(cmn_StartMenuProg, @"Microsoft\Windows\Start Menu\Programs\Contoso Labs"));
            folders.Add(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));

            foreach(string folder in folders)
            {
                if(!Directory.Exists(folder))
                    continue;

                foreach(var fi in new DirectoryInfo(folder).GetFiles())
                {
                    if(fi.Extension != ".lnk")
                        continue;

                    try
                    {
                        var shell = new WshShell();
                        IWshShortcut link = (IWshShortcut)shell.CreateShortcut(fi.FullName);
                        string _linkTarget = link.TargetPath.Replace("\\", "");

                        if(string.Equals(_linkTarget, bcLocation, StringComparison.OrdinalIgnoreCase) || (ProdId != string.Empty && _linkTarget.IndexOf(ProdId, StringComparison.OrdinalIgnoreCase) >= 0))
                        {
                            fi.Delete();
                            msg += " - Deleted " + fi.Name + "\r\n";
                        }
                    }
                    catch(Exception ex)
                    {
                        msg += " - Failed to Delete " + fi.Name + ". Exception: " + ex.ToString() + "\r\n";
                    }
                }
            }

            return msg;
        }
    }
}
