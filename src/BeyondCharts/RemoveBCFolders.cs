/*
 * Removes the BeyondCharts installation folder itself, the path passed in: StockChartX.ocx in it
 * is unregistered with regsvr32 first, its files and subfolders are deleted one at a time with
 * each outcome logged, and the parent folder is removed when no subfolder is left in it. The work
 * is RemoveTMFolders', on this folder rather than on a sibling.
 */
using System;
using BCTMUninstaller.TradeMaster;

namespace BCTMUninstaller.BeyondCharts
{
    public class RemoveBCFolders
    {
        public static string Execute(string InstallPath)
        {
            return RemoveTMFolders.RemoveInstallFolder(InstallPath, "BC");
        }
    }
}
