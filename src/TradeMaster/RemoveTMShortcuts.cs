/*
 * Deletes .lnk shortcuts whose target is the SPATradeMaster executable. It searches the current
 * user's Programs folder and its immediate subfolders, the Contoso Labs folder under the all-users
 * Start Menu programs, and the current user's desktop. Each shortcut is opened through WshShell to
 * read its TargetPath, and paths are compared after removing every backslash from both sides. The
 * per-file deletes are guarded, but opening a folder or shortcut is not, so an exception there
 * ends this method and Form1's whole run.
 */
using System;
using System.IO;
using System.ServiceProcess;
using IWshRuntimeLibrary;

namespace BCTMUninstaller.TradeMaster
{
    public class RemoveTMShortcuts
    {
        public static string Execute(string TMLocation)
        {
            string msg = string.Empty;
            msg += "Removing TM Shortcuts...\r\n";

            //TradeMaster Location
            TMLocation = Directory.GetParent(TMLocation).ToString();
            // Example: C:\Apps\Vendor\Charts becomes
            // C:\Apps\Vendor\SPATradeMaster\SPATradeMaster.exe, and removing the backslashes gives
            // C:AppsVendorSPATradeMasterSPATradeMaster.exe, the form every shortcut target is
            // reduced to before comparing.
            TMLocation = Path.Combine(TMLocation, "SPATradeMaster\\SPATradeMaster.exe");
            TMLocation = TMLocation.Replace("\\", "");

            //user
            DirectoryInfo _dinfo = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Programs));

            //get any shortcuts in Programs
            foreach(var fi in _dinfo.GetFiles())
            {
                // The extension test is case-sensitive, so a file ending in .LNK is not examined.
                if(fi.Extension == ".lnk")
                {
                    var shell = new WshShell();
                    // CreateShortcut on an existing .lnk path loads that shortcut, and nothing is
                    // written because Save is never called; this is how its target is read.
                    IWshShortcut link = (IWshShortcut)shell.CreateShortcut(Path.Combine(fi.DirectoryName, fi.Name));

                    string _linkTarget = link.TargetPath;

                    _linkTarget = _linkTarget.Replace("\\", "");

                    // Windows paths ignore letter case, so a target stored with different letter
                    // case, such as a lowercase drive letter, still matches.
                    if(string.Equals(TMLocation, _linkTarget, StringComparison.OrdinalIgnoreCase))
                    {
                        //then delete it

                        try
                        {
                            fi.Delete();
                            msg += " - Deleted " + fi.Name + "\r\n";
                        }
                        catch(Exception ex)
                        {
                            msg += " - Failed to Delete " + fi.Name + ". Exception: " + ex.ToString() + "\r\n";
                        }
                    }
                }
            }




            //Programs folders
            foreach(var di in _dinfo.GetDirectories())
            {
                // Only one level of subfolders under Programs is searched; shortcuts nested deeper
                // are not visited.
                foreach(var fi in di.GetFiles())
                {
                    if(fi.Extension == ".lnk")
                    {
                        var shell = new WshShell();
                        IWshShortcut link = (IWshShortcut)shell.CreateShortcut(Path.Combine(fi.DirectoryName, fi.Name));

                        string _linkTarget = link.TargetPath;

                        _linkTarget = _linkTarget.Replace("\\", "");

                        if(string.Equals(TMLocation, _linkTarget, StringComparison.OrdinalIgnoreCase))
                        {
                            //then delete it

                            try
                            {
                                fi.Delete();
                                msg += " - Deleted " + fi.Name + "\r\n";
                            }
                            catch(Exception ex)
                            {
                                msg += " - Failed to Delete " + fi.Name + ". Exception: " + ex.ToString() + "\r\n";
                            }
                        }
                    }
                }
            }

            //common

            string cmn_StartMenuProg = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // The all-users folder is reached by appending the Start Menu programs path to
            // CommonApplicationData; nothing is searched when that folder does not exist.
            cmn_StartMenuProg = Path.Combine(cmn_StartMenuProg, @"Microsoft\Windows\Start Menu\Programs\Contoso Labs");
            if(Directory.Exists(cmn_StartMenuProg))
            {

                DirectoryInfo _dinfo2 = new DirectoryInfo(cmn_StartMenuProg);
                foreach(var fi in _dinfo2.GetFiles())
                {
                    if(fi.Extension == ".lnk")
                    {
                        var shell = new WshShell();
                        IWshShortcut link = (IWshShortcut)shell.CreateShortcut(Path.Combine(fi.DirectoryName, fi.Name));

                        string _linkTarget = link.TargetPath;

                        _linkTarget = _linkTarget.Replace("\\", "");

                        if(string.Equals(TMLocation, _linkTarget, StringComparison.OrdinalIgnoreCase))
                        {
                            //then delete it

                            try
                            {
                                fi.Delete();
                                msg += " - Deleted " + fi.Name + "\r\n";
                            }
                            catch(Exception ex)
                            {
                                msg += " - Failed to Delete " + fi.Name + ". Exception: " + ex.ToString() + "\r\n";
                            }
                        }
                    }
                }
                //try delete the folder
                try
                {
                    // Directory.Delete without the recursive flag succeeds only on an empty
                    // folder, so the folder stays while any other file remains, and that failure
                    // is ignored.
                    Directory.Delete(cmn_StartMenuProg);
                }
                catch
                {
                }
            }


            //Desktop shortcut
            //\Desktop

            DirectoryInfo _dinfoDesktop = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            // Only the current user's desktop is scanned, not the all-users desktop.
            foreach(var fi in _dinfoDesktop.GetFiles())
            {
                if(fi.Extension == ".lnk")
                {
                    var shell = new WshShell();
                    IWshShortcut link = (IWshShortcut)shell.CreateShortcut(Path.Combine(fi.DirectoryName, fi.Name));

                    string _linkTarget = link.TargetPath;

                    _linkTarget = _linkTarget.Replace("\\", "");

                    if(string.Equals(TMLocation, _linkTarget, StringComparison.OrdinalIgnoreCase))
                    {
                        //then delete it

                        try
                        {
                            fi.Delete();
                            msg += " - Deleted " + fi.Name + "\r\n";
                        }
                        catch(Exception ex)
                        {
                            msg += " - Failed to Delete " + fi.Name + ". Exception: " + ex.ToString() + "\r\n";
                        }
                    }
                }
            }

            return msg;
        }
    }
}
