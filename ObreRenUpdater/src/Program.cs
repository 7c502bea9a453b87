using System;
using System.Linq;
using System.Diagnostics;

namespace ObreRenUpdater
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                Console.WriteLine("The Dawn of the Tiberium Age Launcher Updater");
                Console.WriteLine("Written by Morgan Hale" + Environment.NewLine);
                // StartupPath has no trailing separator, hence the appended platform separator.
                string currentDir = System.Windows.Forms.Application.StartupPath + System.IO.Path.DirectorySeparatorChar;
                Console.WriteLine("Current directory: " + currentDir);
                Console.WriteLine("Checking if an updated version of the launcher exists..");
                if (System.IO.File.Exists(currentDir + "Launcher.exe_u"))
                {
                    Console.WriteLine("Waiting for the Launcher to exit..");
                    if (System.IO.File.Exists(currentDir + "Launcher.exe"))
                    {
                        try
                        {
                            // Each kill waits for the process to exit, so the delete below doesn't
                            // find the file still locked.
                            Process[] procs = Process.GetProcessesByName("Launcher");
                            if (procs.GetLength(0) > 0)
                            {
                                for(int i = 0; i < procs.GetLength(0); i++)
                                {
                                    // Only processes whose product name matches are killed, since
                                    // "Launcher" is a generic process name other programs may
                                    // share. MainModule can throw for processes of another bitness
                                    // or owner; such a process, or one with no product name, is
                                    // skipped.
                                    string productName = null;
                                    try { productName = procs[i].MainModule.FileVersionInfo.ProductName; } catch { }
                                    if (productName != null && productName.Contains("The Dawn of the Tiberium Age"))
                                    {
                                        procs[i].Kill();
                                        procs[i].WaitForExit();
                                        Console.WriteLine("Launcher terminated, proceeding..");
                                    }
                                }
                            }
                        }
                        catch { Console.WriteLine("Failed to terminate launcher! Proceeding update.."); }
                    }
                    else
                    {
                        try
                        {
                            // Every process with this name is killed without checking its product
                            // name.
                            Process[] procs = Process.GetProcessesByName("ObreRen");
                            if (procs.GetLength(0) > 0)
                            {
                                for (int i = 0; i < procs.GetLength(0); i++)
                                {
                                    procs[i].Kill();
                                    procs[i].WaitForExit();
                                    Console.WriteLine("Launcher terminated, proceeding..");
                                }
                            }
                        }
                        catch { Console.WriteLine("Failed to terminate launcher! Proceeding update.."); }
                    }
                    Console.WriteLine("Updating launcher..");
                    // File.Delete does not throw when a file is missing, so these run safely
                    // whatever mix of old files exists; a file still locked by a surviving
                    // launcher process throws and lands in the outer catch.
                    System.IO.File.Delete(currentDir + "Launcher.exe");
                    System.IO.File.Delete(currentDir + "ObreRen.exe");
                    System.IO.File.Delete(currentDir + "cncnetstatus");
                    // The new file is renamed to ObreRen.exe, not Launcher.exe, so once an
                    // update has run the legacy Launcher.exe no longer exists and the other kill
                    // branch is taken next time.
                    System.IO.File.Move(currentDir + "Launcher.exe_u", currentDir + "ObreRen.exe");
                    Console.WriteLine("Launcher succesfully updated. Starting launcher..");
                    Process.Start(new ProcessStartInfo(currentDir + "ObreRen.exe"));
                    // Exit right away so the updater never blocks on the console once the new
                    // launcher is started.
                    Environment.Exit(0);
                }
                else
                {
                    Console.WriteLine("No updated launcher found.");
                    Console.ReadLine();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("An error occured during the Launcher Updater's operation.");
                Console.WriteLine("Returned error was: " + ex.Message);
                Console.WriteLine("");
                Console.WriteLine("If you were updating EVROVIA, please try again. If the problem continues, contact us at our homepage on http://homepage.example");
                Console.WriteLine("Press any key to exit..");
                Console.ReadLine();
            }
        }
    }
}
