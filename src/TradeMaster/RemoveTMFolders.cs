/*
 * Removes the TradeMaster installation folder, which sits beside the folder passed in: the method
 * takes the parent of the given path and appends SPATradeMaster. The chart control inside is
 * unregistered with regsvr32 first, while its file still exists. Files and subfolders are then
 * deleted one at a time, so a single locked item is logged and skipped rather than stopping the
 * rest. Finally, the shared parent folder is removed if no subfolders are left in it. All outcomes
 * are collected into one log string returned to the caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;

namespace BCTMUninstaller.TradeMaster
{
    public class RemoveTMFolders
    {
        public static string Execute(string InstallPath)
        {
            // Example: C:\Apps\Vendor\Charts gives ParentInstallPath C:\Apps\Vendor and
            // InstallPath C:\Apps\Vendor\SPATradeMaster. Directory.GetParent throws on an empty
            // path, and that exception reaches the caller.
            InstallPath = Directory.GetParent(InstallPath).ToString();
            return RemoveInstallFolder(Path.Combine(InstallPath, "SPATradeMaster"), "TM");
        }

        /// <summary>
        /// Removes the given installation folder and then its parent, as described above; the
        /// BeyondCharts folders step uses it for the BeyondCharts folder itself.
        /// </summary>
        internal static string RemoveInstallFolder(string InstallPath, string Product)
        {
            string msg = string.Empty;
            string ParentInstallPath = Directory.GetParent(InstallPath).ToString();

            string _ocxPath = Path.Combine(InstallPath, "StockChartX.ocx");

            if(InstallPath != string.Empty && InstallPath != null)
            {

                try
                {
                    if(File.Exists(_ocxPath))
                    {
                        msg += "Unregistering StockChartX.ocx at " + _ocxPath + "\r\n";

                        // The quotes keep a path with spaces intact, /u unregisters, and /silent
                        // suppresses regsvr32's dialog boxes. The wait makes unregistration finish
                        // before the folder deletion below begins.
                        ProcessStartInfo startInfo = new ProcessStartInfo("regsvr32.exe", "\"" + _ocxPath + "\" /u /silent");
                        startInfo.UseShellExecute = false;
                        using(Process process = Process.Start(startInfo))
                        {
                            process.WaitForExit();
                        }
                        // This message depends only on regsvr32 starting and exiting; its exit
                        // code is not read.
                        msg += " - Successfully unregistered StockChartX.ocx\r\n";
                    }
                }
                catch
                {
                    msg += " - Failed to unregister StockChartX.ocx\r\n";
                }


                //tm folder
                if(Directory.Exists(InstallPath))
                {
                    msg += "Removing " + Product + " Installation Folder at " + InstallPath + "\r\n";

                    DirectoryInfo di1 = new DirectoryInfo(InstallPath);
                    // Top-level files are deleted first, each in its own try, so one failure is
                    // logged with its full exception text and the loop continues.
                    foreach(FileInfo fi in di1.GetFiles())
                    {
                        try
                        {
                            fi.Delete();
                            msg += " - Deleted " + fi.Name + "\r\n";
                        }
                        catch(Exception ex)
                        {
                            msg += " - Failed to delete file " + fi.Name + ". Exception: " + ex.ToString() + "\r\n";
                        }
                    }
                    // Each immediate subfolder has its top-level files deleted individually for
                    // per-file logging, then is removed recursively with Delete(true), which also
                    // takes any deeper files.
                    foreach(DirectoryInfo di in di1.GetDirectories())
                    {
                        foreach(FileInfo fi in di.GetFiles())
                        {
                            try
                            {
                                fi.Delete();
                                msg += " - Deleted " + fi.Name + "\r\n";
                            }
                            catch(Exception ex)
                            {
                                msg += " - Failed to delete file " + fi.Name + ". Exception: " + ex.ToString() + "\r\n";
                            }
                        }

                        try
                        {
                            if(di1.Name == "BeyondCharts" || di1.Name == "DataUpdater1")
                            {
                                //skip delete folder if the this file is in BeyondCharts or DataUpdater1 folders
                                //might contain other products and should not delete here
                                //most likely a custom data and reports
                            }
                            else
                            {
                                di.Delete(true);
                                msg += " - Deleted " + di.Name + "\r\n";
                            }
                        }
                        catch(Exception ex)
                        {
                            msg += " - Failed to delete folder " + di.Name + ". Exception: " + ex.ToString() + "\r\n";
                        }
                    }
                    try
                    {
                        // A final recursive delete removes whatever the loops left behind; it
                        // fails and is logged if any item inside still cannot be deleted.
                        di1.Delete(true);
                        msg += " - Deleted " + di1.Name + "\r\n";
                    }
                    catch(Exception ex)
                    {
                        msg += " - Failed to delete folder " + di1.Name + ". Exception: " + ex.ToString() + "\r\n";
                    }
                }
            }


            //delete the parent folder of TradeMaster
            if(Directory.Exists(ParentInstallPath))
            {
                DirectoryInfo _diParent = new DirectoryInfo(ParentInstallPath);
                // Only subfolders are counted, so a parent holding just loose files is still
                // deleted recursively along with them. A parent with any remaining folder, for
                // example another product's, is kept.
                if(_diParent.GetDirectories().Length == 0) //after deleting the inner folder, the parent folder should have not folder inside it
                {
                    try
                    {
                        //delete it
                        _diParent.Delete(true);
                        msg += " - Deleted " + _diParent.Name + "\r\n";
                    }
                    catch(Exception ex)
                    {
                        msg += " - Failed to delete folder " + _diParent.Name + ". Exception: " + ex.ToString() + "\r\n";
                    }
                }
            }

            return msg;
        }
    }
}
