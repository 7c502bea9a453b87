/*
 * Keeps a launcher's shared state, queues two file downloads, stores user settings in an INI file
 * and swaps a layout file to match the chosen window size. AppState's static constructor sets the
 * application folder, empty mirror lists, mode flags, the download queue and colours, and the file
 * paths built here start from that folder. Settings is one shared instance wrapping one IniFile:
 * its loaders read typed values with defaults, and SaveSettings writes values, saves, then has
 * EditionManager write the embedded layout that matches the size. IniFile parses text into
 * IniSection objects and serves case-insensitive reads and writes from memory. On save it merges
 * them into the file's existing lines and then reloads. IniReader reads INI lines one at a time on
 * its own, and ProcessBasicInformation finds a process's parent through a native call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;

/// <summary>
/// Two independent string containers, both created empty so callers can add at once without null
/// checks.
/// </summary>
public sealed class StringLists
{
    public List<string> Items = new List<string>();

    public List<List<string>> Groups = new List<List<string>>();
}

public static partial class ItemRegistry
{
    /// <summary>
    /// Shared by the whole process and created empty.
    /// </summary>
    public static List<RegistryItem> Items = new List<RegistryItem>();
}

/// <summary>
/// Carries a name given either to the constructor or later through SetName; the parameterless
/// constructor leaves every field null.
/// </summary>
public sealed class RegistryItem
{
    public RegistryItem(string name)
    {
        SetName(name);
    }

    public RegistryItem()
    {
    }

    public void SetName(string name)
    {
        Name = name;
    }

    private string urlOrFile;

    private string Name;
}

/// <summary>
/// Process-wide launcher state held in static fields, all set by the static constructor before any
/// member is first used.
/// </summary>
internal sealed class AppState
{
    /// <summary>
    /// Every file path built in this code is AppFolder with a decoded name appended to it.
    /// </summary>
    public static string AppFolder;
    /// <summary>
    /// The three mirror lists start empty. MirrorOrder holds indexes into MirrorIds:
    /// LoadMirrorOrder builds such a list, and SaveSettings writes slot i from
    /// MirrorIds[MirrorOrder[i]]. Settings loops over MirrorUrls.Count slots, so the URL count sets
    /// how many slots are read and written.
    /// </summary>
    public static List<string> MirrorUrls;
    public static List<string> MirrorIds;
    public static List<int> MirrorOrder;
    public static bool IsBetaMode;
    public static bool IsUpdateMode;
    public static bool IsOpenMode;
    public static bool IsScreenshotMode;
    public static bool IsDebugLogMode;
    /// <summary>
    /// Shared job list: cf() appends to it, pf() scans it for running jobs and cp(string) searches
    /// it by label.
    /// </summary>
    public static List<FileDownload> DownloadQueue;
    public static Color AccentColor;
    public static Color SuccessColor;
    public static Color HighlightColor;
    public static Color PeakColor;

    static AppState()
    {
        // Trailing backslashes are trimmed first, so the decoded suffix joins the directory the
        // same way whether or not the path ended in one. ValidateOrDefaultPlayerName searches for
        // the same decoded string.
        AppFolder = Path.GetDirectoryName(Application.ExecutablePath).TrimEnd(new char[] { '\\' }) + ResourceStrings.DecodeString(1333258047);
        MirrorUrls = new List<string>();
        MirrorIds = new List<string>();
        MirrorOrder = new List<int>();
        IsBetaMode = false;
        IsUpdateMode = false;
        IsOpenMode = false;
        IsScreenshotMode = false;
        IsDebugLogMode = false;
        DownloadQueue = new List<FileDownload>();
        AccentColor = Color.FromArgb(0, 185, 0);
        SuccessColor = Color.LimeGreen;
        HighlightColor = Color.FromArgb(52, 220, 52);
        PeakColor = Color.Lime;
    }

    /// <summary>
    /// Fills DownloadQueue with the two optional downloads, which MainForm looks up by label.
    /// </summary>
    public static void cf()
    {
        // Their addresses and progress labels, and the mirror lists, are hidden with no id: left empty.
        DownloadQueue.Add(new FileDownload(string.Empty, ResourceStrings.DecodeString(1333258156), ResourceStrings.DecodeString(1333258062), string.Empty, ResourceStrings.DecodeString(1333250667)));
        // Each call to cf() appends both jobs again, so a second call leaves duplicates and
        // cp(string) then returns the earlier index. After a single call this job sits at index 1.
        DownloadQueue.Add(new FileDownload(string.Empty, ResourceStrings.DecodeString(1333258099), ResourceStrings.DecodeString(1333258003), string.Empty, ResourceStrings.DecodeString(1333250977)));
    }
}

/// <summary>
/// One download job: its addresses are private, Running is public, and each job creates its own
/// WebClient, so events raised by one client concern that job only.
/// </summary>
public sealed class FileDownload
{
    private string URLForResource;

    private string DownloadTarget;

    private string LabelForDownloader;

    private string ProgressLabel;

    /// <summary>
    /// Relative to AppFolder: cp() writes the download to AppFolder plus this value.
    /// </summary>
    private string TemporaryFilePath;

    /// <summary>
    /// Set true by cp(); pf() reports whether any job in the queue still has it set.
    /// </summary>
    public bool Running;

    public WebClient Client = new WebClient();

    public FileDownload()
    {
    }

    /// <summary>
    /// Arguments go to the fields in this order: address, target, label, progress label, temporary
    /// path. AppState.cf passes empty strings for the address and the progress label.
    /// </summary>
    public FileDownload(string urlForResource, string downloadTarget, string labelForDownloader, string progressLabel, string temporaryFilePath)
    {
        SetUrlForResource(urlForResource);
        SetDownloadTarget(downloadTarget);
        SetLabelForDownloader(labelForDownloader);
        SetProgressLabel(progressLabel);
        SetTemporaryFilePath(temporaryFilePath);
    }

    public void SetUrlForResource(string urlForResource)
    {
        URLForResource = urlForResource;
    }

    public void SetDownloadTarget(string downloadTarget)
    {
        DownloadTarget = downloadTarget;
    }

    public void SetLabelForDownloader(string labelForDownloader)
    {
        LabelForDownloader = labelForDownloader;
    }

    public void SetProgressLabel(string progressLabel)
    {
        ProgressLabel = progressLabel;
    }

    public void SetTemporaryFilePath(string temporaryFilePath)
    {
        TemporaryFilePath = temporaryFilePath;
    }

    /// <summary>
    /// True while any job in the queue is running.
    /// </summary>
    public static bool pf()
    {
        // An empty queue returns false.
        foreach (FileDownload download in AppState.DownloadQueue)
        {
            if (download.Running)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The index in the queue of the job with this label, or -1.
    /// </summary>
    public static int cp(string labelForDownloader)
    {
        // The comparison is ordinal and case-sensitive; with duplicate labels the first match
        // wins.
        return AppState.DownloadQueue.FindIndex(download => download.LabelForDownloader == labelForDownloader);
    }

    /// <summary>
    /// Marks the job running and downloads its resource into its temporary file; the completion
    /// handlers move that file to its target and clear Running again.
    /// </summary>
    public void cp()
    {
        // Running is set before the download starts so that pf() sees the job as active at once.
        // URLForResource must hold an absolute address: new Uri throws on an empty or relative
        // string, and Running would then stay true.
        Running = true;
        // DownloadFileAsync returns at once and the file is written in the background.
        Client.DownloadFileAsync(new Uri(URLForResource), AppState.AppFolder + TemporaryFilePath);
    }
}

/// <summary>
/// Reads and writes the launcher's settings file through one IniFile loaded when the single
/// instance is created.
/// </summary>
internal sealed class Settings
{
    /// <summary>
    /// Created by the first GetInstance call and reused afterwards.
    /// </summary>
    private static Settings Instance;

    private IniFile ModUserIniFile;

    protected Settings()
    {
        ModUserIniFile = null;
        // The same path is used by EditionManager.HasConfigFile, CreateConfigFile and the
        // existence check in SaveSettings.
        string iniPath = AppState.AppFolder + ResourceStrings.DecodeString(1333256536);
        if (!File.Exists(iniPath))
        {
            // With no file on disk the settings are parsed from the embedded template instead, and
            // nothing is written until a save. The path is still recorded, so Save writes there.
            ModUserIniFile = new IniFile(iniPath, Resources.SettingsTemplate, Encoding.GetEncoding(ResourceStrings.DecodeString(1333257319)));
        }
        else
        {
            ModUserIniFile = new IniFile(iniPath, Encoding.GetEncoding(ResourceStrings.DecodeString(1333257319)));
        }
    }

    /// <summary>
    /// Every caller shares one instance, so the file is read once; later reads see values set
    /// through this object and the reload that follows each save.
    /// </summary>
    public static Settings GetInstance()
    {
        if (Instance == null)
        {
            Instance = new Settings();
        }

        return Instance;
    }

    public List<int> LoadMirrorOrder()
    {
        List<int> outputIntegers = new List<int>();

        // HasSection is also true for a section created in memory by an earlier SetString, such as
        // the one SaveSettings writes, even before it is saved.
        if (ModUserIniFile.HasSection(ResourceStrings.DecodeString(1333256629)))
        {
            // Each numbered slot from 0 up to MirrorUrls.Count - 1 is matched against MirrorIds,
            // and each index is added once. Unknown or repeated slot values add nothing, so the
            // list can be shorter than MirrorIds.
            for (int i = 0; i < AppState.MirrorUrls.Count; i++)
            {
                string slotValue = ModUserIniFile.GetString(ResourceStrings.DecodeString(1333256629), Convert.ToString(i), ResourceStrings.DecodeString(1333256205));
                // For example, with MirrorIds a, b, c and slots 0, 1, 2 holding c, c and a, slot 0
                // adds 2, slot 1 adds nothing because 2 is already present, and slot 2 adds 0,
                // giving [2, 0].
                for (int j = 0; j < AppState.MirrorIds.Count; j++)
                {
                    if (slotValue == AppState.MirrorIds[j] && !outputIntegers.Contains(j))
                    {
                        outputIntegers.Add(j);
                    }
                }
            }
        }
        else
        {
            // With no section at all the order is the identity, e.g. three ids give [0, 1, 2].
            MainForm.WriteLog(ResourceStrings.DecodeString(1333256623));
            for (int j = 0; j < AppState.MirrorIds.Count; j++)
            {
                outputIntegers.Add(j);
            }
        }

        return outputIntegers;
    }

    public bool LoadPrimaryToggle()
    {
        // Each bool loader returns its stated default when the section or key is missing or when
        // GetBoolValue can't read the value.
        return ModUserIniFile.GetBool(ResourceStrings.DecodeString(1333256577), ResourceStrings.DecodeString(1333256691), true);
    }

    public bool LoadCreditsChecked()
    {
        return ModUserIniFile.GetBool(ResourceStrings.DecodeString(1333256577), ResourceStrings.DecodeString(1333256672), false);
    }

    public bool LoadUpdateChecked()
    {
        return ModUserIniFile.GetBool(ResourceStrings.DecodeString(1333256577), ResourceStrings.DecodeString(1333256668), true);
    }

    public string LoadLabel()
    {
        return ModUserIniFile.GetString(ResourceStrings.DecodeString(1333256758), ResourceStrings.DecodeString(1333256740), ResourceStrings.DecodeString(1333256721));
    }

    public string LoadCaption()
    {
        return ModUserIniFile.GetString(ResourceStrings.DecodeString(1333256758), ResourceStrings.DecodeString(1333256705), ResourceStrings.DecodeString(1333257350));
    }

    public string LoadWindowSize()
    {
        bool success;
        int width = 800;
        int height = 600;
        // success reports whether the width key exists, not whether it parsed, so an unreadable
        // width still leads to reading the height; a missing width key leaves height at 600.
        width = ModUserIniFile.TryGetInt(ResourceStrings.DecodeString(1333256825), ResourceStrings.DecodeString(1333256813), 800, out success);
        if (success)
        {
            height = ModUserIniFile.TryGetInt(ResourceStrings.DecodeString(1333256825), ResourceStrings.DecodeString(1333256795), 600, out success);
        }

        // The numbers are joined with a decoded separator, e.g. width 1024 and height 768 give
        // 1024, the separator, then 768. Unparsable values fall back to 800 and 600.
        return string.Concat(width, ResourceStrings.DecodeString(1333256776), height);
    }

    public bool LoadOptionOne()
    {
        return ModUserIniFile.GetBool(ResourceStrings.DecodeString(1333256577), ResourceStrings.DecodeString(1333256880), false);
    }

    public bool LoadOptionTwo()
    {
        return ModUserIniFile.GetBool(ResourceStrings.DecodeString(1333256577), ResourceStrings.DecodeString(1333256874), true);
    }

    public bool LoadOptionThree()
    {
        return ModUserIniFile.GetBool(ResourceStrings.DecodeString(1333256859), ResourceStrings.DecodeString(1333256847), false);
    }

    public bool LoadOptionFour()
    {
        return ModUserIniFile.GetBool(ResourceStrings.DecodeString(1333256859), ResourceStrings.DecodeString(1333256955), true);
    }

    public double LoadScaleOne()
    {
        // Doubles are parsed with the invariant culture, and a missing or unreadable value gives
        // 0.5.
        return ModUserIniFile.GetDouble(ResourceStrings.DecodeString(1333256859), ResourceStrings.DecodeString(1333256918), 0.5);
    }

    public double LoadScaleTwo()
    {
        return ModUserIniFile.GetDouble(ResourceStrings.DecodeString(1333256859), ResourceStrings.DecodeString(1333256900), 0.5);
    }

    public double LoadScaleThree()
    {
        return ModUserIniFile.GetDouble(ResourceStrings.DecodeString(1333256859), ResourceStrings.DecodeString(1333257010), 0.5);
    }

    public string LoadUserName()
    {
        // The stored value is trimmed before validation, so a value of only spaces counts as
        // empty.
        string text = ModUserIniFile.GetString(ResourceStrings.DecodeString(1333256758), ResourceStrings.DecodeString(1333256992), string.Empty);
        text = ValidateOrDefaultPlayerName(text.Trim());

        return text;
    }

    private string ValidateOrDefaultPlayerName(string text)
    {
        // An empty name, or one equal to the decoded placeholder, is replaced by the Windows
        // account name.
        if (text.Equals(string.Empty) || text.Equals(ResourceStrings.DecodeString(1333256979)))
        {
            text = WindowsIdentity.GetCurrent().Name.ToString();
            // Only the text after the first occurrence of the decoded string is kept. When the
            // account name lacks it, IndexOf gives -1 and Substring(0) keeps the whole name.
            text = text.Substring(text.IndexOf(ResourceStrings.DecodeString(1333258047)) + 1);
        }

        // Names are cut to 16 characters, e.g. a 20-character name keeps its first 16.
        if (text.Length > 16)
        {
            text = text.Substring(0, 16);
        }

        return text;
    }

    public bool SaveSettings(int width, int height, double scaleMainmenu, bool updateChecked, bool creditsChecked)
    {
        bool writtenCorrectly = true;

        // dropComment is false, so text from the old value's first space or semicolon on is kept
        // after the new number.
        ModUserIniFile.SetIntWithOption(ResourceStrings.DecodeString(1333256825), ResourceStrings.DecodeString(1333256813), width, false);
        ModUserIniFile.SetIntWithOption(ResourceStrings.DecodeString(1333256825), ResourceStrings.DecodeString(1333256795), height, false);
        // With six decimals, an existing key is written padded or truncated to six digits after
        // the decimal marker; a new key gets the plain invariant form.
        ModUserIniFile.SetDouble(ResourceStrings.DecodeString(1333256859), ResourceStrings.DecodeString(1333256918), scaleMainmenu, 6);
        ModUserIniFile.SetIntWithOption(ResourceStrings.DecodeString(1333256825), ResourceStrings.DecodeString(1333256813), width, false);
        ModUserIniFile.SetIntWithOption(ResourceStrings.DecodeString(1333256825), ResourceStrings.DecodeString(1333256795), height, false);

        // Unlike LoadUserName, the stored text is not trimmed before validation.
        string playerName = ValidateOrDefaultPlayerName(ModUserIniFile.GetString(ResourceStrings.DecodeString(1333256758), ResourceStrings.DecodeString(1333256992), string.Empty));
        ModUserIniFile.SetString(ResourceStrings.DecodeString(1333256758), ResourceStrings.DecodeString(1333256992), playerName);

        // Both bools are written with the word pair of the static DefaultEscapeType.
        ModUserIniFile.SetBool(ResourceStrings.DecodeString(1333256577), ResourceStrings.DecodeString(1333256668), updateChecked);
        ModUserIniFile.SetBool(ResourceStrings.DecodeString(1333256577), ResourceStrings.DecodeString(1333256672), creditsChecked);

        // MirrorOrder is used only when it has one entry per value; otherwise values are saved in
        // their natural order. MirrorUrls.Count must not exceed MirrorIds.Count, or the indexing
        // throws.
        if (AppState.MirrorOrder.Count == AppState.MirrorIds.Count)
        {
            for (int i = 0; i < AppState.MirrorUrls.Count; i++)
            {
                ModUserIniFile.SetString(ResourceStrings.DecodeString(1333256629), Convert.ToString(i), AppState.MirrorIds[AppState.MirrorOrder[i]]);
            }
        }
        else
        {
            for (int i = 0; i < AppState.MirrorUrls.Count; i++)
            {
                ModUserIniFile.SetString(ResourceStrings.DecodeString(1333256629), Convert.ToString(i), AppState.MirrorIds[i]);
            }
        }

        // When the file is missing, the template is written first so the save merges into the
        // template's lines and keeps their layout.
        if (!File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333256536)))
        {
            EditionManager.CreateConfigFile();
        }

        // &= keeps false once the save fails; it is the only outcome reflected in the return
        // value.
        writtenCorrectly &= ModUserIniFile.Save();

        ScreenSize sizeType;
        // Both dimensions decide: 640x480 gives EightHundredAndUp, 1024x600 gives
        // TenTwentyFourAndUp because 600 < 720, and 1280x720 gives TwelveEightyAndUp.
        if (width < 800 || height < 600)
        {
            sizeType = ScreenSize.EightHundredAndUp;
        }
        else if (width < 1024 || height < 720)
        {
            sizeType = ScreenSize.TenTwentyFourAndUp;
        }
        else
        {
            sizeType = ScreenSize.TwelveEightyAndUp;
        }

        // The result of ApplyEdition is discarded, so a layout write that didn't happen doesn't
        // change the return value.
        EditionManager.ApplyEdition(sizeType);

        return writtenCorrectly;
    }
}

/// <summary>
/// Undetermined means the layout file is missing, Auto and the three sized values mean its hash
/// matched a known content, and UnexpectedContent means it matched none.
/// </summary>
internal enum ScreenSize
{
    Undetermined,
    Auto,
    EightHundredAndUp,
    TenTwentyFourAndUp,
    TwelveEightyAndUp,
    UnexpectedContent
}

internal static class EditionManager
{
    public static ScreenSize DetectEdition()
    {
        // The layout file sits at a decoded name under AppFolder, the same path ApplyEdition
        // writes.
        return DetectEditionFromFile(AppState.AppFolder + ResourceStrings.DecodeString(1333252942));
    }

    public static ScreenSize DetectEditionFromFile(string filePath)
    {
        if (!File.Exists(filePath))
        {
            return ScreenSize.Undetermined;
        }

        // The file is hashed once, then compared with a decoded hash for Auto and with hashes of
        // the three embedded layouts, computed on each call; the first match in this order wins,
        // and comparisons are case-sensitive.
        string fileContentChecksum = HashUtils.HashFile(filePath);
        if (fileContentChecksum.Equals(ResourceStrings.DecodeString(1333253051)))
        {
            return ScreenSize.Auto;
        }
        else if (fileContentChecksum.Equals(HashUtils.HashBytes(Resources.Layout800)))
        {
            return ScreenSize.EightHundredAndUp;
        }
        else if (fileContentChecksum.Equals(HashUtils.HashBytes(Resources.Layout1024)))
        {
            return ScreenSize.TenTwentyFourAndUp;
        }
        else if (fileContentChecksum.Equals(HashUtils.HashBytes(Resources.Layout1280)))
        {
            return ScreenSize.TwelveEightyAndUp;
        }

        return ScreenSize.UnexpectedContent;
    }

    public static bool ApplyEdition(ScreenSize screenSize)
    {
        byte[] newUIScalingFileContent;

        // Nothing is written when the file already matches the request, so asking for the current
        // layout returns false.
        if (DetectEdition() != screenSize)
        {
            newUIScalingFileContent = null;
            // Only the three sized values map to content; Undetermined, Auto and UnexpectedContent
            // leave it null and the method returns false.
            switch (screenSize)
            {
                case ScreenSize.EightHundredAndUp:
                    newUIScalingFileContent = Resources.Layout800;
                    break;
                case ScreenSize.TenTwentyFourAndUp:
                    newUIScalingFileContent = Resources.Layout1024;
                    break;
                case ScreenSize.TwelveEightyAndUp:
                    newUIScalingFileContent = Resources.Layout1280;
                    break;
            }

            if (newUIScalingFileContent != null)
            {
                try
                {
                    // A file with unexpected content is overwritten too. Any write exception is
                    // swallowed and reported only as false.
                    File.WriteAllBytes(AppState.AppFolder + ResourceStrings.DecodeString(1333252942), newUIScalingFileContent);
                    return true;
                }
                catch { }
            }
        }

        return false;
    }

    public static bool HasConfigFile()
    {
        return File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333256536));
    }

    /// <summary>
    /// Overwrites any existing file with the template; SaveSettings calls it only when the file is
    /// absent.
    /// </summary>
    public static void CreateConfigFile()
    {
        File.WriteAllText(AppState.AppFolder + ResourceStrings.DecodeString(1333256536), Resources.SettingsTemplate);
    }
}

/// <summary>
/// Holds a name, hash, size and rank. The two-argument constructor sets only name and rank, so hash
/// stays null and size 0 until set.
/// </summary>
public sealed class KeyValueItem
{
    private string Name;

    private string Hash;

    private int Size;

    private int Rank;

    public KeyValueItem()
    {
    }

    public KeyValueItem(string name, int rank)
    {
        SetName(name);
        SetRank(rank);
    }

    public string GetName()
    {
        return Name;
    }

    public void SetName(string name)
    {
        Name = name;
    }

    public string GetHash()
    {
        return Hash;
    }

    public void SetHash(string hash)
    {
        Hash = hash;
    }

    /// <summary>
    /// The second constructor argument goes to SetRank.
    /// </summary>
    public int GetRank()
    {
        return Rank;
    }

    public void SetRank(int rank)
    {
        Rank = rank;
    }

    public int GetSize()
    {
        return Size;
    }

    public void SetSize(int size)
    {
        Size = size;
    }
}

/// <summary>
/// Pull-style reader: open a file or stream, then call ReadNextLine repeatedly and inspect IsEnded,
/// IsSectionLine, CurrentSection and the key and value of CurrentLine. It keeps no entries; each
/// call overwrites the current line.
/// </summary>
public sealed class IniReader
{
    /// <summary>
    /// Owned by this reader and closed by Close, which ReadNextLine calls at end of input.
    /// </summary>
    private System.IO.StreamReader IniStreamReader;

    public bool IsSectionLine;

    public bool IsEnded;

    public string CurrentSection = string.Empty;

    public string CurrentLine = string.Empty;

    public IniReader()
    {
    }

    public void OpenFile(string filePath)
    {
        IniStreamReader = new System.IO.StreamReader(filePath);
    }

    public void OpenStream(System.IO.Stream fileWrapper)
    {
        IniStreamReader = new System.IO.StreamReader(fileWrapper);
    }

    public void ReadNextLine()
    {
        // Cleared on every call so it is true only right after a header line.
        IsSectionLine = false;
        if (IsEnded)
        {
            return;
        }

        CurrentLine = IniStreamReader.ReadLine();
        if (CurrentLine == null)
        {
            // End of input closes the reader and empties CurrentLine, so HasLine turns false and
            // IsEnded true.
            Close();
            return;
        }
        else if (CurrentLine.StartsWith(ResourceStrings.DecodeString(1333257251)))
        {
            // A line starting with the marker is skipped by reading the next line in the same
            // call, so a caller never sees it.
            ReadNextLine();
            return;
        }
        else if (CurrentLine.StartsWith(ResourceStrings.DecodeString(1333256964)))
        {
            // For a header, CurrentLine keeps the header text but IsSectionLine makes HasLine
            // false.
            ReadSectionHeader(CurrentLine);
            return;
        }

        if (CurrentLine.IndexOf(ResourceStrings.DecodeString(1333257251)) != -1)
        {
            // Elsewhere on the line the marker and everything after it are removed, so key and
            // value exclude them.
            CurrentLine = CurrentLine.Remove(CurrentLine.IndexOf(ResourceStrings.DecodeString(1333257251)));
        }

    }

    public string GetValue()
    {
        if (CurrentLine != null && CurrentLine.Length > 0)
        {
            // Without a separator IndexOf returns -1 and Substring(0) gives the whole line, while
            // GetKey gives null for the same line.
            int separatorAtPosition = CurrentLine.IndexOf(ResourceStrings.DecodeString(1333256972));
            return CurrentLine.Substring(separatorAtPosition + 1);
        }

        return string.Empty;
    }

    public string GetKey()
    {
        if (CurrentLine != null && CurrentLine.Length > 0)
        {
            int separatorAtPosition = CurrentLine.IndexOf(ResourceStrings.DecodeString(1333256972));
            if (separatorAtPosition > -1)
            {
                // The key is not trimmed; spaces before the separator stay part of it.
                return CurrentLine.Substring(0, separatorAtPosition);
            }

            return null;
        }

        return null;
    }

    public bool HasLine()
    {
        // False after a header, after end of input and for an empty line.
        if (CurrentLine != null && !IsSectionLine && CurrentLine.Length > 0)
        {
            return true;
        }

        return false;
    }

    private void ReadSectionHeader(string sectionNameWithSquareBrackets)
    {
        IsSectionLine = true;
        // The first and last characters are dropped, e.g. a 7-character header line gives a
        // 5-character name; the line must be at least two characters long or Substring throws.
        CurrentSection = sectionNameWithSquareBrackets.Substring(1, sectionNameWithSquareBrackets.Length - 2);
    }

    public void Close()
    {
        // The reader stays ended: later ReadNextLine calls return at once.
        IsEnded = true;
        CurrentSection = string.Empty;
        CurrentLine = string.Empty;
        IniStreamReader.Close();
    }
}

public static class ConfigWriter
{
    /// <summary>
    /// Writes a fixed multi-line file under AppFolder only if it doesn't exist yet; an existing
    /// file is left untouched and just logged.
    /// </summary>
    public static void WriteDefaultConfig()
    {
        try
        {
            MainForm.WriteLog(ResourceStrings.DecodeString(1333252996));
            if (File.Exists(AppState.AppFolder + ResourceStrings.DecodeString(1333253075)))
            {
                MainForm.WriteLog(ResourceStrings.DecodeString(1333255223));
                return;
            }

            MainForm.WriteLog(ResourceStrings.DecodeString(1333255187));
            StreamWriter cacheWriter = new StreamWriter(AppState.AppFolder + ResourceStrings.DecodeString(1333253075));
            cacheWriter.WriteLine(ResourceStrings.DecodeString(1333255254));
            cacheWriter.WriteLine(ResourceStrings.DecodeString(1333255233));
            cacheWriter.WriteLine(ResourceStrings.DecodeString(1333255354));
            cacheWriter.WriteLine(string.Empty);
            cacheWriter.WriteLine(ResourceStrings.DecodeString(1333255327));
            // The only line built at run time: AppFolder placed between two decoded strings.
            cacheWriter.WriteLine(ResourceStrings.DecodeString(1333255300) + AppState.AppFolder + ResourceStrings.DecodeString(1333261677));
            cacheWriter.WriteLine(string.Empty);
            cacheWriter.WriteLine(ResourceStrings.DecodeString(1333255305));
            cacheWriter.WriteLine(ResourceStrings.DecodeString(1333255395));
            cacheWriter.WriteLine(ResourceStrings.DecodeString(1333255378));
            cacheWriter.WriteLine(ResourceStrings.DecodeString(1333255361));
            cacheWriter.WriteLine(ResourceStrings.DecodeString(1333255482));
            cacheWriter.Close();
        }
        catch
        {
            // Any exception, from creating the file or from a write, ends in this single log
            // entry.
            MainForm.WriteLog(ResourceStrings.DecodeString(1333255440));
        }
    }
}

/// <summary>
/// Receives the result of NtQueryInformationProcess; its six pointer-sized fields must stay in this
/// order for the native call to fill them.
/// </summary>
public struct ProcessBasicInformation
{
    // These members must match PROCESS_BASIC_INFORMATION
    internal nint ExitStatus;

    internal nint PebBaseAddress;

    internal nint AffinityMask;

    internal nint BasePriority;

    internal nint UniqueProcessId;

    internal nint InheritedFromUniqueProcessId;

    [System.Runtime.InteropServices.DllImport("ntdll.dll", EntryPoint = "NtQueryInformationProcess")]
    private static extern int NtQueryInformationProcess(nint processHandle, int processInformationClass, ref ProcessBasicInformation processInformation, int processInformationLength, out int returnLength);

    /// <summary>
    /// Gets the parent process of the current process.
    /// </summary>
    /// <returns>An instance of the Process class.</returns>
    public static Process GetCurrentParentProcess()
    {
        return GetParentProcessByHandle(Process.GetCurrentProcess().Handle);
    }

    /// <summary>
    /// Gets the parent process of specified process.
    /// </summary>
    /// <param name="id">The process id.</param>
    /// <returns>An instance of the Process class.</returns>
    public static Process GetParentProcessById(int id)
    {
        // GetProcessById throws ArgumentException when no process has this id; only the parent
        // lookup below catches that exception.
        Process process = Process.GetProcessById(id);
        return GetParentProcessByHandle(process.Handle);
    }

    /// <summary>
    /// Gets the parent process of a specified process.
    /// </summary>
    /// <param name="handle">The process handle.</param>
    /// <returns>An instance of the Process class.</returns>
    public static Process GetParentProcessByHandle(nint handle)
    {
        ProcessBasicInformation parentProcess = new();
        // Information class 0 asks for basic process information, and the size passed is that of
        // this struct, e.g. six 8-byte fields make 48 bytes in a 64-bit process and 24 in a 32-bit
        // one.
        int status = NtQueryInformationProcess(handle, 0, ref parentProcess, System.Runtime.InteropServices.Marshal.SizeOf(parentProcess), out _);
        if (status != 0)
        {
            // Any nonzero status is raised as a Win32Exception carrying that status code.
            throw new System.ComponentModel.Win32Exception(status);
        }

        try
        {
            // If the parent has already exited, GetProcessById throws ArgumentException and the
            // method returns null.
            return Process.GetProcessById(((IntPtr)parentProcess.InheritedFromUniqueProcessId).ToInt32());
        }
        catch (ArgumentException)
        {
            // not found
            return null;
        }
    }
}

/// <summary>
/// Selects the pair of words SetBoolValue writes for true and false.
/// </summary>
internal enum IniEscapeType
{
    ZeroOne,
    TrueFalse,
    YesNo,
    OnOff
}

/// <summary>
/// One INI section kept as three parallel lists: index i in Keys, LowerCaseKeys and Values refers
/// to the same entry, in insertion order. Every add and remove touches all three together, and
/// lookups go through the lowercased copy, which makes them case-insensitive.
/// </summary>
internal sealed class IniSection
{
    private List<string> Keys;

    private List<string> LowerCaseKeys;

    private List<string> Values;

    private string SectionName;

    public IniSection(string sectionName)
    {
        SetSectionName(sectionName);
        Keys = new List<string>();
        LowerCaseKeys = new List<string>();
        Values = new List<string>();
    }

    public string GetSectionName()
    {
        return SectionName;
    }

    public void SetSectionName(string sectionName)
    {
        SectionName = sectionName;
    }

    public string GetValue(string key, string defaultValue, out bool found)
    {
        found = false;
        // ToLower uses the current culture. found is true whenever the key exists, even if a typed
        // getter later can't parse its value.
        int index = LowerCaseKeys.IndexOf(key.ToLower());
        found = index > -1;
        if (found)
        {
            return Values[index];
        }

        return defaultValue;
    }

    /// <summary>
    /// An existing key keeps its original spelling, e.g. after Width is stored, SetValue with WIDTH
    /// replaces only the value. A new key is appended to all three lists.
    /// </summary>
    public void SetValue(string key, string value)
    {
        int index = LowerCaseKeys.IndexOf(key.ToLower());
        bool found = index > -1;
        if (found)
        {
            Values[index] = value;
            return;
        }

        LowerCaseKeys.Add(key.ToLower());
        Keys.Add(key);
        Values.Add(value);
    }

    public int GetIntValue(string key, int defaultValue, out bool found)
    {
        // found means the key exists; the default is returned when the value doesn't parse, with
        // found still true.
        string text = GetValue(key, defaultValue.ToString(), out found);
        if (found)
        {
            try
            {
                // Text from the first space or semicolon on is cut off before parsing, e.g. 800
                // ;native parses as 800. A value starting with a space becomes empty and falls
                // back to the default.
                SplitOffComment(ref text);
                int number = int.Parse(text);
                return number;
            }
            catch
            {
            }
        }

        return defaultValue;
    }

    public void SetIntValue(string key, int value, bool dropComment)
    {
        bool found;
        string text = GetValue(key, string.Empty, out found);
        if (found)
        {
            // Unless dropComment is set, the old trailing part is kept: an old value of 800 ; min
            // and a new 1024 give 1024 ; min. A new key gets just the number.
            string suffix = dropComment ? string.Empty : SplitOffComment(ref text);
            text = value.ToString() + suffix;
        }
        else
        {
            text = value.ToString();
        }

        SetValue(key, text);
    }

    public bool GetBoolValue(string key, bool defaultValue, out bool found)
    {
        string text = GetValue(key, defaultValue.ToString(), out found);
        bool result = defaultValue;
        // An empty value, or one that is empty once the trailing part is cut, returns the default.
        if (found && text.Length > 0)
        {
            SplitOffComment(ref text);
            if (text.Length == 0)
            {
                return result;
            }

            // Only the lowercased first character decides, e.g. yes gives true and no gives false.
            // Other values must parse as exactly 0 or 1; other numbers, and words such as off
            // whose o falls through, keep the default.
            switch (text.ToLower()[0])
            {
                case 'a':
                case 'e':
                case 't':
                case 'y':
                    result = true;
                    break;
                case 'd':
                case 'f':
                case 'n':
                    result = false;
                    break;
                default:
                    try
                    {
                        int number = int.Parse(text);
                        if (number == 0)
                        {
                            result = false;
                        }

                        if (number == 1)
                        {
                            result = true;
                        }
                    }
                    catch
                    {
                    }

                    break;
            }
        }

        return result;
    }

    public void SetBoolValue(string key, bool value, IniEscapeType escape, bool dropComment)
    {
        bool found;
        string text = GetValue(key, string.Empty, out found);
        string suffix = string.Empty;
        if (found)
        {
            // The old trailing part is kept unless dropComment is set; the value itself is always
            // replaced by the chosen word.
            suffix = dropComment ? string.Empty : SplitOffComment(ref text);
        }

        switch (escape)
        {
            case IniEscapeType.ZeroOne:
                text = value ? ResourceStrings.DecodeString(1333255666) : ResourceStrings.DecodeString(1333255562);
                break;
            case IniEscapeType.TrueFalse:
                text = value ? ResourceStrings.DecodeString(1333257159) : ResourceStrings.DecodeString(1333257165);
                break;
            case IniEscapeType.YesNo:
                text = value ? ResourceStrings.DecodeString(1333255659) : ResourceStrings.DecodeString(1333255674);
                break;
            case IniEscapeType.OnOff:
                text = value ? ResourceStrings.DecodeString(1333255619) : ResourceStrings.DecodeString(1333255645);
                break;
            default:
                // Only reached for a value outside the four defined members.
                text = value.ToString();
                break;
        }

        text += suffix;
        SetValue(key, text);
    }

    public double GetDoubleValue(string key, double defaultValue, out bool found)
    {
        // NumberStyles.Float with the invariant culture accepts a point and an exponent but no
        // group separators, so 1,5 falls back to the default.
        string text = GetValue(key, defaultValue.ToString(), out found);
        if (found)
        {
            try
            {
                SplitOffComment(ref text);
                double number = double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
                return number;
            }
            catch
            {
            }
        }

        return defaultValue;
    }

    public void SetDoubleValue(string key, double value, int decimals, bool dropComment)
    {
        bool found;
        string text = GetValue(key, string.Empty, out found);
        if (found)
        {
            // Formatting to a fixed count of decimals happens only for an existing key, which also
            // keeps its trailing part unless dropComment is set.
            string suffix = dropComment ? string.Empty : SplitOffComment(ref text);
            text = Convert.ToString(value, CultureInfo.InvariantCulture);
            // A marker is added when missing so the digit count below always has a reference
            // point.
            if (!text.Contains(ResourceStrings.DecodeString(1333251478)))
            {
                text = text + '.';
            }

            // Extra digits are truncated, not rounded: with decimals 6, eight digits after the
            // marker lose the last two, and negative decimals cut right after the marker.
            if (text.Length - text.LastIndexOf(ResourceStrings.DecodeString(1333251478)) - 1 > decimals)
            {
                text = text.Substring(0, text.LastIndexOf(ResourceStrings.DecodeString(1333251478)) + Math.Max(decimals, 0) + 1);
            }

            // Missing digits are padded with zeros: with decimals 6, a value with two digits after
            // the marker gains four zeros.
            while (text.Length - text.LastIndexOf(ResourceStrings.DecodeString(1333251478)) - 1 < decimals)
            {
                text = text + '0';
            }

            text += suffix;
        }
        else
        {
            // A new key gets the plain invariant string with no padding.
            text = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        SetValue(key, text);
    }

    private string SplitOffComment(ref string text)
    {
        // The split point is the first space or the first semicolon, whichever comes first, and
        // the returned rest keeps that character, e.g. 800 ;c leaves 800 and returns a space
        // followed by ;c. With neither, the text stays whole and the rest is empty.
        int spaceIndex = text.IndexOf(' ');
        int commentIndex = text.IndexOf(';');
        int splitIndex;
        if (spaceIndex >= 0 && commentIndex >= 0)
        {
            splitIndex = Math.Min(spaceIndex, commentIndex);
        }
        else if (spaceIndex >= 0)
        {
            splitIndex = spaceIndex;
        }
        else
        {
            splitIndex = commentIndex;
        }

        if (splitIndex > -1)
        {
            string rest = text.Substring(splitIndex);
            text = text.Substring(0, splitIndex);
            return rest;
        }

        return string.Empty;
    }

    public void RemoveKey(string key)
    {
        int index;
        bool found;
        KeyMatcher matcher = new KeyMatcher();
        matcher.key = key;
        // Matching is case-insensitive, and the one index found is removed from all three lists
        // together.
        index = Keys.FindIndex(new Predicate<string>(matcher.Matches));
        found = index > -1;
        if (found)
        {
            Keys.RemoveAt(index);
            LowerCaseKeys.RemoveAt(index);
            Values.RemoveAt(index);
        }
    }

    public void ClearEntries()
    {
        Keys.Clear();
        LowerCaseKeys.Clear();
        Values.Clear();
    }

    public List<string> GetKeys()
    {
        // A copy, so changing the returned list doesn't alter the section.
        return new List<string>(Keys);
    }

    public Dictionary<string, string> GetEntries()
    {
        return GetEntriesWithCase(false);
    }

    public Dictionary<string, string> GetEntriesWithCase(bool lowerCaseKeys)
    {
        Dictionary<string, string> outputTable = new Dictionary<string, string>();
        // Add can't hit a duplicate key, because SetValue stores one entry per lowercased key.
        for (int i = 0; i < Keys.Count; i++)
        {
            outputTable.Add(lowerCaseKeys ? LowerCaseKeys[i] : Keys[i], Values[i]);
        }

        return outputTable;
    }

    private sealed class KeyMatcher
    {
        public string key;

        public bool Matches(string candidate)
        {
            // Both sides are lowercased with the current culture.
            return candidate.ToLower().Equals(key.ToLower());
        }
    }
}

/// <summary>
/// An INI file held in memory as sections; reads and writes change only memory until Save or SaveAs
/// merges them into the file's existing lines.
/// </summary>
internal sealed class IniFile
{
    private string FilePath;

    private List<IniSection> Sections;

    private Encoding FileEncoding;

    /// <summary>
    /// Consulted only by SaveAs; section and key lookups are case-insensitive whatever this holds.
    /// </summary>
    private bool IgnoreCaseOption;

    /// <summary>
    /// Set by the constructors and readable through GetEscapeType; the bool setters below pass the
    /// static DefaultEscapeType instead of this field.
    /// </summary>
    private IniEscapeType EscapeType;

    private bool OverrideCommentsInBrackets;

    public IniFile(string filename, bool ignoreCasing, IniEscapeType escape, bool overrideCommentsInBrackets, Encoding containedEncoding)
    {
        // Both arguments are checked before any state is set, so a null throws with nothing
        // loaded.
        if (containedEncoding == null)
        {
            throw new ArgumentNullException(ResourceStrings.DecodeString(1333255491));
        }

        if (filename == null)
        {
            throw new ArgumentNullException(ResourceStrings.DecodeString(1333255600));
        }

        SetIgnoreCase(ignoreCasing);
        SetOverrideComments(overrideCommentsInBrackets);
        SetEscapeType(escape);
        LoadFileWithEncoding(filename, containedEncoding);
    }

    public IniFile(string filename, Encoding containedEncoding) : this(filename, DefaultIgnoreCase, DefaultEscapeType, DefaultOverrideComments, containedEncoding)
    {
    }

    public IniFile(string filename) : this(filename, DefaultIgnoreCase, DefaultEscapeType, DefaultOverrideComments, GetDefaultEncoding())
    {
    }

    public IniFile(string filename, string containedFileContent, bool ignoreCasing, IniEscapeType escape, bool overrideCommentsInBrackets, Encoding containedEncoding)
    {
        SetIgnoreCase(ignoreCasing);
        SetOverrideComments(overrideCommentsInBrackets);
        SetEscapeType(escape);
        FilePath = filename;
        FileEncoding = containedEncoding;
        // The text is turned into bytes with ASCII, which replaces any non-ASCII character with a
        // question mark, and those bytes are then decoded with the given encoding.
        byte[] contentBytes = Encoding.ASCII.GetBytes(containedFileContent);
        MemoryStream contentStream = new MemoryStream(contentBytes);
        StreamReader contentReader = new StreamReader(contentStream, FileEncoding, false);
        // Parsing from memory reads nothing from disk; the recorded path is used only when saving.
        Sections = ParseFileIntoSections(contentReader);
    }

    public IniFile(string filename, string containedFileContent) : this(filename, containedFileContent, DefaultIgnoreCase, DefaultEscapeType, DefaultOverrideComments, GetDefaultEncoding())
    {
    }

    public IniFile(string filename, string containedFileContent, Encoding containedEncoding) : this(filename, containedFileContent, DefaultIgnoreCase, DefaultEscapeType, DefaultOverrideComments, containedEncoding)
    {
    }

    /// <summary>
    /// The three defaults are static and shared by every IniFile: the chaining constructors read
    /// them at construction, and SetInt, SetBool and SetDouble read them on each call.
    /// </summary>
    public static bool DefaultIgnoreCase = true;

    public static IniEscapeType DefaultEscapeType = IniEscapeType.TrueFalse;

    public static bool DefaultOverrideComments = false;

    public static Encoding GetDefaultEncoding()
    {
        return Encoding.GetEncoding(437);
    }

    public Encoding GetEncoding()
    {
        return FileEncoding;
    }

    public bool GetIgnoreCase()
    {
        return IgnoreCaseOption;
    }

    public void SetIgnoreCase(bool ignoreCase)
    {
        IgnoreCaseOption = ignoreCase;
    }

    public IniEscapeType GetEscapeType()
    {
        return EscapeType;
    }

    public void SetEscapeType(IniEscapeType escapeType)
    {
        EscapeType = escapeType;
    }

    public bool GetOverrideComments()
    {
        return OverrideCommentsInBrackets;
    }

    public void SetOverrideComments(bool overrideComments)
    {
        OverrideCommentsInBrackets = overrideComments;
    }

    public void LoadFile(string path)
    {
        // Uses code page 437, not the encoding the file was loaded with before.
        LoadFileWithEncoding(path, GetDefaultEncoding());
    }

    public void LoadFileWithEncoding(string path, Encoding encoding)
    {
        FilePath = path;
        FileEncoding = encoding;
        // A missing file yields no sections rather than an error. Either way the previous Sections
        // are replaced, dropping values set but not saved.
        if (File.Exists(FilePath))
        {
            // The given encoding is used as is rather than detected from byte order marks.
            StreamReader fileReader = new StreamReader(FilePath, FileEncoding, false);
            Sections = ParseFileIntoSections(fileReader);
        }
        else
        {
            Sections = new List<IniSection>();
        }
    }

    /// <summary>
    /// Lines before the first header are ignored, as are lines without an equals sign after their
    /// first character.
    /// </summary>
    private List<IniSection> ParseFileIntoSections(StreamReader iniFormat)
    {
        List<IniSection> iniSectionsList = new List<IniSection>();
        try
        {
            string entryContent = null;
            IniSection currentSection = null;
            while ((entryContent = iniFormat.ReadLine()) != null)
            {
                string value;
                string key;
                // A header starts with the opening marker and contains the closing one; the name
                // is the text between them, and anything after the closing marker is ignored.
                if (entryContent.StartsWith(ResourceStrings.DecodeString(1333256964)) && entryContent.Contains(ResourceStrings.DecodeString(1333255585)))
                {
                    SectionMatcher matcher = new SectionMatcher();
                    matcher.sectionName = entryContent.Substring(1, entryContent.IndexOf(ResourceStrings.DecodeString(1333255585)) - 1);
                    // A name containing the opening marker is rejected and currentSection stays as
                    // it was, so the keys that follow land in the preceding section.
                    if (!matcher.sectionName.Contains(ResourceStrings.DecodeString(1333256964)))
                    {
                        currentSection = iniSectionsList.Find(matcher.Matches);
                        if (currentSection == null)
                        {
                            currentSection = new IniSection(matcher.sectionName);
                            iniSectionsList.Add(currentSection);
                        }
                        else
                        {
                            // A header repeating an earlier section name, in any case, sets
                            // currentSection to null, so its keys are ignored and the first
                            // occurrence wins.
                            currentSection = null;
                        }
                    }
                }
                else if (currentSection != null)
                {
                    value = SeparateKeyValuePairFromLine(entryContent, out key);
                    if (key != null)
                    {
                        // A key repeated within a section overwrites the earlier value.
                        currentSection.SetValue(key, value);
                    }
                }
            }

            iniFormat.Close();
        }
        catch (Exception)
        {
        }

        // Any exception ends parsing; the sections read up to that point are returned.
        return iniSectionsList;
    }

    public bool Save()
    {
        // Writes to the path last loaded, which SaveAs changes.
        return SaveAs(FilePath);
    }

    public bool SaveAs(string path)
    {
        List<string> entireFileContent;
        try
        {
            // The lines currently at the target path are the base, so comments, blank lines and
            // unknown keys there survive; a missing or unreadable file starts from nothing.
            entireFileContent = new List<string>(File.ReadAllLines(path, FileEncoding));
        }
        catch
        {
            entireFileContent = new List<string>();
        }

        Dictionary<string, string> outputTable;
        string serializedLine;
        int currentSection;
        Dictionary<string, string> entryValuePairs;
        int nextSectionStartingPoint, sectionEndPoint;
        string lineKey;
        int lineIndex;
        foreach (IniSection iniSectionToFile in Sections)
        {
            outputTable = iniSectionToFile.GetEntries();
            foreach (KeyValuePair<string, string> keyValue in outputTable)
            {
                serializedLine = keyValue.Key + ResourceStrings.DecodeString(1333256972) + keyValue.Value;
                // When GetIgnoreCase() is true (the default, from DefaultIgnoreCase), a key starting
                // with a lowercase ASCII letter (codes 97 to 122) is written with that letter
                // uppercased by subtracting 32. For example, "width=800" is saved as "Width=800".
                if (GetIgnoreCase() && serializedLine[0] > 96 && serializedLine[0] < 123)
                {
                    serializedLine = (char)(serializedLine[0] - 32) + serializedLine.Substring(1);
                }

                // An entry already present in its section, matched case-insensitively, has its
                // line replaced in place.
                currentSection = SectionNameStartingPosition(entireFileContent, iniSectionToFile.GetSectionName(), keyValue.Key);
                if (currentSection >= 0)
                {
                    entireFileContent[currentSection] = serializedLine;
                }
                else
                {
                    // Otherwise the line goes right after the section's last key line, or right
                    // after the header when the section has none; an absent section gives -1, and
                    // adding one makes 0.
                    currentSection = LastKeyLineOfSection(entireFileContent, iniSectionToFile.GetSectionName()) + 1;
                    if (currentSection > 0)
                    {
                        entireFileContent.Insert(currentSection, serializedLine);
                    }
                    else
                    {
                        // A new section is appended at the end after a blank line, header first.
                        entireFileContent.Add(string.Empty);
                        entireFileContent.Add(ResourceStrings.DecodeString(1333256964) + iniSectionToFile.GetSectionName() + ResourceStrings.DecodeString(1333255585));
                        entireFileContent.Add(serializedLine);
                    }
                }
            }

            entryValuePairs = iniSectionToFile.GetEntriesWithCase(true);
            nextSectionStartingPoint = SectionNameStartingPosition(entireFileContent, iniSectionToFile.GetSectionName(), null);
            sectionEndPoint = LastKeyLineOfSection(entireFileContent, iniSectionToFile.GetSectionName());
            // Stale keys are removed only when the section spans more lines than it has entries:
            // with the header at 10 and 3 entries, a last key line of 13 leaves it alone, while 15
            // triggers the scan.
            if (nextSectionStartingPoint >= 0 && nextSectionStartingPoint + entryValuePairs.Count < sectionEndPoint)
            {
                // Walking backward keeps unvisited indexes valid as lines are removed; only key
                // lines whose lowercased key has no entry are dropped, so blank and marker lines
                // stay.
                for (lineIndex = sectionEndPoint; lineIndex > nextSectionStartingPoint; lineIndex--)
                {
                    SeparateKeyValuePairFromLine(entireFileContent[lineIndex], out lineKey);
                    if (lineKey != null && !entryValuePairs.ContainsKey(lineKey.ToLower()))
                    {
                        entireFileContent.RemoveAt(lineIndex);
                    }
                }
            }
        }

        // Trailing empty lines are trimmed; a line holding only spaces is not empty and stays.
        while (entireFileContent.Count > 0 && entireFileContent[entireFileContent.Count - 1].Equals(string.Empty))
        {
            entireFileContent.RemoveAt(entireFileContent.Count - 1);
        }

        StreamWriter textStreamWriter = null;
        bool iniWorked = true;
        try
        {
            // The file is overwritten in the stored encoding; a failed open or write makes the
            // result false.
            textStreamWriter = new StreamWriter(path, false, FileEncoding);
            foreach (string everyLine in entireFileContent)
            {
                textStreamWriter.WriteLine(everyLine);
            }
        }
        catch
        {
            iniWorked = false;
        }
        finally
        {
            if (textStreamWriter != null)
            {
                textStreamWriter.Close();
            }
        }

        // Sections are rebuilt from the file just written and FilePath becomes path, so a later
        // Save targets it too. After a failed write they reflect whatever the file then holds.
        LoadFileWithEncoding(path, FileEncoding);
        return iniWorked;
    }

    /// <summary>
    /// With entry null it returns the header line of the first section with this name; otherwise
    /// the first line under a header of this name whose key matches entry. Both comparisons ignore
    /// case, and -1 means no match.
    /// </summary>
    private int SectionNameStartingPosition(List<string> iniFormat, string identifier, string entry)
    {
        if (iniFormat == null)
        {
            throw new ArgumentNullException(ResourceStrings.DecodeString(1333255593));
        }

        if (identifier == null)
        {
            throw new ArgumentNullException(ResourceStrings.DecodeString(1333255579));
        }

        string currentsectionLineContent = null;
        bool singleSectionName = false;
        for (int i = 0; i < iniFormat.Count; i++)
        {
            string lineOfFile = iniFormat[i];
            if (lineOfFile.StartsWith(ResourceStrings.DecodeString(1333256964)) && lineOfFile.Contains(ResourceStrings.DecodeString(1333255585)))
            {
                currentsectionLineContent = lineOfFile.Substring(1, lineOfFile.IndexOf(ResourceStrings.DecodeString(1333255585)) - 1);
                // The flag is reset at every header, so only key lines under a header of this name
                // are tested.
                singleSectionName = currentsectionLineContent.ToLower().Equals(identifier.ToLower());
                if (entry == null)
                {
                    if (singleSectionName)
                    {
                        return i;
                    }
                }
            }
            else if (singleSectionName)
            {
                string section;
                SeparateKeyValuePairFromLine(lineOfFile, out section);
                if (section != null && section.ToLower().Equals(entry.ToLower()))
                {
                    return i;
                }
            }
        }

        return -1;
    }

    private int LastKeyLineOfSection(List<string> lines, string section)
    {
        // Returns the index of the last line in the section that holds the separator and doesn't
        // start with the comment marker, the header's index if there is none, or -1 if the section
        // is absent. For the file's last section the search starts from the final line.
        int currentLine = lines.Count - 1;
        int headerLine = 0;
        bool inSection = false;
        bool wasInSection = false;
        for (int i = 0; i < lines.Count; i++)
        {
            string currentsection = null;
            string line = lines[i];
            if (line.StartsWith(ResourceStrings.DecodeString(1333256964)) && line.Contains(ResourceStrings.DecodeString(1333255585)))
            {
                currentsection = line.Substring(1, line.IndexOf(ResourceStrings.DecodeString(1333255585)) - 1);
                wasInSection = inSection;
                inSection = currentsection.ToLower().Equals(section.ToLower());
                if (inSection)
                {
                    headerLine = i;
                }

                // Only the first run of the section is examined: the loop stops at the first other
                // header after it.
                if (wasInSection && !inSection)
                {
                    currentLine = i - 1;
                    break;
                }
            }
        }

        if (!wasInSection && !inSection)
        {
            return -1;
        }

        // For a header at 1, a key line at 2, a marker line at 3, a blank at 4 and another
        // section's header at 5, the loop stops at 5 with currentLine 4, and this walk back
        // returns 2.
        while (currentLine > headerLine && (!lines[currentLine].Contains(ResourceStrings.DecodeString(1333256972)) || lines[currentLine].StartsWith(ResourceStrings.DecodeString(1333257251))))
        {
            currentLine--;
        }

        return currentLine;
    }

    private string SeparateKeyValuePairFromLine(string line, out string key)
    {
        key = null;
        if (line.StartsWith(ResourceStrings.DecodeString(1333257251)))
        {
            return null;
        }

        // The split uses a literal equals sign at position 1 or later, so a line starting with one
        // is no key line. Nothing is trimmed, and the value keeps any further equals signs, e.g.
        // a=b=c gives key a and value b=c.
        int iniLine = line.IndexOf('=');
        if (iniLine >= 1)
        {
            key = line.Substring(0, iniLine);
            return line.Substring(iniLine + 1);
        }

        return null;
    }

    public string GetString(string section, string key, string defaultValue)
    {
        bool success = true;
        // success is discarded, so a missing key and a stored value equal to the default look the
        // same.
        return TryGetString(section, key, defaultValue, out success);
    }

    public string TryGetString(string section, string key, string defaultValue, out bool success)
    {
        IniSection iniSectionFetch = FetchIniSection(section);
        if (iniSectionFetch == null)
        {
            // A missing section reports success false, like a missing key.
            success = false;
            return defaultValue;
        }

        return iniSectionFetch.GetValue(key, defaultValue, out success);
    }

    public void SetString(string section, string key, string value)
    {
        // Creates the section in memory when absent; nothing reaches disk before Save.
        IniSection iniSectionInsert = InsertIniSection(section, true);
        iniSectionInsert.SetValue(key, value);
    }

    public int GetInt(string section, string key, int defaultValue)
    {
        bool success;
        return TryGetInt(section, key, defaultValue, out success);
    }

    public int TryGetInt(string section, string key, int defaultValue, out bool success)
    {
        IniSection iniSectionInt = FetchIniSection(section);
        if (iniSectionInt == null)
        {
            success = false;
            return defaultValue;
        }

        // success is true for a present key even if its value doesn't parse.
        return iniSectionInt.GetIntValue(key, defaultValue, out success);
    }

    public void SetInt(string section, string key, int value)
    {
        SetIntWithOption(section, key, value, DefaultOverrideComments);
    }

    public void SetIntWithOption(string section, string key, int value, bool overrideHashComments)
    {
        IniSection iniSectionInsert = InsertIniSection(section, true);
        // overrideHashComments goes to dropComment: true discards the value's trailing part, false
        // keeps it.
        iniSectionInsert.SetIntValue(key, value, overrideHashComments);
    }

    public bool GetBool(string section, string key, bool defaultValue)
    {
        bool success;
        return TryGetBool(section, key, defaultValue, out success);
    }

    public bool TryGetBool(string section, string key, bool defaultValue, out bool success)
    {
        IniSection iniSectionBool = FetchIniSection(section);
        if (iniSectionBool == null)
        {
            success = false;
            return defaultValue;
        }

        return iniSectionBool.GetBoolValue(key, defaultValue, out success);
    }

    public void SetBool(string section, string key, bool value)
    {
        // The static DefaultEscapeType picks the words written, not this instance's EscapeType.
        SetBoolWithMode(section, key, value, DefaultEscapeType, DefaultOverrideComments);
    }

    public void SetBoolWithOption(string section, string key, bool value, bool overrideHashComments)
    {
        SetBoolWithMode(section, key, value, DefaultEscapeType, overrideHashComments);
    }

    public void SetBoolWithMode(string section, string key, bool value, IniEscapeType escape, bool overrideHashComments)
    {
        IniSection iniSectionInsertBool = InsertIniSection(section, true);
        iniSectionInsertBool.SetBoolValue(key, value, escape, overrideHashComments);
    }

    public double GetDouble(string section, string key, double defaultValue)
    {
        bool success;
        return TryGetDouble(section, key, defaultValue, out success);
    }

    public double TryGetDouble(string section, string key, double defaultValue, out bool success)
    {
        IniSection iniSectionDouble = FetchIniSection(section);
        if (iniSectionDouble == null)
        {
            success = false;
            return defaultValue;
        }

        return iniSectionDouble.GetDoubleValue(key, defaultValue, out success);
    }

    public void SetDouble(string section, string key, double value, int decimals)
    {
        SetDoubleWithOption(section, key, value, decimals, DefaultOverrideComments);
    }

    public void SetDoubleWithOption(string section, string key, double value, int decimals, bool overrideHashComments)
    {
        IniSection iniSectionInsertDouble = InsertIniSection(section, true);
        iniSectionInsertDouble.SetDoubleValue(key, value, decimals, overrideHashComments);
    }

    public void RemoveKey(string section, string key)
    {
        IniSection parsedSection = FetchIniSection(section);
        if (parsedSection == null)
        {
            return;
        }

        // Removal affects memory only. On the next save, a section with its header at 10, keys at
        // 11 to 13 and one key removed gives 10 + 2 < 13, so the removed key's line is dropped
        // from the file.
        parsedSection.RemoveKey(key);
    }

    public void ClearSection(string section)
    {
        IniSection parsedSection = FetchIniSection(section);
        if (parsedSection == null)
        {
            return;
        }

        // The section itself stays, so a save keeps its header and, since 0 entries is fewer than
        // its key lines, drops every key line under it.
        parsedSection.ClearEntries();
    }

    public List<string> GetKeys(string section)
    {
        IniSection sectionParsed = FetchIniSection(section);
        if (sectionParsed == null)
        {
            // A missing section gives null, while an existing empty one gives an empty list.
            return null;
        }

        return sectionParsed.GetKeys();
    }

    public Dictionary<string, string> GetEntries(string section)
    {
        IniSection iniSectionFull = FetchIniSection(section);
        if (iniSectionFull == null)
        {
            return null;
        }

        return iniSectionFull.GetEntries();
    }

    public Dictionary<string, string> GetEntriesWithCase(string section, bool overrideCase)
    {
        IniSection iniSection = FetchIniSection(section);
        if (iniSection == null)
        {
            return null;
        }

        return iniSection.GetEntriesWithCase(overrideCase);
    }

    private IniSection FetchIniSection(string section)
    {
        // Lookup only; a missing section yields null instead of being created.
        return InsertIniSection(section, false);
    }

    private IniSection InsertIniSection(string section, bool newSectionCreationAllowed)
    {
        IniSection foundIniSection;
        SectionFinder finder = new SectionFinder();
        finder.targetName = section;
        // Found case-insensitively; a created section keeps the casing the caller passed.
        foundIniSection = Sections.Find(new Predicate<IniSection>(finder.Matches));
        if (foundIniSection == null)
        {
            if (newSectionCreationAllowed)
            {
                foundIniSection = new IniSection(finder.targetName);
                Sections.Add(foundIniSection);
            }
        }

        return foundIniSection;
    }

    public bool HasSection(string section)
    {
        // True also for sections created in memory by any setter, before they are saved.
        IniSection found = FetchIniSection(section);
        if (found == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// SectionMatcher and SectionFinder apply the same case-insensitive name comparison,
    /// lowercasing both sides with the current culture.
    /// </summary>
    private sealed class SectionMatcher
    {
        public string sectionName;

        public bool Matches(IniSection section)
        {
            return section.GetSectionName().ToLower().Equals(sectionName.ToLower());
        }
    }

    private sealed class SectionFinder
    {
        public string targetName;

        public bool Matches(IniSection section)
        {
            return section.GetSectionName().ToLower().Equals(targetName.ToLower());
        }
    }
}
