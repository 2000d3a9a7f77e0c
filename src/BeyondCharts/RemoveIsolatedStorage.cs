/*
 * Removes BeyondCharts' isolated storage. The current user's stores are kept under
 * <LocalApplicationData>\IsolatedStorage, one folder per store identity, each holding an
 * identity.dat file that names the program the store belongs to. Every identity.dat in that tree
 * is read, which may take a while, and each store whose identity names BeyondCharts is deleted
 * with all it holds; every other store stays.
 */
using System;
using System.IO;
using System.Text;

namespace BCTMUninstaller.BeyondCharts
{
    public class RemoveIsolatedStorage
    {
        public static string Execute()
        {
            string msg = string.Empty;

            string isolatedStorage = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IsolatedStorage");
            msg += "Removing BC Isolated Storage at " + isolatedStorage + "\r\n";
            if(!Directory.Exists(isolatedStorage))
            {
                msg += " - No isolated storage folder found\r\n";
                return msg;
            }

            int removed = 0;
            foreach(string identity in Directory.GetFiles(isolatedStorage, "identity.dat", SearchOption.AllDirectories))
            {
                // A store nested in one already deleted is gone with it.
                if(!File.Exists(identity))
                    continue;

                string store = Path.GetDirectoryName(identity);
                try
                {
                    if(Encoding.UTF8.GetString(File.ReadAllBytes(identity)).Contains("BeyondCharts"))
                    {
                        Directory.Delete(store, true);
                        removed++;
                        msg += " - Deleted " + store + "\r\n";
                    }
                }
                catch(Exception ex)
                {
                    msg += " - Failed to delete " + store + ". Exception: " + ex.ToString() + "\r\n";
                }
            }

            if(removed == 0)
            {
                msg += " - No BeyondCharts isolated storage found\r\n";
            }
            return msg;
        }
    }
}
