/*
 * The BeyondCharts steps 1 to 6, each on its own, and the registry lookups they rest on.
 */
using System.IO;
using BCTMUninstaller.BeyondCharts;
using BCTMUninstaller.Helpers;
using Microsoft.Win32;
using Xunit;

namespace BCTMUninstaller.Tests
{
    /// <summary>
    /// Runs each BeyondCharts removal step on its own against a fresh Sandbox, so a test sees only
    /// the files, pins and keys it makes itself. Log text is matched as exact substrings, "\r\n"
    /// endings included, so a change to a step's wording breaks these tests.
    /// </summary>
    public class BeyondChartsStepTests
    {
        [Fact]
        public void Step1UnpinsBeyondChartsOnly()
        {
            using(Sandbox box = new Sandbox())
            {
                box.Write("Charts/BeyondCharts/BeyondCharts.exe");
                string taskbar = box.Pin("TaskBar", "BeyondCharts");
                string startMenu = box.Pin("StartMenu", "BeyondCharts");
                // A taskbar pin named Other must survive, which shows that pins are matched by the
                // program's name rather than the pin folder being emptied.
                string other = box.Pin("TaskBar", "Other");

                // The installation folder is passed, not the executable; the step joins
                // BeyondCharts.exe onto it itself.
                string log = RemoveBCTaskbarStartMenu.Execute(box.PathOf("Charts/BeyondCharts"));

                Assert.Contains(" - Unpinned BeyondCharts.exe from the Taskbar\r\n", log);
                Assert.Contains(" - Unpinned BeyondCharts.exe from the Start Menu\r\n", log);
                Assert.False(File.Exists(taskbar) || File.Exists(startMenu));
                Assert.True(File.Exists(other));
            }
        }

        [Fact]
        public void Step2RemovesTheFolderButKeepsAParentWithAnotherProduct()
        {
            using(Sandbox box = new Sandbox())
            {
                string bc = box.PathOf("Charts/BeyondCharts");
                box.Write("Charts/BeyondCharts/BeyondCharts.exe");
                string ocx = box.Write("Charts/BeyondCharts/StockChartX.ocx");
                box.Write("Charts/BeyondCharts/Reports/report.txt");
                // A sibling product under Charts keeps that parent folder: the parent is removed
                // only when no subfolder is left, so here only BeyondCharts goes.
                box.Write("Charts/Other/Other.exe");

                string log = RemoveBCFolders.Execute(bc);

                // The unregister lines carry the ocx's full path and must come right before each
                // other, ahead of the folder removal.
                Assert.Contains("Unregistering StockChartX.ocx at " + ocx + "\r\n - Successfully unregistered StockChartX.ocx\r\n", log);
                Assert.Contains("Removing BC Installation Folder at " + bc + "\r\n", log);
                Assert.Contains(" - Deleted report.txt\r\n", log);
                // The folder's own deletion is the last log line: it follows every file and
                // subfolder inside it, and no parent removal follows it because Other is still
                // there.
                Assert.EndsWith(" - Deleted BeyondCharts\r\n", log);
                Assert.False(Directory.Exists(bc));
                Assert.True(File.Exists(box.PathOf("Charts/Other/Other.exe")));
            }
        }

