/*
 * Deletes the registry keys that RegistryKeys reads for BeyondCharts: HKCU\BeyondCharts, the
 * Uninstall entry named after the product ID in both the native and the Wow6432Node view, and the
 * current user's Installer\Products entry named after the product code. An empty product ID or
 * code skips its keys. Each key is tried on its own, and one that is not there is logged as such.
 */
using System;
using Microsoft.Win32;

namespace BCTMUninstaller.BeyondCharts
{
    public class RemoveBCRegistryKeys
    {
        public static string Execute(string ProdId, string ProdCode)
        {
            string msg = string.Empty;
            msg += "Removing BC Registry Keys...\r\n";

            msg += DeleteKey(Registry.CurrentUser, "BeyondCharts");
            if(ProdId != string.Empty)
            {
                msg += DeleteKey(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + ProdId);
                msg += DeleteKey(Registry.LocalMachine, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\" + ProdId);
            }
            if(ProdCode != string.Empty)
            {
                msg += DeleteKey(Registry.CurrentUser, @"Software\Microsoft\Installer\Products\" + ProdCode);
            }

            return msg;
        }

        static string DeleteKey(RegistryKey root, string subKey)
        {
            string name = root.Name + "\\" + subKey;
            try
            {
                using(RegistryKey key = root.OpenSubKey(subKey))
                {
                    if(key == null)
                        return " - " + name + " not found\r\n";
                }
                root.DeleteSubKeyTree(subKey);
                return " - Deleted " + name + "\r\n";
            }
            catch(Exception ex)
            {
                return " - Failed to delete " + name + ". Exception: " + ex.ToString() + "\r\n";
            }
        }
    }
}
