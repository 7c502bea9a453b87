/*
 * Checks the launcher's helpers one by one: manifest entries, MD5 file hashes, move retries,
 * resolution ordering and edition detection from layout bytes. Two tests drive launcher objects: a
 * download job pointed at a local file through a file URI, and the main form's private completion
 * handlers, reached through reflection and fed failed or cancelled results. The last test shows
 * the message dialog and clicks one of its buttons from the Shown event, so no user is needed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

// The launcher's manifest, hashing, resolution and layout rules, and its message dialog.
public class LauncherTests : IDisposable
{
    private readonly string file = Path.GetTempFileName();

    public void Dispose()
    {
        File.Delete(file);
    }

    [Fact]
    public void ManifestEntryHoldsHashAndSize()
    {
        // The value splits at the comma into the hash and the size.
        KeyValueItem entry = FileUtils.ParseEntry("maps\\desert.map", "5d41402abc4b2a76b9719d911017c592,42");

        Assert.Equal("maps\\desert.map", entry.GetName());
        Assert.Equal("5d41402abc4b2a76b9719d911017c592", entry.GetHash());
        Assert.Equal(42, entry.GetSize());
    }

    [Fact]
    public void HashFileGivesLowercaseHexMd5OrFileNotFound()
    {
        File.WriteAllText(file, "abc");

        // The well-known MD5 of "abc", in lowercase hex.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", HashUtils.HashFile(file));
        // A missing file yields this marker string instead of an exception.
        Assert.Equal("FILE_NOT_FOUND", HashUtils.HashFile(file + ".missing"));
    }

    [Fact]
    public void ManifestHashIsTakenWhileAnotherProgramReadsTheFile()
    {
        // The file goes under AppState.AppFolder while only the bare name is passed, since the
        // hash call is expected to look there.
        string name = "hash-" + Guid.NewGuid().ToString("N");
        File.WriteAllText(AppState.AppFolder + name, "abc");
        // This handle shares reading only, so the hash call succeeds only if it opens the file for
        // reading and allows that existing reader.
        using (new FileStream(AppState.AppFolder + name, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            Assert.Equal("14418015260210791762141506312540225127114", FileUtils.TryComputeFileHash(name));
        }
        // Deleted after the using block, once the handle is closed.
        File.Delete(AppState.AppFolder + name);
    }

    [Fact]
    public void MoveRetryThrowsWhenTheTargetExistsInsteadOfRetryingForever()
    {
        File.WriteAllText(file + ".new", "new");
        // Run on a task so that an endless retry cannot hang the test run; Wait gives up after ten
        // seconds.
        Task move = Task.Run(() => FileUtils.MoveFileRetry(file + ".new", file));

        // Wait wraps the thrown error in an AggregateException; if the move never ends, Wait
        // returns false instead and Assert.Throws fails.
        Assert.Throws<AggregateException>(() => move.Wait(10000));
        Assert.IsType<IOException>(move.Exception.InnerException);
        File.Delete(file + ".new");
    }

    [Fact]
    public void ResolutionsSortByWidthThenHeight()
    {
        List<PairKey> resolutions = new List<PairKey> { new PairKey(1024, 768), new PairKey(800, 600), new PairKey(1024, 600) };
        resolutions.Sort();

        // Width orders first, so 1024 x 600 lands between 800 x 600 and 1024 x 768.
        Assert.Equal("800 x 600|1024 x 600|1024 x 768", string.Join("|", resolutions));
    }

    [Fact]
    public void EditionIsDetectedFromTheLayoutFile()
    {
        // A missing file is Undetermined, while a present file with unknown bytes is
        // UnexpectedContent.
        Assert.Equal(ScreenSize.Undetermined, EditionManager.DetectEditionFromFile(file + ".missing"));
        File.WriteAllBytes(file, Resources.Layout800);
        Assert.Equal(ScreenSize.EightHundredAndUp, EditionManager.DetectEditionFromFile(file));
        File.WriteAllBytes(file, Resources.Layout1024);
        Assert.Equal(ScreenSize.TenTwentyFourAndUp, EditionManager.DetectEditionFromFile(file));
        File.WriteAllBytes(file, Resources.Layout1280);
        Assert.Equal(ScreenSize.TwelveEightyAndUp, EditionManager.DetectEditionFromFile(file));
        File.WriteAllText(file, "other");
        Assert.Equal(ScreenSize.UnexpectedContent, EditionManager.DetectEditionFromFile(file));
    }

    [Fact]
    public void DownloadJobFetchesIntoItsTemporaryFileWhileMarkedRunning()
    {
        // The jobs' real addresses are hidden, so the job is pointed at a local file.
        AppState.DownloadQueue.Clear();
        AppState.cf();
        FileDownload job = AppState.DownloadQueue[FileDownload.cp(ResourceStrings.DecodeString(1333258003))];
        // pf() reads false before the job starts, true inside the completion handler and false
        // again once Running is cleared.
        Assert.False(FileDownload.pf());
        File.WriteAllText(file, "credits");
        // A file URI lets the job's client fetch without any network.
        job.SetUrlForResource(new Uri(file).AbsoluteUri);
        ManualResetEvent done = new ManualResetEvent(false);
        bool runningWhenDone = false;
        // pf() is captured before Running is cleared, so the value shows the state during
        // completion.
        job.Client.DownloadFileCompleted += (sender, e) => { runningWhenDone = FileDownload.pf(); job.Running = false; done.Set(); };

        // The handler is attached before this call, so a completion raised by it cannot be missed.
        job.cp();

        Assert.True(done.WaitOne(10000));
        Assert.True(runningWhenDone);
        Assert.False(FileDownload.pf());
        // The fetched text must be in this file under the app folder, which the test then removes.
        string temporary = AppState.AppFolder + ResourceStrings.DecodeString(1333250977);
        Assert.Equal("credits", File.ReadAllText(temporary));
        File.Delete(temporary);
    }

    [Fact]
    public void FailedOrCancelledOptionalDownloadIsNotMarkedInstalled()
    {
        // The form's own completion handlers, called as the jobs' clients call them when a download fails.
        using (MainForm form = new MainForm(false))
        {
            // Private instance members, reached only through reflection.
            BindingFlags own = BindingFlags.NonPublic | BindingFlags.Instance;
            MethodInfo changesCompleted = typeof(MainForm).GetMethod("ChangesDownload_Completed", own);
            MethodInfo creditsCompleted = typeof(MainForm).GetMethod("CreditsDownload_Completed", own);
            // A failed result: an error is set and cancelled is false.
            AsyncCompletedEventArgs failed = new AsyncCompletedEventArgs(new WebException("unreachable"), false, null);

            changesCompleted.Invoke(form, new object[] { null, failed });
            // A cancelled result with no error, which must also leave the button enabled.
            changesCompleted.Invoke(form, new object[] { null, new AsyncCompletedEventArgs(null, true, null) });
            creditsCompleted.Invoke(form, new object[] { null, failed });

            // Enabled buttons mean neither download was treated as installed.
            Assert.True(((Button)typeof(MainForm).GetField("changesButton", own).GetValue(form)).Enabled);
            Assert.True(((Button)typeof(MainForm).GetField("creditsButton", own).GetValue(form)).Enabled);
        }
    }

    private static DialogResult Answer(bool accept)
    {
        using (MessageDialog dialog = new MessageDialog(90, 450, "Really?", "Question", MessageBoxButtons.YesNo))
        {
            // Clicking from Shown closes the modal dialog once it appears, so ShowDialog returns
            // without a user.
            dialog.Shown += (sender, e) => ((Button)(accept ? dialog.AcceptButton : dialog.CancelButton)).PerformClick();
            return dialog.ShowDialog();
        }
    }

    [Fact]
    public void YesNoDialogAnswersOkForYesAndCancelForNo()
    {
        // Yes answers OK and No answers Cancel, not DialogResult.Yes or No.
        Assert.Equal(DialogResult.OK, Answer(true));
        Assert.Equal(DialogResult.Cancel, Answer(false));
    }
}
