/*
 * Runs a borderless launcher window that checks a game folder against a manifest, downloads and
 * applies updates from a list of mirrors, and starts the game with the chosen options. The
 * constructor and the Load handler first apply startup conditions, each of which can end the
 * process. They then read the settings and the local manifest, whose hash checks fill
 * upToDateEntries and may set changesDetected. Worker threads run DownloadAndApplyUpdate, which
 * compares the remote manifest with upToDateEntries, downloads differing files into a staging
 * folder, verifies their hashes and copies them into place, then replays delete and move lists
 * from a second file. Worker threads update labels, bars and buttons through the Set* helpers,
 * which marshal onto the UI thread with Invoke, while the static mirrorIndex and currentVersion
 * carry state between update runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Media;
using System.Net;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

/// <summary>
/// Most state lives in instance fields shared by the UI thread and the worker, poll and watch
/// threads started here; the flags updateInProgress and isChecking are how buttons and exit paths
/// learn that an update is running.
/// </summary>
public sealed class MainForm : Form
{
	/// <summary>
	/// sizable only switches the border style after the designer layout; every other step runs
	/// unconditionally, and several of them can end the process before the form is ever shown.
	/// </summary>
	public MainForm(bool sizable)
	{
		// Visual styles are turned off for the whole application, so controls draw without the
		// system theme and use the flat styles and colors set in InitializeComponent.
		Application.VisualStyleState = VisualStyleState.NoneEnabled;
		// Only processes whose main module is this very executable are counted. On the second such
		// match the code acts on that process, which in enumeration order may be any copy, the
		// current one included.
		Process[] processes = Process.GetProcessesByName(ResourceStrings.DecodeString(1333259501));
		if (processes.GetLength(0) > 1)
		{
			int count = 0;
			for (int i = 0; i < processes.GetLength(0); i++)
			{
				if (processes[i].MainModule.FileName == Application.ExecutablePath)
				{
					count++;
					if (count > 1)
					{
						try
						{
							// A copy that no longer responds is killed so this start can go on; a
							// responding copy means another launcher is live, so this one shows a
							// message and exits with code 0.
							if (!processes[i].Responding)
							{
								processes[i].Kill();
							}
							else
							{
								new MessageDialog(90, 450, ResourceStrings.DecodeString(1333259482), ResourceStrings.DecodeString(1333259645), MessageBoxButtons.OK).ShowDialog();
								Environment.Exit(0);
							}
						}
						catch
						{
							// Reading Responding or calling Kill can throw, for example when the
							// process has already ended or access is refused; any such failure
							// shows a message and ends this start.
							new MessageDialog(125, 450, ResourceStrings.DecodeString(1333259614) + Environment.NewLine + ResourceStrings.DecodeString(1333259772), ResourceStrings.DecodeString(1333256557), MessageBoxButtons.OK).ShowDialog();
							Environment.Exit(0);
						}
					}
				}
			}
		}
		// InitializeComponent must run before any control is touched below; hoverSound is created
		// right after from an embedded resource and is shared by every MouseEnter handler.
		this.InitializeComponent();
		this.hoverSound = new SoundPlayer(Resources.HoverSound);
		MainForm.WriteLog(ResourceStrings.DecodeString(1333259793) + Environment.OSVersion.VersionString);
		// The same platform and version-string test reappears in MainForm_Load to choose the
		// non-admin message. When it holds, the model option is hidden, its file is removed if an
		// earlier run left one, and the window loses the 35 pixels the hidden row occupied.
		if (Environment.OSVersion.Platform == PlatformID.Win32NT && !Environment.OSVersion.VersionString.Contains(ResourceStrings.DecodeString(1333259784)))
		{
			this.modelLabel.Enabled = false;
			this.modelLabel.Visible = false;
			this.modelLabel.Text = ResourceStrings.DecodeString(1333259902) + '\n' + ResourceStrings.DecodeString(1333259844);
			this.modelBox.Enabled = false;
			this.modelBox.Visible = false;
			// RefreshSettings later checks modelBox by this same file's existence, so deleting it
			// here keeps the hidden box unchecked.
			if (File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333259927)))
			{
				File.Delete(AppState.AppFolder + ResourceStrings.DecodeString(1333259927));
				MainForm.WriteLog(ResourceStrings.DecodeString(1333259911));
				new MessageDialog(125, 430, ResourceStrings.DecodeString(1333260010) + Environment.NewLine + ResourceStrings.DecodeString(1333260039) + Environment.NewLine + ResourceStrings.DecodeString(1333260209), ResourceStrings.DecodeString(1333260264), MessageBoxButtons.OK).ShowDialog();
			}
			base.ClientSize = new Size(base.ClientSize.Width, base.ClientSize.Height - 35);
		}
		// Sizable replaces the FormBorderStyle.None set by InitializeComponent, giving the window
		// a normal frame.
		if (sizable)
		{
			base.FormBorderStyle = FormBorderStyle.Sizable;
		}
		// A folder under AppFolder is removed recursively, with its contents, at every start.
		if (Directory.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333260225)))
		{
			Directory.Delete(AppState.AppFolder + ResourceStrings.DecodeString(1333260225), true);
		}
		AppState.cf();
	}

	/// <summary>
	/// Every close ends the whole process with Environment.Exit. PollLoop and the other started
	/// threads are foreground threads, and PollLoop loops forever, so without this call they would
	/// keep the process alive. A running update only gets a 500 ms pause first, not a wait for it
	/// to finish.
	/// </summary>
	private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
	{
		if (this.updateInProgress)
		{
			Thread.Sleep(500);
		}
		// The tray icon is hidden before the exit so it does not linger in the notification area.
		this.trayIcon.Visible = false;
		Environment.Exit(0);
	}

	/// <summary>
	/// Load runs the remaining startup conditions in order: a process with the decoded name running
	/// from the startup path, a blocking marker file, and an offered cleanup of AppFolder each end
	/// the process. Only then are settings, status, threads and the changed-files prompt set up.
	/// </summary>
	private void MainForm_Load(object sender, EventArgs e)
	{
		Process[] processes = Process.GetProcessesByName(ResourceStrings.DecodeString(1333258296));
		if (processes.GetLength(0) > 0)
		{
			for (int i = 0; i < processes.GetLength(0); i++)
			{
				// Both sides are lowered so the path match ignores case; a match means that
				// executable is already running from this folder, and the launcher refuses to
				// continue.
				if (processes[i].MainModule.FileName.ToLower() == Application.StartupPath.ToLower() + ResourceStrings.DecodeString(1333258282).ToLower())
				{
					new MessageDialog(118, 340, ResourceStrings.DecodeString(1333258267) + Environment.NewLine + ResourceStrings.DecodeString(1333258329) + Environment.NewLine + ResourceStrings.DecodeString(1333258373), ResourceStrings.DecodeString(1333258447), MessageBoxButtons.OK).ShowDialog();
					Environment.Exit(0);
				}
			}
		}
		// The mere existence of this file under AppFolder stops every start with a message.
		if (File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333258530)))
		{
			new MessageDialog(130, 410, ResourceStrings.DecodeString(1333258515) + Environment.NewLine + ResourceStrings.DecodeString(1333258590) + Environment.NewLine + Environment.NewLine + ResourceStrings.DecodeString(1333258651), ResourceStrings.DecodeString(1333258804), MessageBoxButtons.OK).ShowDialog();
			Environment.Exit(0);
		}
		// All three files must be present for the cleanup offer; answering No exits without
		// touching anything, because the else branch at the end also exits.
		if (File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333258756)) && File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333258870)) && File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333258872)))
		{
			MainForm.WriteLog(ResourceStrings.DecodeString(1333258838));
			DialogResult dialogResult = new MessageDialog(260, 415, string.Concat(new string[]
			{
				ResourceStrings.DecodeString(1333258995),
				Environment.NewLine,
				Environment.NewLine,
				ResourceStrings.DecodeString(1333259066),
				Environment.NewLine,
				ResourceStrings.DecodeString(1333259118),
				Environment.NewLine,
				ResourceStrings.DecodeString(1333259160),
				Environment.NewLine,
				Environment.NewLine,
				ResourceStrings.DecodeString(1333259256),
				Environment.NewLine,
				ResourceStrings.DecodeString(1333261354),
				Environment.NewLine,
				AppState.AppFolder,
				Environment.NewLine,
				Environment.NewLine,
				ResourceStrings.DecodeString(1333261376),
				Environment.NewLine,
				ResourceStrings.DecodeString(1333261561)
			}), ResourceStrings.DecodeString(1333261535), MessageBoxButtons.YesNo).ShowDialog();
			if (dialogResult == DialogResult.OK)
			{
				MainForm.WriteLog(ResourceStrings.DecodeString(1333261624) + AppState.AppFolder + ResourceStrings.DecodeString(1333261598));
				try
				{
					// Only top-level files are enumerated, so subfolders survive. Three names are
					// kept: the program started afterwards, the log file that WriteLog appends to
					// during this very loop, and the name LoadLocalManifest also skips. One more
					// file is moved aside instead of deleted.
					DirectoryInfo directoryInfo = new DirectoryInfo(AppState.AppFolder);
					FileInfo[] files = directoryInfo.GetFiles();
					foreach (FileInfo fileInfo in files)
					{
						if (fileInfo.Name != ResourceStrings.DecodeString(1333261571) && fileInfo.Name != ResourceStrings.DecodeString(1333261680) && fileInfo.Name != ResourceStrings.DecodeString(1333261677))
						{
							if (fileInfo.Name != ResourceStrings.DecodeString(1333261638))
							{
								MainForm.WriteLog(ResourceStrings.DecodeString(1333261745) + fileInfo.Name);
								File.Delete(fileInfo.FullName);
							} else
							{
								MainForm.WriteLog(ResourceStrings.DecodeString(1333261740));
								// The move target is the name UpdateChangesButton and SaveOptions
								// test for, so after the restart the changes download counts as
								// already done; File.Move throws if that target already exists,
								// which lands in the catch below.
								Directory.CreateDirectory(AppState.AppFolder + ResourceStrings.DecodeString(1333256447));
								File.Move(fileInfo.FullName, AppState.AppFolder + ResourceStrings.DecodeString(1333258156));
							}
						}
					}
					MainForm.WriteLog(ResourceStrings.DecodeString(1333261710));
					// The kept program is started with decoded arguments and this process exits at
					// once, handing over to it.
					ProcessStartInfo processStartInfo = new ProcessStartInfo(AppState.AppFolder + ResourceStrings.DecodeString(1333261571));
					processStartInfo.Arguments = ResourceStrings.DecodeString(1333261767);
					Process.Start(processStartInfo);
					Environment.Exit(0);
				}
				catch
				{
					// Any failure while deleting, moving or starting is logged and shown, and the
					// launcher exits either way; files already deleted stay deleted.
					MainForm.WriteLog(ResourceStrings.DecodeString(1333261878));
					new MessageDialog(100, 500, ResourceStrings.DecodeString(1333261914), ResourceStrings.DecodeString(1333262047), MessageBoxButtons.OK).ShowDialog();
					Environment.Exit(0);
				}
			} else
			{
				Environment.Exit(0);
			}
		}
		// These two calls set the changes and credits buttons from files on disk, before the admin
		// check below may disable them again.
		this.UpdateChangesButton();
		this.UpdateCreditsButton();
		// Without the Administrator role the user gets one of two messages, chosen by the same
		// version-string test as in the constructor, and both optional downloads are blocked by
		// disabling their buttons. RefreshStatus then skips the automatic check, and
		// StartWorkerThread only logs for non-admins.
		WindowsPrincipal windowsPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
		this.isAdmin = windowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
		if (!this.isAdmin)
		{
			if (!Environment.OSVersion.VersionString.Contains(ResourceStrings.DecodeString(1333259784)))
			{
				new MessageDialog(150, 426, ResourceStrings.DecodeString(1333262128) + Environment.NewLine + ResourceStrings.DecodeString(1333262187) + '\n' + '\n' + ResourceStrings.DecodeString(1333262265) + Environment.NewLine + ResourceStrings.DecodeString(1333262315), ResourceStrings.DecodeString(1333260303), MessageBoxButtons.OK).ShowDialog();
			} else
			{
				new MessageDialog(150, 450, ResourceStrings.DecodeString(1333260409) + '\n' + '\n' + ResourceStrings.DecodeString(1333260536), ResourceStrings.DecodeString(1333260303), MessageBoxButtons.OK).ShowDialog();
			}
			this.creditsButton.Enabled = false;
			this.changesButton.Enabled = false;
		}
		// Order matters: RefreshSettings sets updateBox from the saved settings before
		// RefreshStatus reads it to decide on an automatic check, and RefreshStatus loads the
		// local manifest that sets changesDetected for the prompt below.
		this.RefreshSettings();
		this.RefreshStatus();
		// The version link's handlers are attached here rather than in the designer code.
		this.versionLink.MouseEnter += new EventHandler(this.VersionLink_MouseEnter);
		this.versionLink.MouseLeave += new EventHandler(this.VersionLink_MouseLeave);
		this.versionLink.MouseClick += new MouseEventHandler(this.VersionLink_MouseClick);
		// gameFound is cleared by RefreshStatus when the game file is missing, so the default
		// config is only written for an existing installation.
		if (this.gameFound)
		{
			ConfigWriter.WriteDefaultConfig();
		}
		// The first thread fetches the player count once right away; PollLoop then repeats it
		// every ten seconds for the life of the process.
		Thread thread = new Thread(new ThreadStart(this.UpdatePlayerCount));
		thread.Start();
		Thread thread2 = new Thread(new ThreadStart(this.PollLoop));
		thread2.Start();
		// Applied after all setup, so the AppState colors replace the designer's colors on every
		// listed control.
		this.ApplyColors();
		// changesDetected means LoadLocalManifest found a changed or missing file. The prompt
		// shows changesSize divided by 1000 and rounded to one decimal, so 2345 becomes 2.3.
		// Accepting starts mode 1, which downloads without the version confirmation.
		if (this.changesDetected)
		{
			this.statusLabel.Text = ResourceStrings.DecodeString(1333260569);
			MessageDialog dialog = new MessageDialog(200, 440, string.Concat(new object[]
			{
				ResourceStrings.DecodeString(1333260639),
				Environment.NewLine,
				ResourceStrings.DecodeString(1333260788),
				Environment.NewLine,
				Environment.NewLine,
				ResourceStrings.DecodeString(1333260861),
				Environment.NewLine,
				ResourceStrings.DecodeString(1333260884),
				Environment.NewLine,
				Environment.NewLine,
				ResourceStrings.DecodeString(1333260971),
				Environment.NewLine,
				ResourceStrings.DecodeString(1333261048),
				Math.Round(this.changesSize / 1000.0, 1),
				ResourceStrings.DecodeString(1333261017)
			}), ResourceStrings.DecodeString(1333261006), MessageBoxButtons.YesNo);
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				this.statusLabel.Text = ResourceStrings.DecodeString(1333261102);
				this.StartWorkerThread(1);
			}
		}
	}

	/// <summary>
	/// Waits ten seconds per round by comparing DateTime ticks, which count 100 ns each:
	/// 100,000,000 ticks is 10 s, checked every 10 ms. The loop has no exit condition, so the
	/// thread ends only with the process.
	/// </summary>
	private void PollLoop()
	{
		while (true)
		{
			DateTime now = DateTime.Now;
			long ticks = now.Ticks;
			for (;;)
			{
				long ticks2 = DateTime.Now.Ticks;
				if (ticks2 - ticks > 100000000L)
				{
					break;
				}
				Thread.Sleep(10);
			}
			this.UpdatePlayerCount();
		}
	}

	/// <summary>
	/// Runs on PollLoop's thread and on the one-shot thread from Load. A non-empty reply to the
	/// decoded key is parsed as the player count. An empty reply, or any exception such as a
	/// non-numeric reply failing Convert.ToInt32, clears the players label and sets the tray
	/// tooltip to a fixed text.
	/// </summary>
	private void UpdatePlayerCount()
	{
		try
		{
			ItemRegistry.bj();
			string countText = ItemRegistry.bj(ResourceStrings.DecodeString(1333261057));
			if (countText != string.Empty)
			{
				int playerCount = Convert.ToInt32(countText);
				// A balloon tip needs both a changed count and a visible tray icon;
				// lastPlayerCount is updated even while the icon is hidden, so only changes that
				// happen while it is shown, for example after minimizing or launching, raise a
				// balloon.
				if (this.lastPlayerCount != playerCount && this.trayIcon.Visible)
				{
					// One player gets its own text; any other count, zero included, goes through a
					// format string with the number.
					if (playerCount == 1)
					{
						this.trayIcon.ShowBalloonTip(2500, string.Empty, ResourceStrings.DecodeString(1333261173), ToolTipIcon.None);
					}
					else
					{
						this.trayIcon.ShowBalloonTip(2500, string.Empty, string.Format(ResourceStrings.DecodeString(1333261146), playerCount), ToolTipIcon.None);
					}
				}
				this.lastPlayerCount = playerCount;
				if (playerCount == 1)
				{
					this.SetPlayersText(ResourceStrings.DecodeString(1333261227));
					this.trayIcon.Text = string.Format(ResourceStrings.DecodeString(1333261306), playerCount);
				}
				else
				{
					this.SetPlayersText(string.Format(ResourceStrings.DecodeString(1333261253), playerCount));
					this.trayIcon.Text = string.Format(ResourceStrings.DecodeString(1333263376), playerCount);
				}
			}
			else
			{
				MainForm.WriteLog(ResourceStrings.DecodeString(1333263480));
				this.trayIcon.Text = ResourceStrings.DecodeString(1333263525);
				this.SetPlayersText(string.Empty);
			}
		}
		catch
		{
			MainForm.WriteLog(ResourceStrings.DecodeString(1333263480));
			this.trayIcon.Text = ResourceStrings.DecodeString(1333263525);
			this.SetPlayersText(string.Empty);
		}
	}

	/// <summary>
	/// The page is opened on its own thread, so the click handler returns at once.
	/// </summary>
	private void VersionLink_MouseClick(object sender, MouseEventArgs e)
	{
		Thread thread = new Thread(new ThreadStart(this.OpenVersionPage));
		thread.Start();
	}

	private void VersionLink_MouseLeave(object sender, EventArgs e)
	{
		this.versionLink.LinkColor = Color.Goldenrod;
	}

	/// <summary>
	/// Hovering turns the link purple and leaving restores goldenrod; the visited color is set to
	/// red on each entry.
	/// </summary>
	private void VersionLink_MouseEnter(object sender, EventArgs e)
	{
		this.versionLink.LinkColor = Color.Purple;
		this.versionLink.VisitedLinkColor = Color.Red;
	}

	/// <summary>
	/// The page address is a decoded string with '#' and the current version appended, so it
	/// reflects whichever version LoadLocalManifest or the last update set.
	/// </summary>
	private void OpenVersionPage()
	{
		Process.Start(ResourceStrings.DecodeString(1333263615) + '#' + MainForm.GetCurrentVersion());
	}

	/// <summary>
	/// Copies the saved settings into the controls. The saved window size is selected only if it
	/// appears in the list from DisplayDevices.GetResolutions; otherwise the combo keeps the
	/// selection that setting DataSource gives. The model and editor boxes are not stored settings:
	/// each is checked exactly when its file exists in AppFolder, mirroring what SaveOptions writes
	/// or deletes.
	/// </summary>
	public void RefreshSettings()
	{
		List<string> list = DisplayDevices.GetResolutions(640, 400, 16);
		string text = Settings.GetInstance().LoadWindowSize();
		this.resolutionBox.DataSource = list;
		if (list.Contains(text))
		{
			this.resolutionBox.SelectedIndex = list.IndexOf(text);
		}
		// MirrorOrder maps DownloadAndApplyUpdate's mirrorIndex to positions in
		// AppState.MirrorUrls, so it must be loaded before any update thread starts.
		AppState.MirrorOrder = Settings.GetInstance().LoadMirrorOrder();
		this.creditsBox.Checked = Settings.GetInstance().LoadCreditsChecked();
		this.updateBox.Checked = Settings.GetInstance().LoadUpdateChecked();
		this.primaryToggle = Settings.GetInstance().LoadPrimaryToggle();
		this.scale = Settings.GetInstance().LoadScaleOne();
		if (File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333259927)))
		{
			this.modelBox.Checked = true;
		}
		else
		{
			this.modelBox.Checked = false;
		}
		if (File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333263555)))
		{
			this.editorBox.Checked = true;
			return;
		}
		this.editorBox.Checked = false;
	}

	/// <summary>
	/// Does nothing while an update runs. A missing game file disables both launch buttons and
	/// clears gameFound; otherwise the buttons are enabled and the local manifest is read once,
	/// guarded by manifestLoaded. Finally, for an admin with a found game and no detected changes,
	/// a checked updateBox starts the confirming check in mode 2.
	/// </summary>
	public void RefreshStatus()
	{
		if (!this.updateInProgress)
		{
			if (!File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333258296)))
			{
				this.startButton.Enabled = false;
				this.watchButton.Enabled = false;
				this.updateButton.Text = ResourceStrings.DecodeString(1333263664);
				this.statusLabel.Text = ResourceStrings.DecodeString(1333263638);
				this.gameFound = false;
				this.versionLink.Text = ResourceStrings.DecodeString(1333258290);
			}
			else
			{
				// InstallWorker makes the same two calls after a fresh install.
				Preferences.bp(ResourceStrings.DecodeString(1333261057), ResourceStrings.DecodeString(1333261677));
				Installer.bo();
				this.SetButtonsEnabled(true);
				if (File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333263733)) && !this.manifestLoaded)
				{
					this.LoadLocalManifest();
					// versionLink shows the version read from the manifest, or the initial text
					// when MarkChanged reset it during loading.
					this.versionLink.Text = MainForm.currentVersion;
					this.manifestLoaded = true;
				}
			}
			// gameFound is still true here when the file exists, since only the branch above
			// clears it.
			if (this.gameFound && this.isAdmin && !this.changesDetected)
			{
				if (this.updateBox.Checked)
				{
					this.statusLabel.Text = ResourceStrings.DecodeString(1333261102);
					this.StartWorkerThread(2);
				}
				else
				{
					this.statusLabel.Text = ResourceStrings.DecodeString(1333263719);
				}
			}
		}
	}

	/// <summary>
	/// Without the file the button stays offered and its percent label hidden; with it, the button
	/// is disabled and relabelled with the same text a completed download sets.
	/// </summary>
	private void UpdateChangesButton()
	{
		if (!File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333258156)))
		{
			this.changesButton.Visible = true;
			this.changesPercentLabel.Visible = false;
			return;
		}
		this.changesButton.Enabled = false;
		this.changesButton.Text = ResourceStrings.DecodeString(1333263682);
	}

	/// <summary>
	/// The credits button is disabled and relabelled only when its downloaded file already exists;
	/// otherwise it keeps its designer state.
	/// </summary>
	private void UpdateCreditsButton()
	{
		if (File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333258099)))
		{
			this.creditsButton.Enabled = false;
			this.creditsButton.Text = ResourceStrings.DecodeString(1333263682);
		}
	}

	/// <summary>
	/// Mode 2 checks and asks before downloading, mode 1 downloads without asking, and mode 0
	/// installs; any other value starts nothing. Each call replaces workerThread, so only the
	/// latest thread stays referenced, and a non-admin caller is logged, not stopped.
	/// </summary>
	public void StartWorkerThread(int mode)
	{
		if (!this.isAdmin)
		{
			MainForm.WriteLog(ResourceStrings.DecodeString(1333263794));
		}
		if (mode == 2)
		{
			this.workerThread = new Thread(new ThreadStart(this.CheckUpdateWorker));
			this.workerThread.Start();
			return;
		}
		if (mode == 1)
		{
			this.workerThread = new Thread(new ThreadStart(this.ForcedUpdateWorker));
			this.workerThread.Start();
			return;
		}
		if (mode == 0)
		{
			this.workerThread = new Thread(new ThreadStart(this.InstallWorker));
			this.workerThread.Start();
		}
	}

	/// <summary>
	/// After the forced download, this repeats the calls RefreshStatus makes for a present game and
	/// writes the default config, as Load does when gameFound is true.
	/// </summary>
	private void InstallWorker()
	{
		if (!this.isAdmin)
		{
			MainForm.WriteLog(ResourceStrings.DecodeString(1333263755));
		}
		this.DownloadAndApplyUpdate(true);
		Preferences.bp(ResourceStrings.DecodeString(1333261057), ResourceStrings.DecodeString(1333261677));
		Installer.bo();
		ConfigWriter.WriteDefaultConfig();
	}

	/// <summary>
	/// Passes false, so the user confirms before any file is downloaded.
	/// </summary>
	private void CheckUpdateWorker()
	{
		this.DownloadAndApplyUpdate(false);
	}

	/// <summary>
	/// Passes true, so the download starts without the confirmation dialog.
	/// </summary>
	private void ForcedUpdateWorker()
	{
		this.DownloadAndApplyUpdate(true);
	}

	/// <summary>
	/// Rebuilds the picture of the local installation from the manifest. Lines in the version
	/// section set currentVersion. An existing file is hashed and compared unless its name is the
	/// skipped name, contains one of three decoded substrings, or open mode is on; those go to
	/// upToDateEntries without hashing. Matching files join them, while a changed file, or a
	/// missing one other than the skipped name, goes through MarkChanged.
	/// </summary>
	public void LoadLocalManifest()
	{
		if (File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333263733)))
		{
			MainForm.WriteLog(ResourceStrings.DecodeString(1333263823));
			IniReader reader = new IniReader();
			reader.OpenFile(AppState.AppFolder + ResourceStrings.DecodeString(1333263733));
			List<KeyValueItem> list = new List<KeyValueItem>();
			// The loop reads before it tests IsEnded, so even the line that ends the file is
			// processed.
			do
			{
				reader.ReadNextLine();
				if (reader.CurrentLine.Length > 0)
				{
					// Lines starting with the decoded prefix are skipped in the version section
					// only.
					if (reader.CurrentSection == ResourceStrings.DecodeString(1333263891) && !reader.CurrentLine.StartsWith(ResourceStrings.DecodeString(1333256964)))
					{
						if (reader.GetKey() == ResourceStrings.DecodeString(1333263897))
						{
							MainForm.currentVersion = reader.GetValue();
						}
					}
					else if (reader.CurrentSection == ResourceStrings.DecodeString(1333263883) && reader.HasLine())
					{
						// list only lives for this read; every check below looks at its last
						// element, the entry just parsed.
						list.Add(FileUtils.ParseEntry(reader.GetKey(), reader.GetValue()));
						if (File.Exists(AppState.AppFolder + reader.GetKey()))
						{
							MainForm.WriteLog(ResourceStrings.DecodeString(1333263992) + reader.GetKey());
							if (list[list.Count - 1].GetName() != ResourceStrings.DecodeString(1333261677) && !list[list.Count - 1].GetName().Contains(ResourceStrings.DecodeString(1333263967)) && !list[list.Count - 1].GetName().Contains(ResourceStrings.DecodeString(1333263940)) && !list[list.Count - 1].GetName().Contains(ResourceStrings.DecodeString(1333263945)) && !AppState.IsOpenMode)
							{
								// ComputeFileHash receives the key as written, without the
								// AppFolder prefix used for the existence test above.
								string currentHash = FileUtils.ComputeFileHash(reader.GetKey());
								if (currentHash != list[list.Count - 1].GetHash())
								{
									MainForm.WriteLog(ResourceStrings.DecodeString(1333264057) + list[list.Count - 1].GetName());
									this.MarkChanged(list[list.Count - 1].GetSize());
								}
								else
								{
									this.upToDateEntries.Add(list[list.Count - 1]);
								}
							}
							else
							{
								this.upToDateEntries.Add(list[list.Count - 1]);
							}
						}
						else if (reader.GetKey() != ResourceStrings.DecodeString(1333261677))
						{
							MainForm.WriteLog(ResourceStrings.DecodeString(1333264111) + reader.GetKey() + ResourceStrings.DecodeString(1333264169));
							// A missing file counts toward changesSize with the size the manifest
							// lists for it.
							this.MarkChanged(list[list.Count - 1].GetSize());
						}
					}
				}
			} while (!reader.IsEnded);
		}
	}

	/// <summary>
	/// Resetting currentVersion to its initial decoded text makes the next DownloadAndApplyUpdate
	/// see a version difference, so the changed files get fetched. changesSize accumulates: two
	/// changed entries of 300 and 45 give 345.
	/// </summary>
	private void MarkChanged(int size)
	{
		MainForm.currentVersion = ResourceStrings.DecodeString(1333258290);
		this.changesDetected = true;
		this.changesSize += size;
	}

	/// <summary>
	/// Runs on a worker thread. It fetches the remote manifest from the first working mirror, picks
	/// the entries whose hash differs from what is known locally, optionally asks for confirmation,
	/// downloads each entry into a staging folder, checks its hash and copies it into AppFolder. It
	/// then replays a second list of deletions and moves and swaps the new manifest in. Any
	/// exception ends the run in the catch at the bottom.
	/// </summary>
	public void DownloadAndApplyUpdate(bool skipConfirm)
	{
		try
		{
			// isChecking is set before any network access, so UpdateButton_Click refuses a second
			// check while this one runs.
			this.isChecking = true;
			WebClient webClient = new WebClient();
			webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.UpdateClient_DownloadProgressChanged);
			// Code page 1252 governs WebClient's string transfers such as UploadString below;
			// DownloadFile writes the received bytes unchanged.
			webClient.Encoding = Encoding.GetEncoding(1252);
			// mirrorIndex is static and is not reset on success, so later runs start from the
			// mirror that last worked. When every remaining mirror fails, the index wraps to 0 and
			// the thrown exception ends the run. With three mirrors and index 1 failing, mirrors 1
			// and 2 are tried, then the index resets to 0 and the method throws without trying
			// mirror 0.
			while (MainForm.mirrorIndex < AppState.MirrorUrls.Count)
			{
				try
				{
					MainForm.WriteLog(ResourceStrings.DecodeString(1333264129) + AppState.MirrorUrls[AppState.MirrorOrder[MainForm.mirrorIndex]]);
					// The remote manifest lands under a separate name, so the local manifest stays
					// intact until the very end.
					webClient.DownloadFile(AppState.MirrorUrls[AppState.MirrorOrder[MainForm.mirrorIndex]] + ResourceStrings.DecodeString(1333263733), AppState.AppFolder + ResourceStrings.DecodeString(1333264215));
					break;
				}
				catch
				{
					MainForm.WriteLog(ResourceStrings.DecodeString(1333264199));
					MainForm.mirrorIndex++;
					if (MainForm.mirrorIndex >= AppState.MirrorUrls.Count)
					{
						MainForm.mirrorIndex = 0;
						throw new Exception(ResourceStrings.DecodeString(1333264260));
					}
				}
			}
			MainForm.WriteLog(ResourceStrings.DecodeString(1333264361));
			// remoteEntries is cleared on each run, but upToDateEntries keeps what
			// LoadLocalManifest found and is not updated by this method.
			this.remoteEntries.Clear();
			IniReader reader = new IniReader();
			reader.OpenFile(AppState.AppFolder + ResourceStrings.DecodeString(1333264215));
			string remoteVersion = string.Empty;
			do
			{
				reader.ReadNextLine();
				if (reader.HasLine())
				{
					if (reader.CurrentSection == ResourceStrings.DecodeString(1333263891))
					{
						if (reader.GetKey() == ResourceStrings.DecodeString(1333263897))
						{
							remoteVersion = reader.GetValue();
						}
					}
					else if (reader.CurrentSection == ResourceStrings.DecodeString(1333263883))
					{
						KeyValueItem entry = FileUtils.ParseEntry(reader.GetKey(), reader.GetValue());
						// One entry whose path resolves outside AppFolder, such as one climbing
						// with '..', aborts the whole run before anything is downloaded.
						if (!MainForm.IsInsideAppFolder(entry.GetName()))
						{
							throw new Exception("Update manifest lists a file outside the game folder: " + entry.GetName());
						}
						this.remoteEntries.Add(entry);
					}
				}
			} while (!reader.IsEnded);
			MainForm.WriteLog(ResourceStrings.DecodeString(1333262386) + MainForm.currentVersion + ResourceStrings.DecodeString(1333262376) + remoteVersion);
			// Equal versions skip everything and only delete the downloaded manifest; MarkChanged
			// forces inequality by resetting currentVersion.
			if (remoteVersion != MainForm.currentVersion)
			{
				// In beta mode a local file and a string are sent to URLs built from the mirror,
				// decoded parts and the remote version before anything is downloaded; a failure
				// here also aborts the run.
				if (AppState.IsBetaMode)
				{
					webClient.UploadFile(new Uri(AppState.MirrorUrls[AppState.MirrorOrder[MainForm.mirrorIndex]] + ResourceStrings.DecodeString(1333262349) + remoteVersion + ResourceStrings.DecodeString(1333263967)), AppState.AppFolder + ResourceStrings.DecodeString(1333262450));
					webClient.UploadString(this.ToUrlPath(AppState.MirrorUrls[AppState.MirrorOrder[MainForm.mirrorIndex]] + ResourceStrings.DecodeString(1333262437) + remoteVersion + ResourceStrings.DecodeString(1333263967)), ResourceStrings.DecodeString(1333262442) + remoteVersion);
				}
				this.SetStatusText(ResourceStrings.DecodeString(1333262516));
				List<KeyValueItem> list = new List<KeyValueItem>();
				// An entry listed in upToDateEntries is judged by comparing the two manifests'
				// hashes without reading the file; any other entry is hashed from disk with
				// TryComputeFileHash. Either way, a differing hash puts the entry on the download
				// list.
				for (int i = 0; i < this.remoteEntries.Count; i++)
				{
					string remoteHash = this.remoteEntries[i].GetHash();
					bool listedLocally = false;
					// During this scan the bar shows 100 divided by the entries left, using
					// integer division: with four entries it shows 25, 33, 50 and then 100 on the
					// last.
					int percent = 100 / (this.remoteEntries.Count - i);
					if (percent > 100)
					{
						percent = 100;
					}
					this.SetProgressPercent(percent);
					for (int j = 0; j < this.upToDateEntries.Count; j++)
					{
						if (this.upToDateEntries[j].GetName() == this.remoteEntries[i].GetName())
						{
							listedLocally = true;
							string localHash = this.upToDateEntries[j].GetHash();
							if (localHash != remoteHash)
							{
								MainForm.WriteLog(ResourceStrings.DecodeString(1333262491) + this.upToDateEntries[j].GetName() + ResourceStrings.DecodeString(1333262473));
								list.Add(this.remoteEntries[i]);
							}
							else
							{
								MainForm.WriteLog(ResourceStrings.DecodeString(1333262491) + this.remoteEntries[i].GetName() + ResourceStrings.DecodeString(1333262645));
							}
						}
					}
					// Entries that MarkChanged reported are absent from upToDateEntries, so they
					// are hashed here.
					if (!listedLocally)
					{
						MainForm.WriteLog(ResourceStrings.DecodeString(1333262639) + this.remoteEntries[i].GetName() + ResourceStrings.DecodeString(1333262611));
						string currentHash = FileUtils.TryComputeFileHash(this.remoteEntries[i].GetName());
						if (currentHash != remoteHash)
						{
							MainForm.WriteLog(ResourceStrings.DecodeString(1333262639) + this.remoteEntries[i].GetName() + ResourceStrings.DecodeString(1333262774));
							list.Add(this.remoteEntries[i]);
						}
					}
				}
				// totalDownloadSize is the sum of manifest sizes; UpdateConfirmForm presents it as
				// KB, and SetProgressBytes divides bytes by 1024 to match.
				this.totalDownloadSize = 0;
				for (int k = 0; k < list.Count; k++)
				{
					this.totalDownloadSize += list[k].GetSize();
				}
				// A declined confirmation restores the idle state: the remote manifest is deleted,
				// the buttons come back and both flags clear.
				if (!skipConfirm)
				{
					DialogResult dialogResult = new UpdateConfirmForm(remoteVersion, this.totalDownloadSize).ShowDialog();
					if (dialogResult == DialogResult.Cancel)
					{
						this.SetStatusText(ResourceStrings.DecodeString(1333262723));
						File.Delete(AppState.AppFolder + ResourceStrings.DecodeString(1333264215));
						this.SetButtonsEnabled(true);
						this.updateInProgress = false;
						this.isChecking = false;
						return;
					}
				}
				MainForm.WriteLog(ResourceStrings.DecodeString(1333262821));
				// From here updateInProgress is true, which makes FormClosing pause,
				// ExitButton_Click ask first and RefreshStatus do nothing until the flag clears.
				this.updateInProgress = true;
				this.SetButtonsEnabled(false);
				this.SetStatusText(ResourceStrings.DecodeString(1333262911));
				bool launcherUpdated = false;
				this.SetWindowTitle(ResourceStrings.DecodeString(1333262893));
				// retryCount is shared by all files in this list, so ten hash mismatches in total,
				// not per file, abort the update.
				int retryCount = 0;
				for (int m = 0; m < list.Count; m++)
				{
					MainForm.WriteLog(ResourceStrings.DecodeString(1333262863) + list[m].GetName());
					this.SetStatusText(ResourceStrings.DecodeString(1333262956) + list[m].GetName());
					// lastBytesReceived is reset to zero because WebClient reports BytesReceived
					// cumulatively for each download, and SetProgressBytes adds only the
					// difference.
					this.currentFileSize = list[m].GetSize();
					this.lastBytesReceived = 0;
					string url = this.ToUrlPath(AppState.MirrorUrls[AppState.MirrorOrder[MainForm.mirrorIndex]] + list[m].GetName());
					// Both the final path and the staging path get their parent folders created
					// before the download writes there.
					this.EnsureDirectory(AppState.AppFolder + list[m].GetName());
					this.EnsureDirectory(AppState.AppFolder + ResourceStrings.DecodeString(1333262916) + list[m].GetName());
					bool isLauncher = false;
					string downloadFolder = ResourceStrings.DecodeString(1333262916);
					// The entry with the skipped name goes to a separate file instead of the
					// staging folder, is never copied into place, and sets launcherUpdated for the
					// restart at the end.
					if (list[m].GetName() != ResourceStrings.DecodeString(1333261677))
					{
						webClient.DownloadFileAsync(new Uri(url), AppState.AppFolder + downloadFolder + list[m].GetName());
					}
					else
					{
						MainForm.WriteLog(ResourceStrings.DecodeString(1333263029));
						webClient.DownloadFileAsync(new Uri(url), AppState.AppFolder + ResourceStrings.DecodeString(1333262988));
						launcherUpdated = true;
						isLauncher = true;
					}
					// The asynchronous download is waited out by polling IsBusy every 10 ms;
					// progress events meanwhile reach SetProgressBytes.
					while (webClient.IsBusy)
					{
						Thread.Sleep(10);
					}
					MainForm.WriteLog(ResourceStrings.DecodeString(1333263079) + list[m].GetName() + ResourceStrings.DecodeString(1333263046));
					webClient.CancelAsync();
					Application.DoEvents();
					GC.Collect();
					bool hashMismatch = false;
					string downloadedHash;
					// For names containing any of the three decoded substrings the expected hash
					// is reused as the downloaded one, so those files always pass; the separate
					// file and all others are hashed from disk.
					if (list[m].GetName().Contains(ResourceStrings.DecodeString(1333263967)) || list[m].GetName().Contains(ResourceStrings.DecodeString(1333263940)) || list[m].GetName().Contains(ResourceStrings.DecodeString(1333263945)))
					{
						downloadedHash = list[m].GetHash();
					} else if (list[m].GetName() == ResourceStrings.DecodeString(1333261677))
					{
						downloadedHash = FileUtils.ComputeFileHash(ResourceStrings.DecodeString(1333262988));
					} else
					{
						downloadedHash = FileUtils.ComputeFileHash(downloadFolder + list[m].GetName());
					}
					if (!isLauncher)
					{
						if (list[m].GetHash() == downloadedHash)
						{
							MainForm.WriteLog(ResourceStrings.DecodeString(1333262639) + list[m].GetName() + ResourceStrings.DecodeString(1333263154));
							Application.DoEvents();
							GC.WaitForPendingFinalizers();
							// The staged file overwrites the live one only after its hash matched;
							// a mismatch leaves the live file untouched.
							File.Copy(AppState.AppFolder + downloadFolder + list[m].GetName(), AppState.AppFolder + list[m].GetName(), true);
						} else
						{
							hashMismatch = true;
						}
					} else if (list[m].GetHash() == downloadedHash)
					{
						MainForm.WriteLog(ResourceStrings.DecodeString(1333262639) + list[m].GetName() + ResourceStrings.DecodeString(1333263154));
					} else
					{
						hashMismatch = true;
					}
					// A mismatch takes the file's manifest size, times 1024, back off the progress
					// counter, clamped at 0; m-- makes the loop download the same entry again. For
					// a 200 KB file, 204800 bytes are taken back.
					if (hashMismatch)
					{
						MainForm.WriteLog(string.Concat(new string[]
						{
							ResourceStrings.DecodeString(1333263136),
							list[m].GetName(),
							ResourceStrings.DecodeString(1333263129),
							list[m].GetHash(),
							ResourceStrings.DecodeString(1333263203),
							downloadedHash
						}));
						this.downloadedBytes -= this.currentFileSize * 1024;
						if (this.downloadedBytes < 0)
						{
							this.downloadedBytes = 0;
						}
						m--;
						retryCount++;
						if (retryCount == 10)
						{
							throw new Exception(ResourceStrings.DecodeString(1333263187));
						}
					}
				}
				MainForm.WriteLog(ResourceStrings.DecodeString(1333263269));
				this.SetStatusText(ResourceStrings.DecodeString(1333263328));
				MainForm.WriteLog(ResourceStrings.DecodeString(1333263303));
				// With every file in place, a second ini file from the same mirror is downloaded
				// and replayed section by section: single file deletions, file moves, directory
				// moves and directory deletions, each path first checked with IsInsideAppFolder.
				MainForm.WriteLog(AppState.MirrorUrls[AppState.MirrorOrder[MainForm.mirrorIndex]] + ResourceStrings.DecodeString(1333249081));
				webClient.DownloadFile(AppState.MirrorUrls[AppState.MirrorOrder[MainForm.mirrorIndex]] + ResourceStrings.DecodeString(1333249081), AppState.AppFolder + ResourceStrings.DecodeString(1333249081));
				IniReader moveReader = new IniReader();
				moveReader.OpenFile(AppState.AppFolder + ResourceStrings.DecodeString(1333249081));
				MainForm.WriteLog(ResourceStrings.DecodeString(1333249064));
				do
				{
					moveReader.ReadNextLine();
					if (moveReader.CurrentSection == ResourceStrings.DecodeString(1333249036))
					{
						if (moveReader.HasLine() && MainForm.IsInsideAppFolder(moveReader.CurrentLine))
						{
							MainForm.WriteLog(ResourceStrings.DecodeString(1333249151) + moveReader.CurrentLine);
							// File.Delete on a file that does not exist does not throw, but other
							// failures here are not caught locally and end the whole run.
							File.Delete(AppState.AppFolder + moveReader.CurrentLine);
						}
					}
					else if (moveReader.CurrentSection == ResourceStrings.DecodeString(1333249118))
					{
						if (moveReader.HasLine())
						{
							string moveFrom = moveReader.GetKey();
							string moveTo = moveReader.GetValue();
							// A failed move is skipped silently, so the rest of the list still
							// runs; a move is also skipped when either side lies outside
							// AppFolder.
							try
							{
								MainForm.WriteLog(string.Concat(new string[]
								{
									ResourceStrings.DecodeString(1333249089),
									moveFrom,
									ResourceStrings.DecodeString(1333249199),
									moveTo,
									ResourceStrings.DecodeString(1333249170)
								}));
								if (MainForm.IsInsideAppFolder(moveFrom) && MainForm.IsInsideAppFolder(moveTo))
								{
									File.Move(AppState.AppFolder + moveFrom, AppState.AppFolder + moveTo);
								}
							}
							catch
							{
							}
						}
					}
					else if (moveReader.CurrentSection == ResourceStrings.DecodeString(1333249178))
					{
						if (moveReader.HasLine())
						{
							string directoryFrom = moveReader.GetKey();
							string directoryTo = moveReader.GetValue();
							try
							{
								MainForm.WriteLog(string.Concat(new string[]
								{
									ResourceStrings.DecodeString(1333249271),
									directoryFrom,
									ResourceStrings.DecodeString(1333249199),
									directoryTo,
									ResourceStrings.DecodeString(1333249170)
								}));
								if (MainForm.IsInsideAppFolder(directoryFrom) && MainForm.IsInsideAppFolder(directoryTo))
								{
									Directory.Move(AppState.AppFolder + directoryFrom, AppState.AppFolder + directoryTo);
								}
							}
							catch
							{
							}
						}
					} else if (moveReader.CurrentSection == ResourceStrings.DecodeString(1333249232) && moveReader.HasLine())
					{
						try
						{
							MainForm.WriteLog(ResourceStrings.DecodeString(1333249229) + moveReader.CurrentLine + ResourceStrings.DecodeString(1333249170));
							if (MainForm.IsInsideAppFolder(moveReader.CurrentLine))
							{
								// Directory.Delete without the recursive flag only removes an
								// empty folder; a non-empty one throws, and the catch skips it.
								Directory.Delete(AppState.AppFolder + moveReader.CurrentLine);
							}
						}
						catch
						{
						}
					}
				} while (!moveReader.IsEnded);
				moveReader.Close();
				File.Delete(AppState.AppFolder + ResourceStrings.DecodeString(1333249081));
				// The old manifest is deleted before the move because File.Move refuses an
				// existing destination; between the two steps no local manifest exists.
				File.Delete(AppState.AppFolder + ResourceStrings.DecodeString(1333263733));
				File.Move(AppState.AppFolder + ResourceStrings.DecodeString(1333264215), AppState.AppFolder + ResourceStrings.DecodeString(1333263733));
				this.SetStatusText(ResourceStrings.DecodeString(1333249302) + remoteVersion);
				this.SetWindowTitle(ResourceStrings.DecodeString(1333249379));
				// currentVersion changes only after every file and the move list were handled, so
				// a failed run leaves the old version in place for the next comparison.
				MainForm.currentVersion = remoteVersion;
				this.SetVersionText(MainForm.currentVersion);
				// With a new separate file downloaded, the method waits while FileDownload.pf()
				// returns true, polling every 50 ms, then starts the decoded program and exits
				// this process; the flag resets below are not reached on that path.
				if (launcherUpdated)
				{
					MainForm.WriteLog(ResourceStrings.DecodeString(1333249360));
					this.SetStatusText(ResourceStrings.DecodeString(1333249416));
					if (FileDownload.pf())
					{
						MainForm.WriteLog(ResourceStrings.DecodeString(1333249475));
						this.SetStatusText(ResourceStrings.DecodeString(1333249663));
						while (FileDownload.pf())
						{
							Thread.Sleep(50);
						}
						this.SetStatusText(ResourceStrings.DecodeString(1333249607));
						MainForm.WriteLog(ResourceStrings.DecodeString(1333249692));
					}
					MainForm.WriteLog(ResourceStrings.DecodeString(1333249743));
					Process process = new Process();
					process.StartInfo.UseShellExecute = false;
					process.StartInfo.FileName = ResourceStrings.DecodeString(1333249811);
					process.Start();
					Environment.Exit(0);
				}
				this.updateInProgress = false;
				this.isChecking = false;
				this.SetUpdateButtonText(ResourceStrings.DecodeString(1333249806));
				this.SetProgressPercent(100);
				// The buttons stay disabled while FileDownload.pf() returns true;
				// ChangesDownload_Completed enables them later in that case.
				if (!FileDownload.pf())
				{
					this.SetButtonsEnabled(true);
				}
			}
			else
			{
				this.SetStatusText(ResourceStrings.DecodeString(1333249894));
				File.Delete(AppState.AppFolder + ResourceStrings.DecodeString(1333264215));
				this.updateInProgress = false;
				this.isChecking = false;
				this.SetButtonsEnabled(true);
			}
		}
		catch (Exception ex)
		{
			// Both flags clear so a new check can start; files already copied stay in place and
			// the downloaded manifest is left where it is.
			this.updateInProgress = false;
			this.isChecking = false;
			new MessageDialog(180, 413, ResourceStrings.DecodeString(1333249882) + ex.Message + Environment.NewLine + ResourceStrings.DecodeString(1333249980) + Environment.NewLine + Environment.NewLine + ResourceStrings.DecodeString(1333250035) + Environment.NewLine + ResourceStrings.DecodeString(1333248039), ResourceStrings.DecodeString(1333248083), MessageBoxButtons.OK).ShowDialog();
			this.SetStatusText(ResourceStrings.DecodeString(1333248079));
			MainForm.WriteLog(ResourceStrings.DecodeString(1333248156) + ex.Message);
			MainForm.WriteLog(ResourceStrings.DecodeString(1333248232) + ex.StackTrace);
			this.SetWindowTitle(ResourceStrings.DecodeString(1333249379));
			if (!FileDownload.pf())
			{
				this.SetButtonsEnabled(true);
			}
		}
	}

	/// <summary>
	/// Raised by WebClient for each chunk of the current file.
	/// </summary>
	private void UpdateClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
	{
		this.SetProgressBytes(e.BytesReceived);
	}

	/// <summary>
	/// Marshals to the UI thread, then turns the cumulative BytesReceived of the current file into
	/// an increment for downloadedBytes, which sums across files. The bar value is downloaded KB
	/// over totalDownloadSize times 100: 512000 bytes of a 1000 KB total gives 500 / 1000 * 100 =
	/// 50. A zero total, or a value outside the bar's range, throws inside the try and is ignored,
	/// leaving the bar unchanged.
	/// </summary>
	private void SetProgressBytes(long bytesReceived)
	{
		if (this.updateBar.InvokeRequired)
		{
			this.Invoke(new MainForm.ProgressBytesDelegate(this.SetProgressBytes), new object[]
			{
				bytesReceived
			});
			return;
		}
		if (bytesReceived != this.lastBytesReceived)
		{
			this.downloadedBytes = Convert.ToInt32(this.downloadedBytes + (bytesReceived - this.lastBytesReceived));
			this.lastBytesReceived = Convert.ToInt32(bytesReceived);
		}
		try
		{
			this.updateBar.Value = Convert.ToInt32(100.0 - (100.0 - Convert.ToDouble(this.downloadedBytes / 1024.0) / Convert.ToDouble(this.totalDownloadSize) * 100.0));
			this.percentLabel.Text = this.updateBar.Value + ResourceStrings.DecodeString(1333248197);
		}
		catch
		{
		}
	}

	/// <summary>
	/// Resolves AppFolder, and AppFolder plus the relative path, to absolute form and accepts only
	/// a result that starts with the folder plus a trailing separator, compared case-insensitively.
	/// The separator stops a sibling such as C:\GameOld from matching C:\Game, and '..\x' resolving
	/// above the folder fails. An empty AppFolder stands for the current directory. Any exception
	/// from GetFullPath, for example on invalid characters, yields false.
	/// </summary>
	private static bool IsInsideAppFolder(string relativePath)
	{
		try
		{
			string baseFull = Path.GetFullPath(string.IsNullOrEmpty(AppState.AppFolder) ? "." : AppState.AppFolder);
			if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				baseFull += Path.DirectorySeparatorChar;
			}
			string full = Path.GetFullPath(AppState.AppFolder + relativePath);
			return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
		}
		catch
		{
			return false;
		}
	}

	/// <summary>
	/// Creates the parent folder of path, cut at the last occurrence of the decoded separator
	/// string; Directory.CreateDirectory builds every missing level at once, and a path without
	/// that string creates nothing.
	/// </summary>
	private void EnsureDirectory(string path)
	{
		int num = path.LastIndexOf(ResourceStrings.DecodeString(1333258047));
		if (num != -1)
		{
			string text = path.Substring(0, num);
			if (!Directory.Exists(text))
			{
				Directory.CreateDirectory(text);
			}
		}
	}

	/// <summary>
	/// Returns path unchanged unless it contains the decoded string, in which case every backslash
	/// becomes a forward slash for use in a URL.
	/// </summary>
	private string ToUrlPath(string path)
	{
		int num = path.IndexOf(ResourceStrings.DecodeString(1333258047));
		string text = path;
		if (num != -1)
		{
			text = path.Replace('\\', '/');
		}
		return text;
	}

	/// <summary>
	/// From a worker thread the call re-enters itself on the UI thread through Invoke, which blocks
	/// until it has run. percent must lie within the bar's default range of 0 to 100, or setting
	/// Value throws.
	/// </summary>
	private void SetProgressPercent(int percent)
	{
		if (this.updateBar.InvokeRequired)
		{
			this.Invoke(new MainForm.ProgressPercentDelegate(this.SetProgressPercent), new object[]
			{
				percent
			});
			return;
		}
		this.updateBar.Value = percent;
		this.percentLabel.Text = Convert.ToString(percent) + '%';
	}

	private void SetStatusText(string text)
	{
		if (this.statusLabel.InvokeRequired)
		{
			this.Invoke(new MainForm.SetTextDelegate(this.SetStatusText), new object[]
			{
				text
			});
			return;
		}
		this.statusLabel.Text = text;
	}

	private void SetWindowTitle(string text)
	{
		if (this.InvokeRequired)
		{
			this.Invoke(new MainForm.SetTextDelegate(this.SetWindowTitle), new object[]
			{
				text
			});
			return;
		}
		this.Text = text;
	}

	private void SetUpdateButtonText(string text)
	{
		if (this.updateButton.InvokeRequired)
		{
			this.Invoke(new MainForm.SetTextDelegate(this.SetUpdateButtonText), new object[]
			{
				text
			});
			return;
		}
		this.updateButton.Text = text;
	}

	/// <summary>
	/// From a worker thread both InvokeRequired checks are true, so the UI-thread call runs twice;
	/// each run sets both buttons to the same value, so the end state does not change.
	/// </summary>
	private void SetButtonsEnabled(bool enabled)
	{
		if (this.startButton.InvokeRequired)
		{
			this.Invoke(new MainForm.SetEnabledDelegate(this.SetButtonsEnabled), new object[]
			{
				enabled
			});
		}
		else
		{
			this.startButton.Enabled = enabled;
		}
		if (this.watchButton.InvokeRequired)
		{
			this.Invoke(new MainForm.SetEnabledDelegate(this.SetButtonsEnabled), new object[]
			{
				enabled
			});
			return;
		}
		this.watchButton.Enabled = enabled;
	}

	private void SetVersionText(string text)
	{
		if (this.versionLink.InvokeRequired)
		{
			this.Invoke(new MainForm.SetTextDelegate(this.SetVersionText), new object[]
			{
				text
			});
			return;
		}
		this.versionLink.Text = text;
	}

	/// <summary>
	/// Tests versionLink but sets playersLabel; all controls were created on the UI thread in
	/// InitializeComponent, so either control answers InvokeRequired the same way.
	/// </summary>
	private void SetPlayersText(string text)
	{
		if (this.versionLink.InvokeRequired)
		{
			this.Invoke(new MainForm.SetTextDelegate(this.SetPlayersText), new object[]
			{
				text
			});
			return;
		}
		this.playersLabel.Text = text;
	}

	/// <summary>
	/// There are three cases. During an update the user confirms before exiting. While
	/// FileDownload.pf() returns true the user also confirms, and running changes and credits
	/// downloads are cancelled and disposed first. Otherwise the process exits straight away.
	/// Declining either prompt leaves the launcher open.
	/// </summary>
	private void ExitButton_Click(object sender, EventArgs e)
	{
		if (this.updateInProgress)
		{
			DialogResult dialogResult = new MessageDialog(135, 500, ResourceStrings.DecodeString(1333248204) + Environment.NewLine + ResourceStrings.DecodeString(1333248352) + Environment.NewLine + Environment.NewLine + ResourceStrings.DecodeString(1333248503), ResourceStrings.DecodeString(1333248452), MessageBoxButtons.YesNo).ShowDialog();
			if (dialogResult == DialogResult.OK)
			{
				Environment.Exit(0);
				return;
			}
		}
		else if (FileDownload.pf())
		{
			if (new MessageDialog(110, 455, ResourceStrings.DecodeString(1333248558) + Environment.NewLine + ResourceStrings.DecodeString(1333248503), ResourceStrings.DecodeString(1333248452), MessageBoxButtons.YesNo).ShowDialog() == DialogResult.OK)
			{
				// Each queue entry is cancelled and disposed only when its Running flag is set;
				// its index comes from FileDownload.cp for each decoded name.
				int changesIndex = FileDownload.cp(ResourceStrings.DecodeString(1333258062));
				if (AppState.DownloadQueue[changesIndex].Running)
				{
					AppState.DownloadQueue[changesIndex].Client.CancelAsync();
					AppState.DownloadQueue[changesIndex].Client.Dispose();
				}
				int creditsIndex = FileDownload.cp(ResourceStrings.DecodeString(1333258003));
				if (AppState.DownloadQueue[creditsIndex].Running)
				{
					AppState.DownloadQueue[creditsIndex].Client.CancelAsync();
					AppState.DownloadQueue[creditsIndex].Client.Dispose();
				}
				Environment.Exit(0);
				return;
			}
		}
		else
		{
			// Options are saved only for a found game; the exit follows even when the save reports
			// false.
			if (this.gameFound)
			{
				this.SaveOptions();
			}
			Environment.Exit(0);
		}
	}

	/// <summary>
	/// Options are saved first, and a launch is refused while FileDownload.pf() returns true. A
	/// file from embedded bytes is written only when it is missing, then LaunchGame(false) starts
	/// the program and closes the launcher.
	/// </summary>
	private void StartButton_Click(object sender, EventArgs e)
	{
		this.SaveOptions();
		if (FileDownload.pf())
		{
			new MessageDialog(100, 300, ResourceStrings.DecodeString(1333248576), ResourceStrings.DecodeString(1333248742), MessageBoxButtons.OK).ShowDialog();
			return;
		}
		if (!File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333248710)))
		{
			File.WriteAllBytes(AppState.AppFolder + ResourceStrings.DecodeString(1333248710), Resources.Bytes1);
		}
		this.LaunchGame(false);
	}

	/// <summary>
	/// Same guards as StartButton_Click, then FetchLauncher, which ends in LaunchGame(true).
	/// </summary>
	private void WatchButton_Click(object sender, EventArgs e)
	{
		this.SaveOptions();
		if (FileDownload.pf())
		{
			new MessageDialog(100, 300, ResourceStrings.DecodeString(1333248576), ResourceStrings.DecodeString(1333248742), MessageBoxButtons.OK).ShowDialog();
			return;
		}
		this.FetchLauncher();
	}

	/// <summary>
	/// Parses the selected resolution, for example 1024x768 into 1024 and 768, after checking that
	/// the text contains the decoded marker. Any other shape leaves a zero, shows a message and
	/// returns false before anything is written. The model and editor boxes are kept as files in
	/// AppFolder: written from embedded bytes when checked and missing, deleted when unchecked.
	/// </summary>
	private bool SaveOptions()
	{
		int width = 0;
		int height = 0;
		if (!this.resolutionBox.SelectedItem.ToString().Equals(string.Empty) && this.resolutionBox.SelectedItem.ToString().Contains(ResourceStrings.DecodeString(1333256776)))
		{
			string[] array = this.resolutionBox.SelectedItem.ToString().Split(new char[]
			{
				'x'
			});
			if (array.Length == 2)
			{
				width = Convert.ToInt32(array[0]);
				height = Convert.ToInt32(array[1]);
			}
		}
		if (width == 0 || height == 0)
		{
			new MessageDialog(80, 200, ResourceStrings.DecodeString(1333248820), ResourceStrings.DecodeString(1333248795), MessageBoxButtons.OK).ShowDialog();
			return false;
		}
		// scale is forced to 0 while the changes file is absent; ChangesDownload_Completed sets
		// 0.5 once that file arrives, and the saved settings store whichever value applies.
		if (!File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333258156)))
		{
			this.scale = 0.0;
		}
		bool updateChecked = this.updateBox.Checked;
		bool creditsChecked = this.creditsBox.Checked;
		if (this.modelBox.Checked)
		{
			if (!File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333259927)))
			{
				File.WriteAllBytes(AppState.AppFolder + ResourceStrings.DecodeString(1333259927), Resources.Bytes2);
			}
		}
		else
		{
			File.Delete(AppState.AppFolder + ResourceStrings.DecodeString(1333259927));
		}
		if (this.editorBox.Checked)
		{
			if (!File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333263555)))
			{
				File.WriteAllBytes(AppState.AppFolder + ResourceStrings.DecodeString(1333263555), Resources.Bytes3);
			}
		}
		else
		{
			File.Delete(AppState.AppFolder + ResourceStrings.DecodeString(1333263555));
		}
		return Settings.GetInstance().SaveSettings(width, height, this.scale, updateChecked, creditsChecked);
	}

	/// <summary>
	/// No new thread starts while an update or check runs; a check in progress gets a message, an
	/// update in progress gets nothing. With the game present the click starts the confirming
	/// check; without it comes an install into the startup path, asked about first unless update
	/// mode is on.
	/// </summary>
	private void UpdateButton_Click(object sender, EventArgs e)
	{
		this.ResetButtonImages();
		this.updateButton.BackgroundImage = Resources.UpdateButtonHoverImage;
		if (!this.updateInProgress && !this.isChecking)
		{
			if (this.gameFound)
			{
				this.StartWorkerThread(2);
				return;
			}
			if (!AppState.IsUpdateMode)
			{
				if (new MessageDialog(180, 455, ResourceStrings.DecodeString(1333248866) + Environment.NewLine + Application.StartupPath + Environment.NewLine + Environment.NewLine + ResourceStrings.DecodeString(1333248897) + Environment.NewLine + ResourceStrings.DecodeString(1333251129) + Environment.NewLine + Environment.NewLine + ResourceStrings.DecodeString(1333251193), ResourceStrings.DecodeString(1333251230), MessageBoxButtons.OKCancel).ShowDialog() == DialogResult.OK)
				{
					this.StartWorkerThread(0);
					return;
				}
			}
			else
			{
				this.StartWorkerThread(0);
				return;
			}
		}
		else if (this.isChecking)
		{
			new MessageDialog(85, 200, ResourceStrings.DecodeString(1333251310), ResourceStrings.DecodeString(1333251274), MessageBoxButtons.OK).ShowDialog();
		}
	}

	/// <summary>
	/// Help is refused while an update runs or FileDownload.pf() returns true.
	/// </summary>
	private void HelpButton_Click(object sender, EventArgs e)
	{
		this.ResetButtonImages();
		this.helpButton.BackgroundImage = Resources.UpdateButtonHoverImage;
		if (!this.updateInProgress && !FileDownload.pf())
		{
			HelpForm helpForm = new HelpForm();
			helpForm.ShowDialog();
			return;
		}
		new MessageDialog(85, 400, ResourceStrings.DecodeString(1333251375), ResourceStrings.DecodeString(1333251420), MessageBoxButtons.OK).ShowDialog();
	}

	/// <summary>
	/// Writes to the console, then appends one line to the log file in AppFolder, prefixed with
	/// day, month, hour, minute, second and millisecond joined by decoded separators. The file is
	/// opened and closed on every call, and any failure to open or write drops the line without an
	/// exception, so a logging failure never reaches the caller.
	/// </summary>
	public static void WriteLog(string message)
	{
		Console.WriteLine(message);
		try
		{
			StreamWriter streamWriter = new StreamWriter(AppState.AppFolder + ResourceStrings.DecodeString(1333261680), true);
			DateTime now = DateTime.Now;
			string[] array = new string[13];
			array[0] = now.Day.ToString();
			array[1] = ResourceStrings.DecodeString(1333251504);
			array[2] = now.Month.ToString();
			array[3] = ResourceStrings.DecodeString(1333251495);
			array[4] = now.Hour.ToString();
			array[5] = ResourceStrings.DecodeString(1333251502);
			array[6] = now.Minute.ToString();
			array[7] = ResourceStrings.DecodeString(1333251502);
			array[8] = now.Second.ToString();
			array[9] = ResourceStrings.DecodeString(1333251478);
			array[10] = now.Millisecond.ToString();
			array[11] = ResourceStrings.DecodeString(1333251486);
			array[12] = message;
			streamWriter.WriteLine(string.Concat(array));
			streamWriter.Close();
		}
		catch
		{
		}
	}

	/// <summary>
	/// DoEvents lets the status text paint before the download. The file is fetched only when
	/// missing and is waited for by polling IsBusy every 5 ms.
	/// </summary>
	public void FetchLauncher()
	{
		MainForm.WriteLog(ResourceStrings.DecodeString(1333251457));
		this.statusLabel.Text = ResourceStrings.DecodeString(1333251543);
		Application.DoEvents();
		if (!File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333251533)))
		{
			MainForm.WriteLog(ResourceStrings.DecodeString(1333251644));
			WebClient webClient = new WebClient();
			webClient.DownloadFileAsync(new Uri(ResourceStrings.DecodeString(1333251614)), AppState.AppFolder + ResourceStrings.DecodeString(1333251533));
			while (webClient.IsBusy)
			{
				Thread.Sleep(5);
			}
		}
		this.LaunchGame(true);
	}

	/// <summary>
	/// Refuses with a message when the game file is missing under AppFolder. With waitForExit, the
	/// program named by a decoded string is started, held while its affinity is set, and waited
	/// for; afterwards the window hides and WatchGameProcess keeps the launcher alive until the
	/// game process is gone. Without it, a second decoded program starts and the launcher exits at
	/// once. On failure only the waiting path exits.
	/// </summary>
	public void LaunchGame(bool waitForExit)
	{
		MainForm.WriteLog(ResourceStrings.DecodeString(1333251685));
		MainForm.WriteLog(ResourceStrings.DecodeString(1333251652) + waitForExit);
		if (!File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333258296)))
		{
			new MessageDialog(100, 510, ResourceStrings.DecodeString(1333251765), ResourceStrings.DecodeString(1333251804), MessageBoxButtons.OK).ShowDialog();
			MainForm.WriteLog(ResourceStrings.DecodeString(1333251765));
			return;
		}
		try
		{
			if (waitForExit)
			{
				Process process = new Process();
				process.StartInfo.FileName = ResourceStrings.DecodeString(1333251889);
				process.StartInfo.UseShellExecute = false;
				// With the credits box checked, a text file is recreated from the embedded text
				// before the start.
				if (this.creditsBox.Checked)
				{
					MainForm.WriteLog(ResourceStrings.DecodeString(1333251872));
					if (File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333251939)))
					{
						MainForm.WriteLog(ResourceStrings.DecodeString(1333251922));
						File.Delete(AppState.AppFolder + ResourceStrings.DecodeString(1333251939));
						File.WriteAllText(AppState.AppFolder + ResourceStrings.DecodeString(1333251939), Resources.Text1);
					}
					else
					{
						MainForm.WriteLog(ResourceStrings.DecodeString(1333252003));
						File.WriteAllText(AppState.AppFolder + ResourceStrings.DecodeString(1333251939), Resources.Text1);
					}
				}
				process.Start();
				// The started process's threads are suspended around the affinity change and
				// resumed afterwards. Mask 2 is binary 10, so only the second logical processor is
				// allowed; single-processor machines and screenshot mode keep the default.
				ThreadSuspension.SuspendProcessThreads(process.Id);
				if (Environment.ProcessorCount > 1 && !AppState.IsScreenshotMode)
				{
					process.ProcessorAffinity = new IntPtr(2L);
				}
				ThreadSuspension.ResumeProcessThreads(process.Id);
				// WaitForExit blocks the UI thread until the started program ends, so the window
				// only hides after that.
				process.WaitForExit();
				this.Visible = false;
				this.trayIcon.Visible = true;
				Thread thread = new Thread(new ThreadStart(this.WatchGameProcess));
				thread.Start();
			}
			else
			{
				Process process2 = new Process();
				process2.StartInfo.FileName = ResourceStrings.DecodeString(1333252069);
				process2.StartInfo.UseShellExecute = false;
				if (this.creditsBox.Checked)
				{
					process2.StartInfo.Arguments = ResourceStrings.DecodeString(1333252055);
				}
				process2.Start();
				if (Environment.ProcessorCount > 1 && !AppState.IsScreenshotMode)
				{
					process2.ProcessorAffinity = new IntPtr(2L);
				}
				MainForm.WriteLog(ResourceStrings.DecodeString(1333252059));
				Application.Exit();
			}
		}
		catch (Exception ex)
		{
			new MessageDialog(180, 450, ResourceStrings.DecodeString(1333252043) + Environment.NewLine + ResourceStrings.DecodeString(1333250149) + Environment.NewLine + Environment.NewLine + ResourceStrings.DecodeString(1333256456) + Environment.NewLine + Environment.NewLine + ex.Message, ResourceStrings.DecodeString(1333256557), MessageBoxButtons.OK).ShowDialog();
			MainForm.WriteLog(ResourceStrings.DecodeString(1333250125) + ex.Message);
			if (waitForExit)
			{
				Environment.Exit(0);
			}
		}
	}

	/// <summary>
	/// Every 10 ms it looks for the process with the decoded name running from the startup path, as
	/// MainForm_Load does. When none is found, Application.Exit closes the form and its FormClosing
	/// handler ends the process. Any exception, such as a refused MainModule read, hides the tray
	/// icon and exits directly.
	/// </summary>
	private void WatchGameProcess()
	{
		try
		{
			while (true)
			{
				this.trayIcon.Visible = true;
				Thread.Sleep(10);
				Process[] processes = Process.GetProcessesByName(ResourceStrings.DecodeString(1333258296));
				bool gameExited = true;
				if (processes.GetLength(0) > 0)
				{
					for (int i = 0; i < processes.GetLength(0); i++)
					{
						if (processes[i].MainModule.FileName.ToLower() == Application.StartupPath.ToLower() + ResourceStrings.DecodeString(1333258282).ToLower())
						{
							gameExited = false;
						}
					}
				}
				if (gameExited)
				{
					Application.Exit();
				}
			}
		}
		catch
		{
			MainForm.WriteLog(ResourceStrings.DecodeString(1333250196));
			this.trayIcon.Visible = false;
			Environment.Exit(0);
		}
	}

	/// <summary>
	/// Confirming attaches progress and completion handlers to the queue entry whose index
	/// FileDownload.cp returns for the decoded name, calls that entry's cp(), and swaps the button
	/// for the bar and the percent label. The handlers are added again on each confirmation.
	/// </summary>
	private void ChangesButton_Click(object sender, EventArgs e)
	{
		DialogResult dialogResult = new MessageDialog(155, 450, ResourceStrings.DecodeString(1333250272) + '\n' + ResourceStrings.DecodeString(1333250308) + '\n' + ResourceStrings.DecodeString(1333250489) + '\n' + '\n' + ResourceStrings.DecodeString(1333250447), ResourceStrings.DecodeString(1333250528), MessageBoxButtons.YesNo).ShowDialog();
		if (dialogResult == DialogResult.OK)
		{
			int index = FileDownload.cp(ResourceStrings.DecodeString(1333258062));
			AppState.DownloadQueue[index].Client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.ChangesDownload_ProgressChanged);
			AppState.DownloadQueue[index].Client.DownloadFileCompleted += new AsyncCompletedEventHandler(this.ChangesDownload_Completed);
			AppState.DownloadQueue[index].cp();
			this.changesLabel.Text = ResourceStrings.DecodeString(1333250500);
			this.SetWindowTitle(ResourceStrings.DecodeString(1333250618));
			this.changesButton.Visible = false;
			this.changesPercentLabel.Visible = true;
			this.changesBar.Visible = true;
		}
	}

	/// <summary>
	/// ProgressPercentage already runs from 0 to 100, matching the bar's range.
	/// </summary>
	private void ChangesDownload_ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
	{
		this.changesBar.Value = e.ProgressPercentage;
		this.changesPercentLabel.Text = e.ProgressPercentage + ResourceStrings.DecodeString(1333250565);
	}

	/// <summary>
	/// On success the downloaded file is renamed to the name UpdateChangesButton and SaveOptions
	/// test for, scale becomes 0.5, and the button returns disabled. In every case the bar hides,
	/// the entry's Running flag clears, and the launch buttons come back unless an update is
	/// running.
	/// </summary>
	private void ChangesDownload_Completed(object sender, AsyncCompletedEventArgs e)
	{
		if (!e.Cancelled && e.Error == null)
		{
			this.SetStatusText(ResourceStrings.DecodeString(1333250573));
			this.SetWindowTitle(ResourceStrings.DecodeString(1333249379));
			this.changesButton.Text = ResourceStrings.DecodeString(1333263682);
			this.changesButton.Enabled = false;
			this.scale = 0.5;
			File.Move(AppState.AppFolder + ResourceStrings.DecodeString(1333250667), AppState.AppFolder + ResourceStrings.DecodeString(1333258156));
		}
		this.changesButton.Visible = true;
		this.changesBar.Visible = false;
		AppState.DownloadQueue[FileDownload.cp(ResourceStrings.DecodeString(1333258062))].Running = false;
		if (!this.updateInProgress)
		{
			this.SetButtonsEnabled(true);
		}
	}

	private void CreditsButton_Click(object sender, EventArgs e)
	{
		this.ResetButtonImages();
		this.creditsButton.BackgroundImage = Resources.ChangesButtonHoverImage;
		DialogResult dialogResult = new MessageDialog(170, 450, ResourceStrings.DecodeString(1333250628) + '\n' + '\n' + ResourceStrings.DecodeString(1333250791) + '\n' + ResourceStrings.DecodeString(1333250836) + '\n' + '\n' + ResourceStrings.DecodeString(1333250447), ResourceStrings.DecodeString(1333250528), MessageBoxButtons.YesNo).ShowDialog();
		if (dialogResult == DialogResult.OK)
		{
			int index = FileDownload.cp(ResourceStrings.DecodeString(1333258003));
			AppState.DownloadQueue[index].Client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.CreditsDownload_ProgressChanged);
			AppState.DownloadQueue[index].Client.DownloadFileCompleted += new AsyncCompletedEventHandler(this.CreditsDownload_Completed);
			AppState.DownloadQueue[index].cp();
			this.creditsButton.Visible = false;
			this.creditsBar.Visible = true;
			this.creditsPercentLabel.Visible = true;
			this.SetWindowTitle(ResourceStrings.DecodeString(1333250885));
		}
	}

	private void CreditsDownload_ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
	{
		this.creditsBar.Value = e.ProgressPercentage;
		this.creditsPercentLabel.Text = e.ProgressPercentage + ResourceStrings.DecodeString(1333250565);
	}

	/// <summary>
	/// On success the file is renamed to the name UpdateCreditsButton tests for; on failure or
	/// cancel the button returns for another try. The Running flag clears in both cases.
	/// </summary>
	private void CreditsDownload_Completed(object sender, AsyncCompletedEventArgs e)
	{
		if (!e.Cancelled && e.Error == null)
		{
			this.creditsButton.Text = ResourceStrings.DecodeString(1333263682);
			this.creditsButton.Enabled = false;
			this.creditsPercentLabel.Visible = false;
			this.creditsButton.Visible = true;
			this.SetWindowTitle(ResourceStrings.DecodeString(1333249379));
			File.Move(AppState.AppFolder + ResourceStrings.DecodeString(1333250977), AppState.AppFolder + ResourceStrings.DecodeString(1333258099));
		}
		else
		{
			this.creditsButton.Visible = true;
			this.creditsPercentLabel.Visible = false;
		}
		this.creditsBar.Visible = false;
		AppState.DownloadQueue[FileDownload.cp(ResourceStrings.DecodeString(1333258003))].Running = false;
	}

	public static string GetCurrentVersion()
	{
		return MainForm.currentVersion;
	}

	private void ApplyColors()
	{
		this.autoUpdateLabel.ForeColor = AppState.AccentColor;
		this.playersLabel.ForeColor = AppState.AccentColor;
		this.versionLabel.ForeColor = AppState.AccentColor;
		this.percentLabel.ForeColor = AppState.AccentColor;
		this.creditsPercentLabel.ForeColor = AppState.AccentColor;
		this.updatesLabel.ForeColor = AppState.AccentColor;
		this.modelLabel.ForeColor = AppState.AccentColor;
		this.rangeLabel.ForeColor = AppState.AccentColor;
		this.changesLabel.ForeColor = AppState.AccentColor;
		this.changesPercentLabel.ForeColor = AppState.AccentColor;
		this.creditsLabel.ForeColor = AppState.AccentColor;
		this.creditsInfoLabel.ForeColor = AppState.AccentColor;
		this.resolutionLabel.ForeColor = AppState.AccentColor;
		this.logoLabel.ForeColor = AppState.AccentColor;
		this.siteLabel.ForeColor = AppState.AccentColor;
		this.optionsLine.ForeColor = AppState.AccentColor;
		this.watchButton.ForeColor = AppState.SuccessColor;
		this.exitButton.ForeColor = AppState.SuccessColor;
		this.updateButton.ForeColor = AppState.SuccessColor;
		this.changesButton.ForeColor = AppState.SuccessColor;
		this.creditsButton.ForeColor = AppState.SuccessColor;
		this.minimizeButton.ForeColor = AppState.SuccessColor;
		this.startButton.ForeColor = AppState.SuccessColor;
		this.helpButton.ForeColor = AppState.SuccessColor;
		this.modelBox.ForeColor = AppState.SuccessColor;
		this.updateBox.ForeColor = AppState.SuccessColor;
		this.creditsBox.ForeColor = AppState.SuccessColor;
		this.editorBox.ForeColor = AppState.SuccessColor;
		this.resolutionBox.ForeColor = AppState.PeakColor;
	}

	/// <summary>
	/// Restores every button's normal image, so only the clicked button keeps the hover image its
	/// handler sets right after this call.
	/// </summary>
	private void ResetButtonImages()
	{
		this.startButton.BackgroundImage = Resources.StartButtonImage;
		this.watchButton.BackgroundImage = Resources.WatchButtonImage;
		this.exitButton.BackgroundImage = Resources.ExitButtonImage;
		this.updateButton.BackgroundImage = Resources.UpdateButtonImage;
		this.helpButton.BackgroundImage = Resources.UpdateButtonImage;
		this.changesButton.BackgroundImage = Resources.ChangesButtonImage;
		this.creditsButton.BackgroundImage = Resources.ChangesButtonImage;
	}

	/// <summary>
	/// Each MouseEnter handler swaps in the hover image, sets HighlightColor and plays hoverSound;
	/// the matching MouseLeave handler restores the image and SuccessColor.
	/// </summary>
	private void UpdateButton_MouseEnter(object sender, EventArgs e)
	{
		this.updateButton.BackgroundImage = Resources.UpdateButtonHoverImage;
		this.updateButton.ForeColor = AppState.HighlightColor;
		this.hoverSound.Play();
	}

	private void UpdateButton_MouseLeave(object sender, EventArgs e)
	{
		this.updateButton.BackgroundImage = Resources.UpdateButtonImage;
		this.updateButton.ForeColor = AppState.SuccessColor;
	}

	private void HelpButton_MouseEnter(object sender, EventArgs e)
	{
		this.helpButton.BackgroundImage = Resources.UpdateButtonHoverImage;
		this.helpButton.ForeColor = AppState.HighlightColor;
		this.hoverSound.Play();
	}

	private void HelpButton_MouseLeave(object sender, EventArgs e)
	{
		this.helpButton.BackgroundImage = Resources.UpdateButtonImage;
		this.helpButton.ForeColor = AppState.SuccessColor;
	}

	private void WatchButton_MouseEnter(object sender, EventArgs e)
	{
		this.watchButton.BackgroundImage = Resources.WatchButtonHoverImage;
		this.watchButton.ForeColor = AppState.HighlightColor;
		this.hoverSound.Play();
	}

	private void WatchButton_MouseLeave(object sender, EventArgs e)
	{
		this.watchButton.BackgroundImage = Resources.WatchButtonImage;
		this.watchButton.ForeColor = AppState.SuccessColor;
	}

	private void ExitButton_MouseEnter(object sender, EventArgs e)
	{
		this.exitButton.BackgroundImage = Resources.ExitButtonHoverImage;
		this.exitButton.ForeColor = AppState.HighlightColor;
		this.hoverSound.Play();
	}

	private void ExitButton_MouseLeave(object sender, EventArgs e)
	{
		this.exitButton.BackgroundImage = Resources.ExitButtonImage;
		this.exitButton.ForeColor = AppState.SuccessColor;
	}

	private void StartButton_MouseEnter(object sender, EventArgs e)
	{
		this.startButton.BackgroundImage = Resources.StartButtonHoverImage;
		this.startButton.ForeColor = AppState.HighlightColor;
		this.hoverSound.Play();
	}

	private void StartButton_MouseLeave(object sender, EventArgs e)
	{
		this.startButton.BackgroundImage = Resources.StartButtonImage;
		this.startButton.ForeColor = AppState.SuccessColor;
	}

	private void ChangesButton_MouseEnter(object sender, EventArgs e)
	{
		this.changesButton.BackgroundImage = Resources.ChangesButtonHoverImage;
		this.changesButton.ForeColor = AppState.HighlightColor;
		this.hoverSound.Play();
	}

	private void ChangesButton_MouseLeave(object sender, EventArgs e)
	{
		this.changesButton.BackgroundImage = Resources.ChangesButtonImage;
		this.changesButton.ForeColor = AppState.SuccessColor;
	}

	private void CreditsButton_MouseEnter(object sender, EventArgs e)
	{
		this.creditsButton.BackgroundImage = Resources.ChangesButtonHoverImage;
		this.creditsButton.ForeColor = AppState.HighlightColor;
		this.hoverSound.Play();
	}

	private void CreditsButton_MouseLeave(object sender, EventArgs e)
	{
		this.creditsButton.BackgroundImage = Resources.ChangesButtonImage;
		this.creditsButton.ForeColor = AppState.SuccessColor;
	}

	private void MinimizeButton_MouseEnter(object sender, EventArgs e)
	{
		this.minimizeButton.BackgroundImage = Resources.MinimizeButtonHoverImage;
		this.hoverSound.Play();
	}

	private void MinimizeButton_MouseLeave(object sender, EventArgs e)
	{
		this.minimizeButton.BackgroundImage = Resources.MinimizeButtonImage;
	}

	/// <summary>
	/// The drag start is stored in the coordinates of whichever control got the press. That control
	/// moves with the form, so later moves report offsets from the same point: pressing at (10, 5)
	/// and moving to (14, 8) shifts the form by (4, 3), after which the pointer is again at (10,
	/// 5).
	/// </summary>
	private void Drag_MouseDown(object sender, MouseEventArgs e)
	{
		this.isDragging = true;
		this.dragStart = new Point(e.X, e.Y);
	}

	private void Drag_MouseMove(object sender, MouseEventArgs e)
	{
		if (this.isDragging)
		{
			Point location = base.Location;
			location.X += e.X - this.dragStart.X;
			location.Y += e.Y - this.dragStart.Y;
			base.Location = location;
		}
	}

	private void Drag_MouseUp(object sender, MouseEventArgs e)
	{
		if (this.isDragging)
		{
			this.isDragging = false;
		}
	}

	/// <summary>
	/// The tray icon appears on minimize only when the game was found; TrayIcon_MouseClick restores
	/// the window.
	/// </summary>
	private void MinimizeButton_Click(object sender, EventArgs e)
	{
		base.WindowState = FormWindowState.Minimized;
		if (this.gameFound)
		{
			this.trayIcon.Visible = true;
		}
	}

	private void MainForm_Activated(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Only a minimized, visible window is restored; while the form is hidden after a launch,
	/// clicks change nothing.
	/// </summary>
	private void TrayIcon_MouseClick(object sender, MouseEventArgs e)
	{
		if (base.WindowState == FormWindowState.Minimized && base.Visible)
		{
			base.WindowState = FormWindowState.Normal;
		}
	}

	/// <summary>
	/// components holds the tray icon, so disposing it removes the icon together with the form.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Designer layout of the borderless 302 by 453 window. Nearly every label, both lines, the
	/// update bar and the top picture share the three Drag handlers, so the window can be moved
	/// without a title bar. startButton starts disabled until RefreshStatus finds the game,
	/// updateBox starts checked, and exitButton is the CancelButton, so Escape runs
	/// ExitButton_Click. The changes and credits bars and percent labels start hidden.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new Container();
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(MainForm));
		this.resolutionBox = new ComboBox();
		this.resolutionLabel = new Label();
		this.startButton = new Button();
		this.exitButton = new Button();
		this.logoLabel = new Label();
		this.siteLabel = new Label();
		this.splitLine = new Label();
		this.optionsLine = new Label();
		this.watchButton = new Button();
		this.changesLabel = new Label();
		this.rangeLabel = new Label();
		this.creditsBox = new CheckBox();
		this.updateBox = new CheckBox();
		this.statusLabel = new Label();
		this.creditsLabel = new Label();
		this.updateButton = new Button();
		this.changesButton = new Button();
		this.updateBar = new ProgressBar();
		this.percentLabel = new Label();
		this.changesBar = new ProgressBar();
		this.helpButton = new Button();
		this.modelLabel = new Label();
		this.modelBox = new CheckBox();
		this.updatesLabel = new Label();
		this.changesPercentLabel = new Label();
		this.creditsBar = new ProgressBar();
		this.creditsButton = new Button();
		this.creditsPercentLabel = new Label();
		this.versionLink = new LinkLabel();
		this.versionLabel = new Label();
		this.topPicture = new PictureBox();
		this.minimizeButton = new Button();
		this.autoUpdateLabel = new Label();
		this.playersLabel = new Label();
		this.creditsInfoLabel = new Label();
		this.editorBox = new CheckBox();
		this.trayIcon = new NotifyIcon(this.components);
		((ISupportInitialize)this.topPicture).BeginInit();
		base.SuspendLayout();
		this.resolutionBox.BackColor = Color.Black;
		this.resolutionBox.DropDownStyle = ComboBoxStyle.DropDownList;
		this.resolutionBox.Font = new Font(ResourceStrings.DecodeString(1333250970), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.resolutionBox.ForeColor = Color.Lime;
		this.resolutionBox.FormattingEnabled = true;
		this.resolutionBox.Location = new Point(152, 49);
		this.resolutionBox.Name = ResourceStrings.DecodeString(1333250955);
		this.resolutionBox.Size = new Size(138, 21);
		this.resolutionBox.TabIndex = 12;
		this.resolutionLabel.AutoSize = true;
		this.resolutionLabel.BackColor = Color.Transparent;
		this.resolutionLabel.Font = new Font(ResourceStrings.DecodeString(1333259316), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.resolutionLabel.ForeColor = Color.FromArgb(0, 185, 0);
		this.resolutionLabel.Location = new Point(22, 53);
		this.resolutionLabel.Name = ResourceStrings.DecodeString(1333251047);
		this.resolutionLabel.Size = new Size(99, 16);
		this.resolutionLabel.TabIndex = 11;
		this.resolutionLabel.Text = ResourceStrings.DecodeString(1333251050);
		this.resolutionLabel.MouseDown += new MouseEventHandler(this.Drag_MouseDown);
		this.resolutionLabel.MouseMove += new MouseEventHandler(this.Drag_MouseMove);
		this.resolutionLabel.MouseUp += new MouseEventHandler(this.Drag_MouseUp);
		this.startButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.startButton.BackColor = Color.White;
		this.startButton.BackgroundImage = Resources.StartButtonImage;
		this.startButton.Enabled = false;
		this.startButton.FlatAppearance.BorderColor = Color.DimGray;
		this.startButton.FlatAppearance.BorderSize = 0;
		this.startButton.FlatAppearance.MouseDownBackColor = Color.Goldenrod;
		this.startButton.FlatAppearance.MouseOverBackColor = Color.LimeGreen;
		this.startButton.FlatStyle = FlatStyle.Flat;
		this.startButton.Font = new Font(ResourceStrings.DecodeString(1333259358), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.startButton.ForeColor = Color.LimeGreen;
		this.startButton.Location = new Point(12, 424);
		this.startButton.Name = ResourceStrings.DecodeString(1333259330);
		this.startButton.Size = new Size(75, 23);
		this.startButton.TabIndex = 50;
		this.startButton.Text = ResourceStrings.DecodeString(1333251009);
		this.startButton.UseVisualStyleBackColor = false;
		this.startButton.Click += new EventHandler(this.StartButton_Click);
		this.startButton.MouseEnter += new EventHandler(this.StartButton_MouseEnter);
		this.startButton.MouseLeave += new EventHandler(this.StartButton_MouseLeave);
		this.exitButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.exitButton.BackColor = Color.White;
		this.exitButton.BackgroundImage = Resources.ExitButtonImage;
		this.exitButton.DialogResult = DialogResult.Cancel;
		this.exitButton.FlatAppearance.BorderColor = Color.DimGray;
		this.exitButton.FlatAppearance.BorderSize = 0;
		this.exitButton.FlatAppearance.MouseDownBackColor = Color.Goldenrod;
		this.exitButton.FlatAppearance.MouseOverBackColor = Color.LimeGreen;
		this.exitButton.FlatStyle = FlatStyle.Flat;
		this.exitButton.Font = new Font(ResourceStrings.DecodeString(1333259358), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.exitButton.ForeColor = Color.LimeGreen;
		this.exitButton.Location = new Point(215, 424);
		this.exitButton.Name = ResourceStrings.DecodeString(1333259453);
		this.exitButton.Size = new Size(75, 23);
		this.exitButton.TabIndex = 52;
		this.exitButton.Text = ResourceStrings.DecodeString(1333253172);
		this.exitButton.UseVisualStyleBackColor = false;
		this.exitButton.Click += new EventHandler(this.ExitButton_Click);
		this.exitButton.MouseEnter += new EventHandler(this.ExitButton_MouseEnter);
		this.exitButton.MouseLeave += new EventHandler(this.ExitButton_MouseLeave);
		this.logoLabel.AutoSize = true;
		this.logoLabel.BackColor = Color.Transparent;
		this.logoLabel.Font = new Font(ResourceStrings.DecodeString(1333259316), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.logoLabel.ForeColor = Color.FromArgb(0, 185, 0);
		this.logoLabel.Location = new Point(7, 30);
		this.logoLabel.Name = ResourceStrings.DecodeString(1333253176);
		this.logoLabel.Size = new Size(43, 16);
		this.logoLabel.TabIndex = 10;
		this.logoLabel.Text = ResourceStrings.DecodeString(1333253163);
		this.logoLabel.MouseDown += new MouseEventHandler(this.Drag_MouseDown);
		this.logoLabel.MouseMove += new MouseEventHandler(this.Drag_MouseMove);
		this.logoLabel.MouseUp += new MouseEventHandler(this.Drag_MouseUp);
		this.siteLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.siteLabel.AutoSize = true;
		this.siteLabel.BackColor = Color.Transparent;
		this.siteLabel.Font = new Font(ResourceStrings.DecodeString(1333259316), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.siteLabel.ForeColor = Color.FromArgb(0, 185, 0);
		this.siteLabel.Location = new Point(7, 187);
		this.siteLabel.Name = ResourceStrings.DecodeString(1333253149);
		this.siteLabel.Size = new Size(114, 16);
		this.siteLabel.TabIndex = 20;
		this.siteLabel.Text = ResourceStrings.DecodeString(1333253120);
		this.siteLabel.MouseDown += new MouseEventHandler(this.Drag_MouseDown);
		this.siteLabel.MouseMove += new MouseEventHandler(this.Drag_MouseMove);
		this.siteLabel.MouseUp += new MouseEventHandler(this.Drag_MouseUp);
		this.splitLine.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.splitLine.BorderStyle = BorderStyle.Fixed3D;
		this.splitLine.FlatStyle = FlatStyle.Flat;
		this.splitLine.Location = new Point(10, 176);
		this.splitLine.Name = ResourceStrings.DecodeString(1333259278);
		this.splitLine.Size = new Size(280, 1);
		this.splitLine.TabIndex = 17;
		this.splitLine.MouseDown += new MouseEventHandler(this.Drag_MouseDown);
		this.splitLine.MouseMove += new MouseEventHandler(this.Drag_MouseMove);
		this.splitLine.MouseUp += new MouseEventHandler(this.Drag_MouseUp);
		this.optionsLine.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.optionsLine.BorderStyle = BorderStyle.Fixed3D;
		this.optionsLine.FlatStyle = FlatStyle.Flat;
		this.optionsLine.Location = new Point(10, 271);
		this.optionsLine.Name = ResourceStrings.DecodeString(1333253222);
		this.optionsLine.Size = new Size(280, 1);
		this.optionsLine.TabIndex = 31;
		this.optionsLine.MouseDown += new MouseEventHandler(this.Drag_MouseDown);
		this.optionsLine.MouseMove += new MouseEventHandler(this.Drag_MouseMove);
		this.optionsLine.MouseUp += new MouseEventHandler(this.Drag_MouseUp);
		this.watchButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.watchButton.BackColor = Color.White;
		this.watchButton.BackgroundImage = Resources.WatchButtonImage;
		this.watchButton.FlatAppearance.BorderColor = Color.DimGray;
		this.watchButton.FlatAppearance.BorderSize = 0;
		this.watchButton.FlatAppearance.MouseDownBackColor = Color.Goldenrod;
		this.watchButton.FlatAppearance.MouseOverBackColor = Color.LimeGreen;
		this.watchButton.FlatStyle = FlatStyle.Flat;
		this.watchButton.Font = new Font(ResourceStrings.DecodeString(1333259358), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.watchButton.ForeColor = Color.LimeGreen;
		this.watchButton.Location = new Point(102, 424);
		this.watchButton.Name = ResourceStrings.DecodeString(1333253225);
		this.watchButton.Size = new Size(97, 23);
		this.watchButton.TabIndex = 51;
		this.watchButton.Text = ResourceStrings.DecodeString(1333253210);
		this.watchButton.UseVisualStyleBackColor = false;
		this.watchButton.Click += new EventHandler(this.WatchButton_Click);
		this.watchButton.MouseEnter += new EventHandler(this.WatchButton_MouseEnter);
		this.watchButton.MouseLeave += new EventHandler(this.WatchButton_MouseLeave);
		this.changesLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.changesLabel.AutoSize = true;
		this.changesLabel.BackColor = Color.Transparent;
		this.changesLabel.Font = new Font(ResourceStrings.DecodeString(1333259316), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.changesLabel.ForeColor = Color.FromArgb(0, 185, 0);
		this.changesLabel.Location = new Point(22, 212);
		this.changesLabel.Name = ResourceStrings.DecodeString(1333253301);
		this.changesLabel.Size = new Size(40, 16);
		this.changesLabel.TabIndex = 25;
		this.changesLabel.Text = ResourceStrings.DecodeString(1333253280);
		this.changesLabel.MouseDown += new MouseEventHandler(this.Drag_MouseDown);
		this.changesLabel.MouseMove += new MouseEventHandler(this.Drag_MouseMove);
		this.changesLabel.MouseUp += new MouseEventHandler(this.Drag_MouseUp);
		this.rangeLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.rangeLabel.AutoSize = true;
		this.rangeLabel.BackColor = Color.Transparent;
		this.rangeLabel.Font = new Font(ResourceStrings.DecodeString(1333259316), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.rangeLabel.ForeColor = Color.FromArgb(0, 185, 0);
		this.rangeLabel.Location = new Point(7, 283);
		this.rangeLabel.Name = ResourceStrings.DecodeString(1333253267);
		this.rangeLabel.Size = new Size(49, 16);
		this.rangeLabel.TabIndex = 53;
		this.rangeLabel.Text = ResourceStrings.DecodeString(1333253249);
		this.rangeLabel.MouseDown += new MouseEventHandler(this.Drag_MouseDown);
		this.rangeLabel.MouseMove += new MouseEventHandler(this.Drag_MouseMove);
		this.rangeLabel.MouseUp += new MouseEventHandler(this.Drag_MouseUp);
		this.creditsBox.AutoSize = true;
		this.creditsBox.BackColor = Color.Black;
		this.creditsBox.BackgroundImage = (Image)componentResourceManager.GetObject(ResourceStrings.DecodeString(1333253363));
		this.creditsBox.FlatAppearance.BorderColor = Color.Black;
		this.creditsBox.FlatStyle = FlatStyle.Flat;
		this.creditsBox.ForeColor = Color.LimeGreen;
		this.creditsBox.Location = new Point(273, 78);
		this.creditsBox.Name = ResourceStrings.DecodeString(1333253329);
		this.creditsBox.Size = new Size(12, 11);
		this.creditsBox.TabIndex = 54;
		this.creditsBox.UseVisualStyleBackColor = false;
		this.updateBox.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.updateBox.AutoSize = true;
		this.updateBox.BackColor = Color.Black;
		this.updateBox.Checked = true;
		this.updateBox.CheckState = CheckState.Checked;
		this.updateBox.FlatAppearance.BorderSize = 0;
		this.updateBox.FlatStyle = FlatStyle.Flat;
		this.updateBox.Font = new Font(ResourceStrings.DecodeString(1333259316), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.updateBox.ForeColor = Color.LimeGreen;
		this.updateBox.Location = new Point(12, 310);
		this.updateBox.Name = ResourceStrings.DecodeString(1333253327);
		this.updateBox.Size = new Size(12, 11);
		this.updateBox.TabIndex = 56;
		this.updateBox.UseVisualStyleBackColor = false;
		this.statusLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.statusLabel.BackColor = Color.Transparent;
		this.statusLabel.BorderStyle = BorderStyle.Fixed3D;
		this.statusLabel.Font = new Font(ResourceStrings.DecodeString(1333253438), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.statusLabel.ForeColor = Color.Lime;
		this.statusLabel.Location = new Point(13, 363);
		this.statusLabel.Name = ResourceStrings.DecodeString(1333253395);
		this.statusLabel.Size = new Size(276, 16);
		this.statusLabel.TabIndex = 57;
		this.statusLabel.Text = ResourceStrings.DecodeString(1333253389);
		this.statusLabel.MouseDown += new MouseEventHandler(this.Drag_MouseDown);
		this.statusLabel.MouseMove += new MouseEventHandler(this.Drag_MouseMove);
		this.statusLabel.MouseUp += new MouseEventHandler(this.Drag_MouseUp);
		this.creditsLabel.AutoSize = true;
		this.creditsLabel.BackColor = Color.Transparent;
		this.creditsLabel.Font = new Font(ResourceStrings.DecodeString(1333259316), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.creditsLabel.ForeColor = Color.FromArgb(0, 185, 0);
		this.creditsLabel.Location = new Point(22, 76);
		this.creditsLabel.Name = ResourceStrings.DecodeString(1333253497);
		this.creditsLabel.Size = new Size(177, 16);
		this.creditsLabel.TabIndex = 58;
		this.creditsLabel.Text = ResourceStrings.DecodeString(1333253463);
		this.creditsLabel.MouseDown += new MouseEventHandler(this.Drag_MouseDown);
		this.creditsLabel.MouseMove += new MouseEventHandler(this.Drag_MouseMove);
		this.creditsLabel.MouseUp += new MouseEventHandler(this.Drag_MouseUp);
		this.updateButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.updateButton.BackColor = Color.White;
		this.updateButton.BackgroundImage = Resources.UpdateButtonImage;
		this.updateButton.FlatAppearance.BorderColor = Color.DimGray;
		this.updateButton.FlatAppearance.BorderSize = 0;
		this.updateButton.FlatAppearance.MouseDownBackColor = Color.Goldenrod;
		this.updateButton.FlatAppearance.MouseOverBackColor = Color.LimeGreen;
		this.updateButton.FlatStyle = FlatStyle.Flat;
		this.updateButton.Font = new Font(ResourceStrings.DecodeString(1333259358), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.updateButton.ForeColor = Color.LimeGreen;
		this.updateButton.Location = new Point(12, 332);
		this.updateButton.Name = ResourceStrings.DecodeString(1333253567);
		this.updateButton.Size = new Size(131, 23);
		this.updateButton.TabIndex = 59;
		this.updateButton.Text = ResourceStrings.DecodeString(1333249806);
		this.updateButton.UseVisualStyleBackColor = false;
		this.updateButton.Click += new EventHandler(this.UpdateButton_Click);
		this.updateButton.MouseEnter += new EventHandler(this.UpdateButton_MouseEnter);
		this.updateButton.MouseLeave += new EventHandler(this.UpdateButton_MouseLeave);
		this.changesButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.changesButton.BackColor = Color.White;
		this.changesButton.BackgroundImage = Resources.ChangesButtonImage;
		this.changesButton.FlatAppearance.BorderColor = Color.DimGray;
		this.changesButton.FlatAppearance.BorderSize = 0;
		this.changesButton.FlatAppearance.MouseDownBackColor = Color.Goldenrod;
		this.changesButton.FlatAppearance.MouseOverBackColor = Color.LimeGreen;
		this.changesButton.FlatStyle = FlatStyle.Flat;
		this.changesButton.Font = new Font(ResourceStrings.DecodeString(1333259316), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.changesButton.ForeColor = Color.LimeGreen;
		this.changesButton.Location = new Point(129, 207);
		this.changesButton.Name = ResourceStrings.DecodeString(1333253545);
		this.changesButton.Size = new Size(122, 23);
		this.changesButton.TabIndex = 61;
		this.changesButton.Text = ResourceStrings.DecodeString(1333253506);
		this.changesButton.UseVisualStyleBackColor = false;
		this.changesButton.Click += new EventHandler(this.ChangesButton_Click);
		this.changesButton.MouseEnter += new EventHandler(this.ChangesButton_MouseEnter);
		this.changesButton.MouseLeave += new EventHandler(this.ChangesButton_MouseLeave);
		this.updateBar.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.updateBar.BackColor = Color.Black;
		this.updateBar.ForeColor = Color.Lime;
		this.updateBar.Location = new Point(12, 384);
		this.updateBar.Name = ResourceStrings.DecodeString(1333253631);
		this.updateBar.Size = new Size(250, 17);
		this.updateBar.Style = ProgressBarStyle.Continuous;
		this.updateBar.TabIndex = 62;
		this.updateBar.MouseDown += new MouseEventHandler(this.Drag_MouseDown);
		this.updateBar.MouseMove += new MouseEventHandler(this.Drag_MouseMove);
		this.updateBar.MouseUp += new MouseEventHandler(this.Drag_MouseUp);
		this.percentLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.percentLabel.AutoSize = true;
		this.percentLabel.BackColor = Color.Transparent;
		this.percentLabel.Font = new Font(ResourceStrings.DecodeString(1333259316), 8.25f);
		this.percentLabel.ForeColor = Color.LimeGreen;
		this.percentLabel.Location = new Point(264, 386);
		this.percentLabel.Name = ResourceStrings.DecodeString(1333253591);
		this.percentLabel.Size = new Size(21, 16);
		this.percentLabel.TabIndex = 63;
		this.percentLabel.Text = ResourceStrings.DecodeString(1333253581);
		this.percentLabel.MouseDown += new MouseEventHandler(this.Drag_MouseDown);
		this.percentLabel.MouseMove += new MouseEventHandler(this.Drag_MouseMove);
		this.percentLabel.MouseUp += new MouseEventHandler(this.Drag_MouseUp);
		this.changesBar.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.changesBar.BackColor = SystemColors.Control;
		this.changesBar.ForeColor = Color.Lime;
		this.changesBar.Location = new Point(129, 208);
		this.changesBar.Name = ResourceStrings.DecodeString(1333253684);
		this.changesBar.Size = new Size(122, 17);
		this.changesBar.Style = ProgressBarStyle.Continuous;
		this.changesBar.TabIndex = 64;
		this.changesBar.Visible = false;
		this.helpButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.helpButton.BackColor = Color.White;
		this.helpButton.BackgroundImage = Resources.UpdateButtonImage;
		this.helpButton.FlatAppearance.BorderColor = Color.DimGray;
		this.helpButton.FlatAppearance.BorderSize = 0;
		this.helpButton.FlatAppearance.MouseDownBackColor = Color.Goldenrod;
		this.helpButton.FlatAppearance.MouseOverBackColor = Color.LimeGreen;
		this.helpButton.FlatStyle = FlatStyle.Flat;
		this.helpButton.Font = new Font(ResourceStrings.DecodeString(1333259358), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.helpButton.ForeColor = Color.LimeGreen;
		this.helpButton.Location = new Point(159, 332);
		this.helpButton.Name = ResourceStrings.DecodeString(1333253677);
		this.helpButton.Size = new Size(131, 23);
		this.helpButton.TabIndex = 65;
		this.helpButton.Text = ResourceStrings.DecodeString(1333253636);
		this.helpButton.UseVisualStyleBackColor = false;
		this.helpButton.Click += new EventHandler(this.HelpButton_Click);
		this.helpButton.MouseEnter += new EventHandler(this.HelpButton_MouseEnter);
		this.helpButton.MouseLeave += new EventHandler(this.HelpButton_MouseLeave);
		this.modelLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.modelLabel.AutoSize = true;
		this.modelLabel.BackColor = Color.Transparent;
		this.modelLabel.Font = new Font(ResourceStrings.DecodeString(1333259316), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.modelLabel.ForeColor = Color.FromArgb(0, 185, 0);
		this.modelLabel.Location = new Point(22, 136);
		this.modelLabel.Name = ResourceStrings.DecodeString(1333253756);
		this.modelLabel.Size = new Size(197, 32);
		this.modelLabel.TabIndex = 66;
		this.modelLabel.Text = ResourceStrings.DecodeString(1333253719);
		this.modelLabel.MouseDown += new MouseEventHandler(this.Drag_MouseDown);
		this.modelLabel.MouseMove += new MouseEventHandler(this.Drag_MouseMove);
		this.modelLabel.MouseUp += new MouseEventHandler(this.Drag_MouseUp);
		this.modelBox.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.modelBox.AutoSize = true;
		this.modelBox.BackColor = Color.Black;
		this.modelBox.BackgroundImage = (Image)componentResourceManager.GetObject(ResourceStrings.DecodeString(1333253787));
		this.modelBox.FlatAppearance.BorderColor = Color.Black;
		this.modelBox.FlatStyle = FlatStyle.Flat;
		this.modelBox.ForeColor = Color.LimeGreen;
		this.modelBox.Location = new Point(273, 138);
		this.modelBox.Name = ResourceStrings.DecodeString(1333253886);
		this.modelBox.Size = new Size(12, 11);
		this.modelBox.TabIndex = 67;
		this.modelBox.UseVisualStyleBackColor = false;
		this.updatesLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.updatesLabel.AutoSize = true;
		this.updatesLabel.BackColor = Color.Transparent;
		this.updatesLabel.Font = new Font(ResourceStrings.DecodeString(1333259316), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.updatesLabel.ForeColor = Color.FromArgb(0, 185, 0);
		this.updatesLabel.Location = new Point(22, 241);
		this.updatesLabel.Name = ResourceStrings.DecodeString(1333253857);
		this.updatesLabel.Size = new Size(83, 16);
		this.updatesLabel.TabIndex = 68;
		this.updatesLabel.Text = ResourceStrings.DecodeString(1333253843);
		this.updatesLabel.MouseDown += new MouseEventHandler(this.Drag_MouseDown);
		this.updatesLabel.MouseMove += new MouseEventHandler(this.Drag_MouseMove);
		this.updatesLabel.MouseUp += new MouseEventHandler(this.Drag_MouseUp);
		this.changesPercentLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.changesPercentLabel.AutoSize = true;
		this.changesPercentLabel.BackColor = Color.Transparent;
		this.changesPercentLabel.Font = new Font(ResourceStrings.DecodeString(1333259316), 8.25f);
		this.changesPercentLabel.ForeColor = Color.LimeGreen;
		this.changesPercentLabel.Location = new Point(254, 212);
		this.changesPercentLabel.Name = ResourceStrings.DecodeString(1333253838);
		this.changesPercentLabel.Size = new Size(21, 16);
		this.changesPercentLabel.TabIndex = 69;
		this.changesPercentLabel.Text = ResourceStrings.DecodeString(1333253581);
		this.changesPercentLabel.Visible = false;
		this.changesPercentLabel.MouseDown += new MouseEventHandler(this.Drag_MouseDown);
		this.changesPercentLabel.MouseMove += new MouseEventHandler(this.Drag_MouseMove);
		this.changesPercentLabel.MouseUp += new MouseEventHandler(this.Drag_MouseUp);
		this.creditsBar.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.creditsBar.ForeColor = Color.Lime;
		this.creditsBar.Location = new Point(129, 236);
		this.creditsBar.Name = ResourceStrings.DecodeString(1333253924);
		this.creditsBar.Size = new Size(122, 18);
		this.creditsBar.Style = ProgressBarStyle.Continuous;
		this.creditsBar.TabIndex = 70;
		this.creditsBar.Visible = false;
		this.creditsButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.creditsButton.BackColor = Color.White;
		this.creditsButton.BackgroundImage = Resources.ChangesButtonImage;
		this.creditsButton.FlatAppearance.BorderColor = Color.DimGray;
		this.creditsButton.FlatAppearance.BorderSize = 0;
		this.creditsButton.FlatAppearance.MouseDownBackColor = Color.Goldenrod;
		this.creditsButton.FlatAppearance.MouseOverBackColor = Color.LimeGreen;
		this.creditsButton.FlatStyle = FlatStyle.Flat;
		this.creditsButton.Font = new Font(ResourceStrings.DecodeString(1333259358), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.creditsButton.ForeColor = Color.LimeGreen;
		this.creditsButton.Location = new Point(129, 236);
		this.creditsButton.Name = ResourceStrings.DecodeString(1333253919);
		this.creditsButton.Size = new Size(122, 23);
		this.creditsButton.TabIndex = 71;
		this.creditsButton.Text = ResourceStrings.DecodeString(1333253898);
		this.creditsButton.UseVisualStyleBackColor = false;
		this.creditsButton.Click += new EventHandler(this.CreditsButton_Click);
		this.creditsButton.MouseEnter += new EventHandler(this.CreditsButton_MouseEnter);
		this.creditsButton.MouseLeave += new EventHandler(this.CreditsButton_MouseLeave);
		this.creditsPercentLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.creditsPercentLabel.AutoSize = true;
		this.creditsPercentLabel.BackColor = Color.Transparent;
		this.creditsPercentLabel.Font = new Font(ResourceStrings.DecodeString(1333259316), 8.25f);
		this.creditsPercentLabel.ForeColor = Color.LimeGreen;
		this.creditsPercentLabel.Location = new Point(254, 241);
		this.creditsPercentLabel.Name = ResourceStrings.DecodeString(1333253990);
		this.creditsPercentLabel.Size = new Size(21, 16);
		this.creditsPercentLabel.TabIndex = 72;
		this.creditsPercentLabel.Text = ResourceStrings.DecodeString(1333253581);
		this.creditsPercentLabel.Visible = false;
		this.creditsPercentLabel.MouseDown += new MouseEventHandler(this.Drag_MouseDown);
		this.creditsPercentLabel.MouseMove += new MouseEventHandler(this.Drag_MouseMove);
		this.creditsPercentLabel.MouseUp += new MouseEventHandler(this.Drag_MouseUp);
		this.versionLink.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.versionLink.AutoSize = true;
		this.versionLink.BackColor = Color.Transparent;
		this.versionLink.Font = new Font(ResourceStrings.DecodeString(1333259316), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.versionLink.ForeColor = Color.Transparent;
		this.versionLink.LinkColor = Color.Goldenrod;
		this.versionLink.Location = new Point(251, 283);
		this.versionLink.Name = ResourceStrings.DecodeString(1333253980);
		this.versionLink.Size = new Size(27, 16);
		this.versionLink.TabIndex = 73;
		this.versionLink.TabStop = true;
		this.versionLink.Text = ResourceStrings.DecodeString(1333258290);
		this.versionLink.VisitedLinkColor = Color.Red;
		this.versionLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.versionLabel.AutoSize = true;
		this.versionLabel.BackColor = Color.Transparent;
		this.versionLabel.Font = new Font(ResourceStrings.DecodeString(1333259316), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.versionLabel.ForeColor = Color.FromArgb(0, 185, 0);
		this.versionLabel.Location = new Point(160, 283);
		this.versionLabel.Name = ResourceStrings.DecodeString(1333253963);
		this.versionLabel.Size = new Size(93, 16);
		this.versionLabel.TabIndex = 74;
		this.versionLabel.Text = ResourceStrings.DecodeString(1333254074);
		this.versionLabel.MouseDown += new MouseEventHandler(this.Drag_MouseDown);
		this.versionLabel.MouseMove += new MouseEventHandler(this.Drag_MouseMove);
		this.versionLabel.MouseUp += new MouseEventHandler(this.Drag_MouseUp);
		this.topPicture.BackgroundImage = Resources.TopBarImage;
		this.topPicture.Dock = DockStyle.Top;
		this.topPicture.Location = new Point(0, 0);
		this.topPicture.Name = ResourceStrings.DecodeString(1333254035);
		this.topPicture.Size = new Size(302, 27);
		this.topPicture.TabIndex = 75;
		this.topPicture.TabStop = false;
		this.topPicture.MouseDown += new MouseEventHandler(this.Drag_MouseDown);
		this.topPicture.MouseMove += new MouseEventHandler(this.Drag_MouseMove);
		this.topPicture.MouseUp += new MouseEventHandler(this.Drag_MouseUp);
		this.minimizeButton.BackgroundImage = Resources.MinimizeButtonImage;
		this.minimizeButton.FlatAppearance.BorderSize = 0;
		this.minimizeButton.FlatStyle = FlatStyle.Flat;
		this.minimizeButton.Location = new Point(271, 3);
		this.minimizeButton.Name = ResourceStrings.DecodeString(1333254018);
		this.minimizeButton.Size = new Size(20, 20);
		this.minimizeButton.TabIndex = 77;
		this.minimizeButton.UseVisualStyleBackColor = true;
		this.minimizeButton.Click += new EventHandler(this.MinimizeButton_Click);
		this.minimizeButton.MouseEnter += new EventHandler(this.MinimizeButton_MouseEnter);
		this.minimizeButton.MouseLeave += new EventHandler(this.MinimizeButton_MouseLeave);
		this.autoUpdateLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.autoUpdateLabel.AutoSize = true;
		this.autoUpdateLabel.BackColor = Color.Transparent;
		this.autoUpdateLabel.Font = new Font(ResourceStrings.DecodeString(1333259316), 8.25f);
		this.autoUpdateLabel.Location = new Point(29, 308);
		this.autoUpdateLabel.Name = ResourceStrings.DecodeString(1333254128);
		this.autoUpdateLabel.Size = new Size(170, 16);
		this.autoUpdateLabel.TabIndex = 78;
		this.autoUpdateLabel.Text = ResourceStrings.DecodeString(1333254122);
		this.autoUpdateLabel.MouseDown += new MouseEventHandler(this.Drag_MouseDown);
		this.autoUpdateLabel.MouseMove += new MouseEventHandler(this.Drag_MouseMove);
		this.autoUpdateLabel.MouseUp += new MouseEventHandler(this.Drag_MouseUp);
		this.playersLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.playersLabel.AutoSize = true;
		this.playersLabel.BackColor = Color.Transparent;
		this.playersLabel.Location = new Point(9, 406);
		this.playersLabel.Name = ResourceStrings.DecodeString(1333252148);
		this.playersLabel.Size = new Size(144, 13);
		this.playersLabel.TabIndex = 79;
		this.playersLabel.Text = ResourceStrings.DecodeString(1333252142);
		this.playersLabel.MouseDown += new MouseEventHandler(this.Drag_MouseDown);
		this.playersLabel.MouseMove += new MouseEventHandler(this.Drag_MouseMove);
		this.playersLabel.MouseUp += new MouseEventHandler(this.Drag_MouseUp);
		this.creditsInfoLabel.AutoSize = true;
		this.creditsInfoLabel.BackColor = Color.Transparent;
		this.creditsInfoLabel.Font = new Font(ResourceStrings.DecodeString(1333259316), 8.25f);
		this.creditsInfoLabel.Location = new Point(22, 99);
		this.creditsInfoLabel.Name = ResourceStrings.DecodeString(1333252107);
		this.creditsInfoLabel.Size = new Size(221, 32);
		this.creditsInfoLabel.TabIndex = 80;
		this.creditsInfoLabel.Text = ResourceStrings.DecodeString(1333252216);
		this.creditsInfoLabel.MouseDown += new MouseEventHandler(this.Drag_MouseDown);
		this.creditsInfoLabel.MouseMove += new MouseEventHandler(this.Drag_MouseMove);
		this.creditsInfoLabel.MouseUp += new MouseEventHandler(this.Drag_MouseUp);
		this.editorBox.AutoSize = true;
		this.editorBox.BackColor = Color.Black;
		this.editorBox.BackgroundImage = Resources.BackgroundImage;
		this.editorBox.FlatStyle = FlatStyle.Flat;
		this.editorBox.ForeColor = Color.LimeGreen;
		this.editorBox.Location = new Point(273, 101);
		this.editorBox.Name = ResourceStrings.DecodeString(1333252265);
		this.editorBox.Size = new Size(12, 11);
		this.editorBox.TabIndex = 81;
		this.editorBox.UseVisualStyleBackColor = false;
		this.trayIcon.Icon = (Icon)componentResourceManager.GetObject(ResourceStrings.DecodeString(1333252230));
		this.trayIcon.Text = ResourceStrings.DecodeString(1333249379);
		this.trayIcon.MouseClick += new MouseEventHandler(this.TrayIcon_MouseClick);
		base.AutoScaleDimensions = new SizeF(96f, 96f);
		base.AutoScaleMode = AutoScaleMode.Dpi;
		this.BackColor = Color.Black;
		this.BackgroundImage = Resources.BackgroundImage;
		base.CancelButton = this.exitButton;
		base.ClientSize = new Size(302, 453);
		this.ControlBox = false;
		base.Controls.Add(this.editorBox);
		base.Controls.Add(this.creditsInfoLabel);
		base.Controls.Add(this.playersLabel);
		base.Controls.Add(this.autoUpdateLabel);
		base.Controls.Add(this.minimizeButton);
		base.Controls.Add(this.topPicture);
		base.Controls.Add(this.versionLabel);
		base.Controls.Add(this.versionLink);
		base.Controls.Add(this.creditsPercentLabel);
		base.Controls.Add(this.creditsButton);
		base.Controls.Add(this.creditsBar);
		base.Controls.Add(this.changesPercentLabel);
		base.Controls.Add(this.updatesLabel);
		base.Controls.Add(this.modelBox);
		base.Controls.Add(this.modelLabel);
		base.Controls.Add(this.statusLabel);
		base.Controls.Add(this.updateBar);
		base.Controls.Add(this.helpButton);
		base.Controls.Add(this.changesBar);
		base.Controls.Add(this.percentLabel);
		base.Controls.Add(this.changesButton);
		base.Controls.Add(this.updateButton);
		base.Controls.Add(this.creditsLabel);
		base.Controls.Add(this.updateBox);
		base.Controls.Add(this.creditsBox);
		base.Controls.Add(this.rangeLabel);
		base.Controls.Add(this.changesLabel);
		base.Controls.Add(this.watchButton);
		base.Controls.Add(this.optionsLine);
		base.Controls.Add(this.splitLine);
		base.Controls.Add(this.siteLabel);
		base.Controls.Add(this.logoLabel);
		base.Controls.Add(this.exitButton);
		base.Controls.Add(this.startButton);
		base.Controls.Add(this.resolutionLabel);
		base.Controls.Add(this.resolutionBox);
		this.ForeColor = Color.FromArgb(0, 185, 0);
		base.FormBorderStyle = FormBorderStyle.None;
		base.Icon = Resources.LauncherIcon;
		base.MaximizeBox = false;
		base.Name = ResourceStrings.DecodeString(1333252338);
		this.Text = ResourceStrings.DecodeString(1333249379);
		base.Activated += new EventHandler(this.MainForm_Activated);
		base.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
		base.Load += new EventHandler(this.MainForm_Load);
		this.MouseDown += new MouseEventHandler(this.Drag_MouseDown);
		this.MouseMove += new MouseEventHandler(this.Drag_MouseMove);
		this.MouseUp += new MouseEventHandler(this.Drag_MouseUp);
		((ISupportInitialize)this.topPicture).EndInit();
		base.ResumeLayout(false);
		base.PerformLayout();
	}

	/// <summary>
	/// Set only while files are downloaded and applied; it blocks RefreshStatus and changes how
	/// exit and close behave.
	/// </summary>
	private bool updateInProgress;

	private bool manifestLoaded;

	/// <summary>
	/// Replaced in MainForm_Load before RefreshStatus or any worker reads it.
	/// </summary>
	private bool isAdmin = true;

	/// <summary>
	/// Starts true; only RefreshStatus clears it, when the game file is missing.
	/// </summary>
	private bool gameFound = true;

	/// <summary>
	/// Saved with the settings; 0.5 after the changes download completes, and forced to 0 by
	/// SaveOptions while that file is absent.
	/// </summary>
	private double scale;

	/// <summary>
	/// Static, so the mirror that last worked is reused by later runs; it wraps to 0 only after the
	/// remaining mirrors all failed.
	/// </summary>
	public static int mirrorIndex = 0;

	private int lastPlayerCount;

	/// <summary>
	/// Holds the local version; MarkChanged resets it to this initial text to force an update, and
	/// a finished update stores the remote version.
	/// </summary>
	public static string currentVersion = ResourceStrings.DecodeString(1333258290);

	public List<KeyValueItem> entries = new List<KeyValueItem>();

	private SoundPlayer hoverSound;

	/// <summary>
	/// Filled anew by each DownloadAndApplyUpdate from the remote manifest.
	/// </summary>
	public List<KeyValueItem> remoteEntries = new List<KeyValueItem>();

	/// <summary>
	/// Local entries that LoadLocalManifest found matching or exempt from hashing;
	/// DownloadAndApplyUpdate compares remote hashes with these instead of rereading the files.
	/// </summary>
	public List<KeyValueItem> upToDateEntries = new List<KeyValueItem>();

	private Thread workerThread;

	/// <summary>
	/// True from the start of DownloadAndApplyUpdate until it ends, including while the
	/// confirmation is open.
	/// </summary>
	private bool isChecking;

	private bool primaryToggle;

	private bool isDragging;

	/// <summary>
	/// Set by MarkChanged; suppresses the automatic check in RefreshStatus and triggers the
	/// forced-update prompt in MainForm_Load.
	/// </summary>
	private bool changesDetected;

	/// <summary>
	/// Sum of the manifest sizes of changed or missing files, shown divided by 1000 in the prompt.
	/// </summary>
	private int changesSize;

	/// <summary>
	/// In the manifest's size unit, shown as KB; SetProgressBytes divides bytes by 1024 to compare
	/// against it.
	/// </summary>
	private int totalDownloadSize;

	/// <summary>
	/// Manifest size of the file being downloaded, used to take its bytes back off the progress on
	/// a hash mismatch.
	/// </summary>
	private int currentFileSize;

	/// <summary>
	/// Bytes received across all files of the current update, raised by SetProgressBytes and
	/// lowered on a hash mismatch.
	/// </summary>
	private int downloadedBytes;

	/// <summary>
	/// Cumulative BytesReceived last seen for the current file; reset to 0 before each file.
	/// </summary>
	private int lastBytesReceived;

	/// <summary>
	/// Pointer position at the press, in the pressed control's coordinates.
	/// </summary>
	private Point dragStart;

	private IContainer components;

	private ComboBox resolutionBox;

	private Label resolutionLabel;

	private Button startButton;

	private Button exitButton;

	private Label logoLabel;

	private Label siteLabel;

	private Label splitLine;

	private Label optionsLine;

	private Button watchButton;

	private Label changesLabel;

	private Label rangeLabel;

	private CheckBox creditsBox;

	private CheckBox updateBox;

	private Label creditsLabel;

	private Button updateButton;

	private Button changesButton;

	private ProgressBar updateBar;

	private Label percentLabel;

	private ProgressBar changesBar;

	private Button helpButton;

	private Label statusLabel;

	private Label modelLabel;

	private CheckBox modelBox;

	private Label updatesLabel;

	private Label changesPercentLabel;

	private ProgressBar creditsBar;

	private Button creditsButton;

	private Label creditsPercentLabel;

	private LinkLabel versionLink;

	private Label versionLabel;

	private PictureBox topPicture;

	private Button minimizeButton;

	private Label autoUpdateLabel;

	private Label playersLabel;

	private Label creditsInfoLabel;

	private CheckBox editorBox;

	private NotifyIcon trayIcon;

	/// <summary>
	/// Delegate types used to re-enter the setters on the UI thread through Invoke.
	/// </summary>
	private delegate void SetEnabledDelegate(bool value);

	private delegate void ProgressBytesDelegate(long value);

	private delegate void ProgressPercentDelegate(int value);

	private delegate void SetTextDelegate(string value);
}

/// <summary>
/// A modal message box in MainForm's look, with the caption, the text and the buttons asked for.
/// The accepting button (OK or Yes) answers OK, since MainForm compares even Yes/No answers with
/// DialogResult.OK; the other button answers Cancel.
/// </summary>
internal class MessageDialog : Form
{
	/// <summary>
	/// height and width give the client size, in that order. The text label fills all but a
	/// 50-pixel strip at the bottom where the buttons sit, and AcceptButton and CancelButton bind
	/// Enter and Escape to the buttons.
	/// </summary>
	public MessageDialog(int height, int width, string text, string caption, MessageBoxButtons buttons)
	{
		this.Text = caption;
		base.ClientSize = new Size(width, height);
		base.FormBorderStyle = FormBorderStyle.FixedDialog;
		base.StartPosition = FormStartPosition.CenterScreen;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		this.BackColor = Color.Black;
		this.ForeColor = AppState.AccentColor;
		Label label = new Label();
		label.Location = new Point(10, 10);
		label.Size = new Size(width - 20, height - 50);
		label.Text = text;
		base.Controls.Add(label);
		if (buttons == MessageBoxButtons.YesNo)
		{
			base.AcceptButton = this.AddButton("Yes", DialogResult.OK, width - 95);
			base.CancelButton = this.AddButton("No", DialogResult.Cancel, width - 10);
		}
		else if (buttons == MessageBoxButtons.OKCancel)
		{
			base.AcceptButton = this.AddButton("OK", DialogResult.OK, width - 95);
			base.CancelButton = this.AddButton("Cancel", DialogResult.Cancel, width - 10);
		}
		else
		{
			base.AcceptButton = this.AddButton("OK", DialogResult.OK, width - 10);
		}
	}

	/// <summary>
	/// right is the button's right edge; each button is 75 by 23 and sits 33 pixels above the
	/// bottom. For width 450 and height 100, a YesNo dialog puts Yes at x 280 to 355 and No at x
	/// 365 to 440, both at y 67.
	/// </summary>
	private Button AddButton(string text, DialogResult result, int right)
	{
		Button button = new Button();
		button.FlatStyle = FlatStyle.Flat;
		button.FlatAppearance.BorderColor = Color.DimGray;
		button.ForeColor = AppState.SuccessColor;
		button.Size = new Size(75, 23);
		button.Location = new Point(right - 75, base.ClientSize.Height - 33);
		button.Text = text;
		button.DialogResult = result;
		base.Controls.Add(button);
		return button;
	}
}

/// <summary>
/// Asks whether to download the update to a version, of a size in KB; Cancel when declined.
/// </summary>
internal sealed class UpdateConfirmForm : MessageDialog
{
	public UpdateConfirmForm(string version, int size) : base(100, 400, string.Format("Download the update to version {0} ({1} KB)?", version, size), "Update", MessageBoxButtons.OKCancel)
	{
	}
}

/// <summary>
/// The dialog that the Help button opens. Its text is not in the files, so it only closes again.
/// </summary>
internal sealed class HelpForm : MessageDialog
{
	public HelpForm() : base(60, 300, string.Empty, string.Empty, MessageBoxButtons.OK)
	{
	}
}
