/*
 * The window as a user meets it: the load-time check, and a whole run of the Start button on a
 * made-up installation. The closing message box is closed from a WinForms Timer.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace BCTMUninstaller.Tests
{
    /// <summary>
    /// Finds controls by name (txtLog, btnStart), so renaming them on Form1 breaks these tests.
    /// </summary>
    public class Form1Tests
    {
        /// <summary>
        /// Exact text Form1 is expected to log on load when no installation path is recorded.
        /// </summary>
        const string NotFound = "Cant find BC installation directory.";

        static string LogOf(Form1 form)
        {
            return form.Controls["txtLog"].Text;
        }

        [Fact]
        public void LoadLogsAMissingInstallPathOnly()
        {
            using(new Sandbox())
            {
                using(Form1 form = new Form1())
                {
                    // Show raises Load, which is where the check runs.
                    form.Show();
                    Assert.Contains(NotFound, LogOf(form));
                }

                // The value points at a folder that does not exist, yet the message is gone, so
                // only the registry value is checked.
                Sandbox.SetValue(Registry.CurrentUser, "BeyondCharts", "InstallationPath", "/nowhere");
                using(Form1 form = new Form1())
                {
                    form.Show();
                    Assert.DoesNotContain(NotFound, LogOf(form));
                }
            }
        }

        [Fact]
        public void StartRemovesAWholeInstallation()
        {
            using(Sandbox box = new Sandbox())
            {
                // The installation sits beside a TradeMaster folder under Apps/Vendor, while
                // Apps/Other lies outside it and must survive.
                string bc = box.PathOf("Apps/Vendor/Charts/BeyondCharts");
                string bcExe = box.Write("Apps/Vendor/Charts/BeyondCharts/BeyondCharts.exe");
                box.Write("Apps/Vendor/Charts/BeyondCharts/StockChartX.ocx");
                box.Write("Apps/Vendor/Charts/BeyondCharts/Reports/report.txt");
                box.Write("Apps/Vendor/SPATradeMaster/SPATradeMaster.exe");
                box.Write("Apps/Vendor/SPATradeMaster/StockChartX.ocx");
                box.Write("Apps/Other/Other.exe");
                Sandbox.SetValue(Registry.CurrentUser, "BeyondCharts", "InstallPath", bc);
                Sandbox.SetValue(Registry.LocalMachine, Sandbox.Uninstall + Sandbox.ProdId, "DisplayName", "BeyondCharts");
                Sandbox.SetValue(Registry.CurrentUser, Sandbox.Products + Sandbox.ProdCode, "ProductName", "BeyondCharts");
                string desktopLink = box.Shortcut("Desktop/BeyondCharts.lnk", bcExe);
                box.Write("services/BCUpdaterService", "RUNNING");
                string store = Path.GetDirectoryName(box.Write("data/IsolatedStorage/x1/y2/Url.bc/identity.dat", "file:///C:/Apps/Vendor/Charts/BeyondCharts/BeyondCharts.exe"));
                string program = box.Write("proc/BeyondCharts");
                // A copy of sleep named BeyondCharts runs for 60 seconds, and it must have exited
                // by the end of the run.
                File.Copy("/bin/sleep", program, true);
                Process running = Process.Start(program, "60");

                string log;
                using(Form1 form = new Form1())
                using(Timer closer = new Timer { Interval = 200 })
                {
                    form.Show();
                    // Every 200 ms any open form other than the main window is closed, which
                    // dismisses the closing message box so PerformClick can return.
                    closer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != form).ToList().ForEach(f => f.Close());
                    closer.Start();
                    ((Button)form.Controls["btnStart"]).PerformClick();
                    log = LogOf(form);
                }

                Assert.True(running.HasExited);
                int at = 0;
                foreach(string step in new[] { "1. ", "2. ", "3. ", "4. ", "5. ", "6. ", "7. ", "8. ", "9. " })
                {
                    // Each search starts at the previous match, so steps 1 to 9 must each begin a
                    // line and appear in that order.
                    at = log.IndexOf("\r\n" + step, at);
                    Assert.True(at >= 0, step + "missing from:\r\n" + log);
                }
                Assert.Contains("There was an error and uninstaller has to stop", log);
                // Both product folders and their emptied parents are gone, up to Apps/Vendor.
                Assert.False(Directory.Exists(box.PathOf("Apps/Vendor")));
                Assert.True(File.Exists(box.PathOf("Apps/Other/Other.exe")));
                Assert.False(Sandbox.KeyExists(Registry.CurrentUser, "BeyondCharts"));
                Assert.False(Sandbox.KeyExists(Registry.LocalMachine, Sandbox.Uninstall + Sandbox.ProdId));
                Assert.False(Sandbox.KeyExists(Registry.CurrentUser, Sandbox.Products + Sandbox.ProdCode));
                Assert.False(File.Exists(desktopLink));
                Assert.False(File.Exists(box.PathOf("services/BCUpdaterService")));
                Assert.False(Directory.Exists(store));
            }
        }
    }
}
