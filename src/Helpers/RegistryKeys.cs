/*
 * Reads BeyondCharts and TradeMaster details from the registry for the uninstall steps. Every
 * method catches its own exceptions and falls back to false or an empty string, so callers must
 * treat an empty result as "not found" rather than as an error. A missing key makes OpenSubKey
 * return null, and the resulting NullReferenceException is what triggers the fallback.
 */
using System;
using Microsoft.Win32;

namespace BCTMUninstaller.Helpers
{
    public static class RegistryKeys
    {
        /// <summary>
        /// True when HKCU\BeyondCharts has either an InstallPath or an InstallationPath value;
        /// false when both are absent or the key itself is missing.
        /// </summary>
        public static bool InstallationPathExists()
        {
            try
            {
                RegistryKey beyondChartsKey = Registry.CurrentUser.OpenSubKey("BeyondCharts");
                object iPath = beyondChartsKey.GetValue("InstallPath");
                object instPath = beyondChartsKey.GetValue("InstallationPath");
                beyondChartsKey.Close();
                if (iPath == null && instPath == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }

            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// InstallPath wins when both values exist; InstallationPath is used only when InstallPath
        /// is absent.
        /// </summary>
        public static string GetBCInstallationPath()
        {
            try
            {
                RegistryKey beyondChartsKey = Registry.CurrentUser.OpenSubKey("BeyondCharts");
                object iPath = beyondChartsKey.GetValue("InstallPath");
                object instPath = beyondChartsKey.GetValue("InstallationPath");
                beyondChartsKey.Close();
                if (iPath == null && instPath == null)
                {
                    return string.Empty;
                }
                else
                {
                    if (iPath != null)
                        return iPath.ToString();
                    else
                        return instPath.ToString();
                }

            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Same lookup under HKCU\GPS, with the same preference for InstallPath.
        /// </summary>
        public static string GetTMInstallationPath()
        {
            try
            {
                RegistryKey tmKey = Registry.CurrentUser.OpenSubKey("GPS");
                object iPath = tmKey.GetValue("InstallPath");
                object instPath = tmKey.GetValue("InstallationPath");
                tmKey.Close();
                if (iPath == null && instPath == null)
                {
                    return string.Empty;
                }
                else
                {
                    if (iPath != null)
                        return iPath.ToString();
                    else
                        return instPath.ToString();
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the name of the Uninstall subkey whose DisplayName is exactly BeyondCharts. The
        /// native view returns on its first match; otherwise the Wow6432Node view is scanned in
        /// full and its last match is kept. Both keys are opened writable, so without write rights
        /// the open throws and that view is skipped.
        /// </summary>
        public static string GetBCProductID()
        {
            string value = string.Empty;

            string UNINSTALL_REGKEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(UNINSTALL_REGKEY, true))
                {
                    // An exception partway through, such as an unreadable subkey, abandons the
                    // rest of this view, and the search moves on to the next one.
                    foreach (string skName in key.GetSubKeyNames())
                    {
                        using (RegistryKey sk = key.OpenSubKey(skName))
                        {
                            // The N/A default keeps ToString from failing on entries with no
                            // DisplayName; such entries simply never match.
                            string appname = sk.GetValue("DisplayName", "N/A").ToString();
                            if (appname == "BeyondCharts")
                            {
                                value = skName; //returns the prod_id
                                return value;
                            }
                        }
                    }
                }
            }
            catch { }


            //for x64 system
            string UNINSTALL_REGKEY2 = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
            try
            {
                using (RegistryKey key2 = Registry.LocalMachine.OpenSubKey(UNINSTALL_REGKEY2, true))
                {
                    foreach (string skName in key2.GetSubKeyNames())
                    {
                        using (RegistryKey sk = key2.OpenSubKey(skName))
                        {
                            string appname = sk.GetValue("DisplayName", "N/A").ToString();
                            if (appname == "BeyondCharts")
                            {
                                value = skName; //returns the prod_id
                            }
                        }
                    }
                }
            }
            catch { }



            return value;

        }

        /// <summary>
        /// Searches only the current user's Installer\Products subkeys for a ProductName of
        /// BeyondCharts, and returns the first matching subkey name or an empty string.
        /// </summary>
        public static string GetBCProductCode()
        {
            string value = string.Empty;

            string PRODUCTS_REGKEY = @"Software\Microsoft\Installer\Products";
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(PRODUCTS_REGKEY, true))
                {
                    foreach (string skName in key.GetSubKeyNames())
                    {
                        using (RegistryKey sk = key.OpenSubKey(skName))
                        {
                            string appname = sk.GetValue("ProductName", "N/A").ToString();
                            if (appname == "BeyondCharts")
                            {
                                value = skName; //returns product code
                                return value;
                            }
                        }
                    }
                }
            }
            catch { }

            return value;

        }
    }
}
