/*
 * The TradeMaster steps 7 and 8, which find SPATradeMaster beside the folder they are given.
 */
using System.IO;
using BCTMUninstaller.TradeMaster;
using Xunit;

namespace BCTMUninstaller.Tests
{
    /// <summary>
    /// Tests the TradeMaster uninstall steps 7 and 8 inside a disposable Sandbox, passing each step
    /// a Charts path whose sibling SPATradeMaster folder is the target. Step 7 is run three times
    /// against a growing file layout, and each run's returned log is checked. Step 8 is run once,
    /// and both its log and the files left on disk are checked.
    /// </summary>
    public class TradeMasterStepTests
    {
        [Fact]
        public void Step7UnpinsTradeMasterAndLogsAMissingExecutable()
        {
            using(Sandbox box = new Sandbox())
            {
                string charts = box.PathOf("Vendor/Charts");
                string pin = box.Pin("TaskBar", "SPATradeMaster");
                string other = box.Pin("StartMenu", "BeyondCharts");

                // With no SPATradeMaster folder beside Charts yet, the step can only log that it
                // cannot unpin.
                Assert.Contains("Cant unpin Trademaster\r\n", RemoveTMTaskbarStartMenu.Execute(charts));
                // Once the folder exists but the executable does not, the unpin attempt fails and
                // the exception goes into the log.
                Directory.CreateDirectory(box.PathOf("Vendor/SPATradeMaster"));
                Assert.Contains(" - Failed to Unpin SPATradeMaster.exe. Exception: ", RemoveTMTaskbarStartMenu.Execute(charts));

                box.Write("Vendor/SPATradeMaster/SPATradeMaster.exe");
                string log = RemoveTMTaskbarStartMenu.Execute(charts);

                Assert.Contains(" - Unpinned SPATradeMaster.exe from the Taskbar\r\n", log);
                Assert.DoesNotContain("Start Menu\r\n - ", log);
                Assert.EndsWith("Removing TM from Taskbar and Start Menu Completed.\r\n", log);
                Assert.False(File.Exists(pin));
                Assert.True(File.Exists(other));
            }
        }

        [Fact]
        public void Step8RemovesTradeMasterAndItsEmptiedParent()
        {
            using(Sandbox box = new Sandbox())
            {
                box.Write("Apps/Vendor/SPATradeMaster/SPATradeMaster.exe");
                box.Write("Apps/Vendor/SPATradeMaster/Data/quotes.dat");
                box.Write("Apps/Vendor/readme.txt");
                box.Write("Apps/Other/Other.exe");

                // Vendor/Charts is never created; the step only uses it to locate the sibling
                // SPATradeMaster folder.
                string log = RemoveTMFolders.Execute(box.PathOf("Apps/Vendor/Charts"));

                Assert.Contains("Removing TM Installation Folder at " + box.PathOf("Apps/Vendor/SPATradeMaster") + "\r\n", log);
                Assert.Contains(" - Deleted quotes.dat\r\n - Deleted Data\r\n", log);
                // Children are logged before their parent, and Vendor is logged last even though
                // it still held readme.txt.
                Assert.EndsWith(" - Deleted SPATradeMaster\r\n - Deleted Vendor\r\n", log);
                Assert.DoesNotContain("StockChartX", log);
                Assert.False(Directory.Exists(box.PathOf("Apps/Vendor")));
                Assert.True(File.Exists(box.PathOf("Apps/Other/Other.exe")));
            }
        }
    }
}
