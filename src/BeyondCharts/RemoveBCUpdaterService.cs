/*
 * Stops and then deletes the Windows service BCUpdaterService with sc.exe, started as
 * RemoveTMFolders starts regsvr32.exe, and logs each line that sc answers with its exit code. A
 * service that is not installed is only reported, by sc's own answer.
 */
using System;
using System.Diagnostics;

namespace BCTMUninstaller.BeyondCharts
{
    public class RemoveBCUpdaterService
    {
        public static string Execute()
        {
            string msg = string.Empty;
            msg += "Removing BCUpdaterService...\r\n";

            msg += RunSc("stop BCUpdaterService");
            msg += RunSc("delete BCUpdaterService");

            return msg;
        }

        static string RunSc(string arguments)
        {
            string msg = string.Empty;
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo("sc.exe", arguments);
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardOutput = true;
                startInfo.CreateNoWindow = true;
                string output;
                using(Process process = Process.Start(startInfo))
                {
                    output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    msg += " - sc " + arguments + " exited with code " + process.ExitCode + "\r\n";
                }
                foreach(string line in output.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    msg += " - " + line.Trim() + "\r\n";
                }
            }
            catch(Exception ex)
            {
                msg += " - Failed to run sc " + arguments + ". Exception: " + ex.ToString() + "\r\n";
            }
            return msg;
        }
    }
}