        [Fact]
        public void Step3DeletesTheKeysThatAreThere()
        {
            // The Sandbox is kept only for its Dispose, which deletes these keys again even when
            // an assertion fails.
            using(new Sandbox())
            {
                Sandbox.SetValue(Registry.CurrentUser, "BeyondCharts", "InstallPath", "/nowhere");
                // Only the native Uninstall key is made, so the Wow6432Node key is expected to be
                // reported as not found.
                Sandbox.SetValue(Registry.LocalMachine, Sandbox.Uninstall + Sandbox.ProdId, "DisplayName", "BeyondCharts");
                Sandbox.SetValue(Registry.CurrentUser, Sandbox.Products + Sandbox.ProdCode, "ProductName", "BeyondCharts");

                string log = RemoveBCRegistryKeys.Execute(Sandbox.ProdId, Sandbox.ProdCode);

                Assert.Contains(" - Deleted HKEY_CURRENT_USER\\BeyondCharts\r\n", log);
                Assert.Contains(" - Deleted HKEY_LOCAL_MACHINE\\" + Sandbox.Uninstall + Sandbox.ProdId + "\r\n", log);
                Assert.Contains("Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + Sandbox.ProdId + " not found\r\n", log);
                Assert.Contains(" - Deleted HKEY_CURRENT_USER\\" + Sandbox.Products + Sandbox.ProdCode + "\r\n", log);
                Assert.False(Sandbox.KeyExists(Registry.CurrentUser, "BeyondCharts"));
                Assert.False(Sandbox.KeyExists(Registry.LocalMachine, Sandbox.Uninstall + Sandbox.ProdId));
                Assert.False(Sandbox.KeyExists(Registry.CurrentUser, Sandbox.Products + Sandbox.ProdCode));

                // With an empty product ID and code neither Uninstall key is tried, so no log line
                // names one; HKCU\BeyondCharts is already gone and is only reported as missing.
                Assert.DoesNotContain("Uninstall", RemoveBCRegistryKeys.Execute("", ""));
            }
        }

        [Fact]
        public void Step4DeletesBeyondChartsAndAdvertisedShortcuts()
        {
            using(Sandbox box = new Sandbox())
            {
                string bc = box.PathOf("Charts/BeyondCharts");
                string direct = box.Shortcut("Desktop/BeyondCharts.lnk", Path.Combine(bc, "BeyondCharts.exe"));
                // An advertised shortcut's target holds the product ID in its path; any target
                // containing it, ignoring case, is deleted.
                string advertised = box.Shortcut("Desktop/Charts.lnk", @"C:\Windows\Installer\" + Sandbox.ProdId + @"\icon.exe");
                // Same folder as BeyondCharts.exe but another file, and no product ID in the path,
                // so this shortcut is kept.
                string other = box.Shortcut("Desktop/Other.lnk", Path.Combine(bc, "Other.exe"));
                // Seven bytes of text cannot hold the link flags read at offset 0x14, so reading
                // it throws; the failure is logged and the loop goes on to the other shortcuts.
                box.Write("Desktop/Broken.lnk", "no link");

                string log = RemoveBCShortcuts.Execute(bc, Sandbox.ProdId);

                Assert.Contains(" - Deleted BeyondCharts.lnk\r\n", log);
                Assert.Contains(" - Deleted Charts.lnk\r\n", log);
                Assert.Contains(" - Failed to Delete Broken.lnk. Exception: ", log);
                Assert.False(File.Exists(direct) || File.Exists(advertised));
                Assert.True(File.Exists(other));
            }
        }

        [Fact]
        public void Step5StopsAndDeletesTheServiceAndReportsAMissingOne()
        {
            using(Sandbox box = new Sandbox())
            {
                // The service is set up as a file named after it, holding RUNNING, in the services
                // folder that Sandbox makes; deleting the service removes that file.
                string service = box.Write("services/BCUpdaterService", "RUNNING");

                string log = RemoveBCUpdaterService.Execute();

                Assert.Contains(" - sc stop BCUpdaterService exited with code 0\r\n", log);
                Assert.Contains(" - [SC] DeleteService SUCCESS\r\n", log);
                Assert.False(File.Exists(service));
                // A second run finds no service, and sc's answer is logged line by line, each line
                // trimmed.
                Assert.Contains(" - [SC] OpenService FAILED 1060:\r\n", RemoveBCUpdaterService.Execute());
            }
        }

        [Fact]
        public void Step6RemovesOnlyBeyondChartsStores()
        {
            using(Sandbox box = new Sandbox())
            {
                // LocalApplicationData points into the sandbox, where no IsolatedStorage folder
                // exists yet.
                Assert.Contains(" - No isolated storage folder found\r\n", RemoveIsolatedStorage.Execute());

                // Any identity.dat whose text contains BeyondCharts marks its folder as a store to
                // delete.
                string bc = Path.GetDirectoryName(box.Write("data/IsolatedStorage/a1/b2/Url.bc/identity.dat", "file:///C:/Apps/Vendor/Charts/BeyondCharts/BeyondCharts.exe"));
                // A file nested deeper in the store goes with it, since the whole folder is
                // deleted.
                box.Write("data/IsolatedStorage/a1/b2/Url.bc/AssemFiles/settings.xml");
                string other = box.Write("data/IsolatedStorage/a1/b2/Url.other/identity.dat", "file:///C:/Apps/Other/Other.exe");

                string log = RemoveIsolatedStorage.Execute();

                Assert.Contains(" - Deleted " + bc + "\r\n", log);
                Assert.False(Directory.Exists(bc));
                Assert.True(File.Exists(other));
                // On a second run only the other store is left, so nothing is removed and the
                // "none found" line is logged.
                Assert.Contains(" - No BeyondCharts isolated storage found\r\n", RemoveIsolatedStorage.Execute());
            }
        }

        [Fact]
        public void RegistryLookups()
        {
            using(new Sandbox())
            {
                // With no keys present, every lookup gives an empty string, not null.
                Assert.False(RegistryKeys.InstallationPathExists());
                Assert.Equal("", RegistryKeys.GetBCInstallationPath());
                Assert.Equal("", RegistryKeys.GetTMInstallationPath());
                Assert.Equal("", RegistryKeys.GetBCProductID());
                Assert.Equal("", RegistryKeys.GetBCProductCode());

                // InstallationPath alone is enough for the path check and is used for the
                // BeyondCharts path while InstallPath is absent.
                Sandbox.SetValue(Registry.CurrentUser, "BeyondCharts", "InstallationPath", "/second");
                Assert.True(RegistryKeys.InstallationPathExists());
                Assert.Equal("/second", RegistryKeys.GetBCInstallationPath());
                // Once InstallPath is set as well, its value wins over InstallationPath.
                Sandbox.SetValue(Registry.CurrentUser, "BeyondCharts", "InstallPath", "/first");
                Assert.Equal("/first", RegistryKeys.GetBCInstallationPath());

                Sandbox.SetValue(Registry.CurrentUser, "GPS", "InstallationPath", "/tm");
                Assert.Equal("/tm", RegistryKeys.GetTMInstallationPath());

                // The product ID and code are expected to come back as the names of the keys made
                // here.
                Sandbox.SetValue(Registry.LocalMachine, Sandbox.Uninstall + Sandbox.ProdId, "DisplayName", "BeyondCharts");
                Sandbox.SetValue(Registry.CurrentUser, Sandbox.Products + Sandbox.ProdCode, "ProductName", "BeyondCharts");
                // Mono keeps subkey names in lower case; Windows keeps them as written.
                Assert.Equal(Sandbox.ProdId, RegistryKeys.GetBCProductID(), ignoreCase: true);
                Assert.Equal(Sandbox.ProdCode, RegistryKeys.GetBCProductCode(), ignoreCase: true);
            }
        }
    }
}
