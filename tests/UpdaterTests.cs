using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.CSharp;
using Xunit;

// Runs the built updater as its own process in a temporary launcher folder, as a user runs it.
public class UpdaterTests : IDisposable
{
    /// <summary>
    /// Unique per test object, so tests can't see each other's files.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), "updater-" + Guid.NewGuid().ToString("N"));

    public UpdaterTests()
    {
        Directory.CreateDirectory(folder);
        // Copies the built updater from the test output folder.
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ObreRenUpdater.exe"), Path.Combine(folder, "ObreRenUpdater.exe"));
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    private string RunUpdater()
    {
        ProcessStartInfo info = new ProcessStartInfo(Path.Combine(folder, "ObreRenUpdater.exe"));
        info.WorkingDirectory = folder;
        // Shell execution must be off for the standard streams to be redirected.
        info.UseShellExecute = false;
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        using (Process process = Process.Start(info))
        {
            // Closing input means any read of it by the updater meets end of input rather than
            // blocking.
            process.StandardInput.Close();
            // Output is read to the end before waiting, so a full pipe buffer can't stall the
            // child while the test waits on it.
            string output = process.StandardOutput.ReadToEnd();
            Assert.True(process.WaitForExit(30000));
            return output;
        }
    }

    private string InFolder(string name)
    {
        return Path.Combine(folder, name);
    }

    [Fact]
    public void WaitingUpdateReplacesTheLauncherAndStartsIt()
    {
        // The update is a tiny launcher that leaves a mark beside itself when it runs.
        CompilerParameters parameters = new CompilerParameters();
        parameters.GenerateExecutable = true;
        parameters.OutputAssembly = InFolder("Launcher.exe_u");
        // The compiled program writes "started" beside its own executable, proving the new
        // launcher ran.
        CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters,
            "class M { static void Main() { System.IO.File.WriteAllText(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, \"started\"), \"ok\"); } }");
        Assert.Empty(results.Errors);
        byte[] update = File.ReadAllBytes(InFolder("Launcher.exe_u"));
        File.WriteAllText(InFolder("Launcher.exe"), "old");
        File.WriteAllText(InFolder("ObreRen.exe"), "old");
        File.WriteAllText(InFolder("cncnetstatus"), "old");

        string output = RunUpdater();

        Assert.Contains("Launcher succesfully updated. Starting launcher..", output);
        // The old launcher and the status file must be removed, and the waiting update consumed.
        Assert.False(File.Exists(InFolder("Launcher.exe")));
        Assert.False(File.Exists(InFolder("cncnetstatus")));
        Assert.False(File.Exists(InFolder("Launcher.exe_u")));
        // ObreRen.exe must end up byte for byte equal to the update.
        Assert.Equal(update, File.ReadAllBytes(InFolder("ObreRen.exe")));
        // The launcher starts as its own process, so the marker is polled for up to 200 × 100 ms,
        // twenty seconds.
        for (int i = 0; i < 200 && !File.Exists(InFolder("started")); i++)
        {
            Thread.Sleep(100);
        }
        Assert.True(File.Exists(InFolder("started")), "the new launcher did not start");
    }

    [Fact]
    public void NoWaitingUpdateIsReported()
    {
        string output = RunUpdater();

        Assert.Contains("No updated launcher found.", output);
        Assert.DoesNotContain("Updating launcher..", output);
    }

    [Fact]
    public void FailureOnTheWayPrintsTheErrorAndAdvice()
    {
        File.WriteAllText(InFolder("Launcher.exe_u"), "new");
        // A directory named ObreRen.exe makes writing the update there fail.
        Directory.CreateDirectory(InFolder("ObreRen.exe"));

        string output = RunUpdater();

        Assert.Contains("An error occured during the Launcher Updater's operation.", output);
        Assert.Contains("Returned error was: ", output);
        Assert.Contains("ObreRen.exe", output);
        Assert.Contains("please try again", output);
        // The waiting update stays in place after the failure.
        Assert.True(File.Exists(InFolder("Launcher.exe_u")));
    }
}
