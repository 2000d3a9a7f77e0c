/*
 * Drives the whole uninstall from one window. On load it checks for administrator rights, and the
 * Start button runs fixed numbered steps in order on the UI thread. Those steps read the install
 * path, product ID and product code from the registry once, stop running BeyondCharts and
 * SPATradeMaster processes, then call each removal class's static Execute method and append the
 * text it returns to the log box. The TradeMaster steps reuse the BeyondCharts install path rather
 * than reading one of their own. An exception escaping any step ends the run early, but the
 * closing message box still appears.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BCTMUninstaller.BeyondCharts;
using BCTMUninstaller.Helpers;
using Microsoft.Win32;
using BCTMUninstaller.TradeMaster;

namespace BCTMUninstaller
{
    public partial class Form1: Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Without administrator rights this calls SystemHelper.ReStartAppAsAdmin. With them, it
        /// only logs a notice when neither install-path value is found, and the Start button stays
        /// usable either way.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            if(SystemHelper.IsAdmin())
            {
                if(RegistryKeys.InstallationPathExists())
                {
                }
                else
                {
                    AddMessage("Cant find BC installation directory. You may have no BC installed in your machine or the BC installationPath is not found in registry.");
                }
                       

            }else
            {
                //restart as administrator
                SystemHelper.ReStartAppAsAdmin();
            }
        }

        /// <summary>
        /// Every step runs synchronously on the UI thread, so the Application.DoEvents calls after
        /// each step are what let the log box repaint between long operations.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
           
            try
            {
                this.Cursor = Cursors.WaitCursor;

                #region Beyond Charts

                // All three registry values are read before anything is stopped or deleted, so
                // later steps do not depend on keys that step 3 removes; each getter returns an
                // empty string instead of throwing when its key is missing.
                string bcInstallationPath = RegistryKeys.GetBCInstallationPath();
                string bcProdId = RegistryKeys.GetBCProductID();
                string bcProdCode = RegistryKeys.GetBCProductCode();
                Application.DoEvents();

                // Processes are stopped before any unpinning or deleting, so their executables and
                // the chart control are no longer held open.
                TerminateBCTM();
                AddMessage("");
                Application.DoEvents();

                //removes beyond charts from taskbar and start menu
                if(!string.IsNullOrEmpty(bcInstallationPath))
                {
                    // Steps 1, 2 and 4 need the install path and are skipped when it is empty,
                    // while steps 3, 5 and 6 always run.
                    AddMessage("1. Remove BC from Taskbar and Start Menu");
                    string removeBcTaskbarStartRes = RemoveBCTaskbarStartMenu.Execute(bcInstallationPath);
                    AddMessage(removeBcTaskbarStartRes);
                    AddMessage("");
                    Application.DoEvents();

                    //BC Folders
                    AddMessage("2. Remove BC Folders");
                    string removeBcFolders = RemoveBCFolders.Execute(bcInstallationPath);
                    AddMessage(removeBcFolders);
                    AddMessage("");
                    Application.DoEvents();
                }

                //BC Registry Keys
                AddMessage("3. Remove Registry Keys");
                string removeBcRegKeys = RemoveBCRegistryKeys.Execute(bcProdId, bcProdCode);
                AddMessage(removeBcRegKeys);
                AddMessage("");
                Application.DoEvents();


                //shortcuts
                if(!string.IsNullOrEmpty(bcInstallationPath))
                {
                    AddMessage("4. Remove BC Shortcuts");
                    string removeBCShortcuts = RemoveBCShortcuts.Execute(bcInstallationPath, bcProdId);
                    AddMessage(removeBCShortcuts);
                    AddMessage("");
                    Application.DoEvents();
                }

                AddMessage("5. Remove BCUpdaterService");
                string removeBcUpdaterSrv = RemoveBCUpdaterService.Execute();
                AddMessage(removeBcUpdaterSrv);
                AddMessage("");
                Application.DoEvents();

                AddMessage("6. Remove BC Related Isolated Storage - this might take a while....");
                string removeIsolatedStorRes = RemoveIsolatedStorage.Execute();
                AddMessage(removeIsolatedStorRes);
                AddMessage("");
                Application.DoEvents();

                #endregion Beyond Charts

                #region TradeMaster

                // The TradeMaster location is derived from the BeyondCharts path: it is shortened
                // to its containing folder here, and each TM Execute method takes the parent once
                // more before adding SPATradeMaster. For example,
                // C:\Apps\Vendor\Charts\BeyondCharts becomes C:\Apps\Vendor\Charts here and
                // C:\Apps\Vendor\SPATradeMaster inside the TM steps.
                if(!string.IsNullOrEmpty(bcInstallationPath))
                {
                    //remove from taskbar/startmenu
                    bcInstallationPath = Path.GetDirectoryName(bcInstallationPath);

                    AddMessage("7. Remove TM From Taskbar and Start Menu");
                    string removeTMTaskbarStartRes = RemoveTMTaskbarStartMenu.Execute(bcInstallationPath);
                    AddMessage(removeTMTaskbarStartRes);
                    AddMessage("");
                    Application.DoEvents();

                    //TM Folders
                    AddMessage("8. Remove TM Folders");
                    string removeTMFolders = RemoveTMFolders.Execute(bcInstallationPath);
                    AddMessage(removeTMFolders);
                    AddMessage("");
                    Application.DoEvents();

                    AddMessage("9. Remove Shortcuts");
                    string removeTMShortcuts = RemoveTMShortcuts.Execute(bcInstallationPath);
                    AddMessage(removeTMShortcuts);
                    AddMessage("");
                    Application.DoEvents();
                }

                #endregion TradeMaster

                AddMessage("");
                AddMessage("Finished!");
            }
            catch(Exception ex)
            {
                // Steps after the failing one are not attempted, and only ex.Message is kept, not
                // the full exception text that the TM removal classes log for their own per-item
                // failures.
                AddMessage("There was an error and uninstaller has to stop. Exception:\r\n" + ex.Message);
            }
            finally
            {
                this.Cursor = Cursors.Default;

            }

            // Shown whether the run finished or stopped on an exception, since the log box is the
            // only place the outcome is reported.
            MessageBox.Show(this, "Finished doing process. Please read the result!", "Unistall tool");

        }

        /// <summary>
        /// Kills every process named BeyondCharts, then every one named SPATradeMaster. A failure
        /// on one process is caught and logged, so the remaining processes are still tried.
        /// </summary>
        private void TerminateBCTM()
        {
            ///////////////////////////////////////
            //Terminate any instance of BeyondCharts
            Process[] p = Process.GetProcessesByName("BeyondCharts");
            foreach(var proc in p)
            {
                try
                {
                    AddMessage("Terminating BeyondCharts.exe process...");
                    proc.Kill();
                    // Kill only requests termination, so this wait makes sure the process and its
                    // open files are gone before the later deletes run.
                    proc.WaitForExit();
                    AddMessage(" - Terminating BeyondCharts.exe Successful.");
                }
                catch
                {
                    AddMessage(" - Terminating BeyondCharts.exe Failed. Please terminate manually.");
                }
            }

            //////////////////////////////////////
            //Terminate any instance of SPATradeMaster
            Process[] pTm = Process.GetProcessesByName("SPATradeMaster");
            foreach(var proc in pTm)
            {
                try
                {
                    AddMessage("Terminating SPATradeMaster.exe process...");
                    proc.Kill();
                    proc.WaitForExit();
                    AddMessage(" - Terminating SPATradeMaster.exe Successful.");
                }
                catch
                {
                    AddMessage(" - Terminating SPATradeMaster.exe Failed. Please terminate manually.");
                }
            }
        }


        /// <summary>
        /// Appends one line to the read-only log box; an empty msg adds the blank separator line
        /// used between steps.
        /// </summary>
        void AddMessage(string msg)
        {
            txtLog.AppendText(msg + "\r\n");
            
        }

    }
}
