/*
 * Starts the launcher's Windows Forms UI: it sets rendering defaults, loads settings, hooks a
 * crash handler that reports to the user and to MainForm.WriteLog, deletes the previous error log,
 * then turns command-line switches into AppState flags. If the parent process name matches a fixed
 * string, a MainForm is built, its settings refreshed and the game launched before the normal
 * window opens. /AUTO only decides whether that window's MainForm gets true or false.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;

internal static class Program
{
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    private static void Main(string[] Args)
    {
        // Both calls must come before any window is created, and SetCompatibleTextRenderingDefault
        // throws once one exists.
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);

        Settings.GetInstance();

        // When the application crashes (which happens often in testing my beta),
        // this should help
        AppDomain.CurrentDomain.UnhandledException += UnhandledExceptionHandler;

        // File.Delete does not throw for a missing file, so a first run with no log passes
        // through.
        File.Delete(AppState.AppFolder + "errolog.txt");

        bool auto = false;

        if (Args.GetLength(0) > 0) // Check if we have any params
        {
            int numargs = Args.GetLength(0);

            for (int i = 0; i < numargs; i++)
            {
                // A fixed en-US culture makes matching case-insensitive (e.g. "/debuglog" becomes
                // "/DEBUGLOG") without culture-specific casing rules.
                string Param = Args[i].ToUpper(System.Globalization.CultureInfo.GetCultureInfo("en-us"));

                if (Param == "/AUTO")
                    auto = true;
                else if (Param == "/BETA")
                    AppState.IsBetaMode = true;
                else if (Param == "/UPDATE")
                    AppState.IsUpdateMode = true;
                else if (Param == "/OPEN")
                    AppState.IsOpenMode = true;
                else if (Param == "/SCREENSHOTS")
                {
                    AppState.IsScreenshotMode = true;
                    MainForm.WriteLog("Taking screenshots");
                }
                else if (Param == "/DEBUGLOG")
                {
                    AppState.IsDebugLogMode = true;
                    MainForm.WriteLog("Debugging mode (/DEBUGLOG) activated.");
                }
                else
                    MainForm.WriteLog("Ignoring unknown op: " + Param);
            }
        }

        // Fix for CCLEANER
        try
        {
            // Any failure looking up the parent process is swallowed by the empty catch, so
            // startup goes on.
            if (ProcessBasicInformation.GetCurrentParentProcess().ProcessName == "RUNN@Y@I0@@@W0@IW0W@INI00@@0@I1@")
            {
                MainForm.WriteLog("Deleted you CCLeaner muppet.");

                MainForm Launcher = new MainForm(false); // Create a new instance of MainForm
                Launcher.RefreshSettings(); // Call it

                // Control still falls through to Application.Run afterwards, so the launcher
                // window also opens.
                Launcher.LaunchGame(false);
            }
        }
        catch { }

        if (auto) // If scheduled, do these
        {
            Application.Run(new MainForm(true));
            return;
        }

        Application.Run(new MainForm(false));
    }

    private static void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
    {
        Exception error = (Exception)e.ExceptionObject;

        // The dialog is shown first; the log lines follow only after the user dismisses it.
        MessageBox.Show("Whoa, That wasn't supposed to happen!! An unhandled error occured in Dwarf Fortress Launcher."
            + Environment.NewLine + Environment.NewLine + error.Message + Environment.NewLine
            + "The launcher has created a log (\"errolog.txt\")." + Environment.NewLine
            + "Please attach that to any report you make with this error", "Error",
            MessageBoxButtons.OK);

        MainForm.WriteLog(">>>Crash report<<<");
        MainForm.WriteLog(">Error is: " + error.Message);
        MainForm.WriteLog(">Trace:    " + error.Source);
        MainForm.WriteLog(">on method " + error.TargetSite.Name);
        MainForm.WriteLog(">in file   " + error.StackTrace);
    }

}
