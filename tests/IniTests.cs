/*
 * Exercises the INI classes directly: IniSection for typed reads and writes, IniReader for
 * line-by-line reading, and IniFile for section lookup and saving to disk. Each test object gets
 * its own temporary file, which Dispose removes; the file tests overwrite or delete it before use.
 * The typed getters return the caller's default when a value can't be parsed, and the found flag
 * is asserted to be true for a present but unparsable value and false for an absent key.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

// The INI rules that the launcher's settings and manifests rest on.
public class IniTests : IDisposable
{
    /// <summary>
    /// GetTempFileName creates an empty file; xUnit builds a new instance for each test, so no two
    /// tests share one.
    /// </summary>
    private readonly string file = Path.GetTempFileName();

    public void Dispose()
    {
        File.Delete(file);
    }

    /// <summary>
    /// Builds a one-key section so each assertion checks a single value in isolation.
    /// </summary>
    private static IniSection Section(string key, string value)
    {
        IniSection section = new IniSection("display");
        section.SetValue(key, value);
        return section;
    }

    [Fact]
    public void IntAndDoubleValuesDropTrailingCommentsAndFallBackWhenUnparsable()
    {
        bool found;
        // "800 ; min" parses as 800, so the text after the semicolon is dropped before parsing.
        Assert.Equal(800, Section("width", "800 ; min").GetIntValue("width", 640, out found));
        Assert.Equal(640, Section("width", "wide").GetIntValue("width", 640, out found));
        // Still true after the fallback to 640, because the key exists even though its value
        // didn't parse.
        Assert.True(found);
        Assert.Equal(0.25, Section("scale", "0.25 ; note").GetDoubleValue("scale", 0.75, out found));
        // A comma decimal counts as unparsable, so the default 0.75 comes back rather than 0.5.
        Assert.Equal(0.75, Section("scale", "0,5").GetDoubleValue("scale", 0.75, out found));
        Assert.Equal(0.75, Section("scale", "half").GetDoubleValue("scale", 0.75, out found));
        Assert.Equal(0.75, new IniSection("display").GetDoubleValue("scale", 0.75, out found));
        // An empty section has no key, so found is false as well as the default being returned.
        Assert.False(found);
    }

    [Fact]
    public void BoolValuesFollowTheFirstLetterAndOnlyZeroOrOne()
    {
        bool found;
        Assert.True(Section("on", "Yes").GetBoolValue("on", false, out found));
        // "disabled" is read as false even with a trailing comment and a true default.
        Assert.False(Section("on", "disabled ; old").GetBoolValue("on", true, out found));
        Assert.True(Section("on", "1").GetBoolValue("on", false, out found));
        Assert.False(Section("on", "0").GetBoolValue("on", true, out found));
        // "2" is neither "0" nor "1", so the result is whichever default is passed, true here and
        // false on the next line.
        Assert.True(Section("on", "2").GetBoolValue("on", true, out found));
        Assert.False(Section("on", "2").GetBoolValue("on", false, out found));
    }

    [Fact]
    public void SetIntValueKeepsTheTrailingCommentUnlessToldToDropIt()
    {
        bool found;
        IniSection section = Section("width", "800 ; min");
        // Passing false keeps " ; min" after the new number; passing true writes the bare value.
        section.SetIntValue("width", 1024, false);
        Assert.Equal("1024 ; min", section.GetValue("width", null, out found));
        section.SetIntValue("width", 1280, true);
        Assert.Equal("1280", section.GetValue("width", null, out found));
    }

    [Fact]
    public void KeysAndSectionsAreFoundIgnoringCase()
    {
        bool found;
        IniSection section = Section("Width", "800");
        // Removing "WIDTH" deletes the key stored as "Width", so the later lookup finds nothing.
        section.RemoveKey("WIDTH");
        section.GetValue("width", null, out found);
        Assert.False(found);

        IniFile ini = new IniFile(file, string.Empty, Encoding.UTF8);
        ini.SetString("Display", "width", "800");
        Assert.True(ini.HasSection("DISPLAY"));
        Assert.Equal("800", ini.GetString("display", "WIDTH", null));
        Assert.False(ini.HasSection("sound"));
    }

    [Fact]
    public void ReaderDeliversEveryLineUpToTheLast()
    {
        File.WriteAllText(file, "a=1\nb=2\n");
        IniReader reader = new IniReader();
        reader.OpenFile(file);
        StringBuilder lines = new StringBuilder();
        // The loop reads before testing HasLine, so the read that runs past the end adds nothing
        // and the trailing newline yields no empty third line.
        do
        {
            reader.ReadNextLine();
            if (reader.HasLine())
            {
                lines.Append(reader.CurrentLine).Append('|');
            }
        } while (!reader.IsEnded);

        Assert.Equal("a=1|b=2|", lines.ToString());
    }

    [Fact]
    public void FileBuiltFromTextSavesLikeOneReadFromAFile()
    {
        // Settings builds its INI from the template text when the file is missing; by default keys
        // are saved with a capital first letter.
        File.Delete(file);
        // Built from empty text with no file on disk, so Save has to create the file itself.
        IniFile ini = new IniFile(file, string.Empty, Encoding.UTF8);
        ini.SetInt("display", "width", 800);
        Assert.True(ini.Save());

        // The key was set as "width" but is written starting with a capital letter.
        Assert.Contains(File.ReadAllLines(file), line => line.StartsWith("Width"));
    }

    [Fact]
    public void NewKeyIsSavedUnderItsHeaderWhenTheSectionHoldsNoKeys()
    {
        // The stand-in's markers: a header "1333256964Display1333255585" names the section
        // "333256964Display", and "1333256972" is the separator.
        File.WriteAllLines(file, new[] { "1333256964General1333255585", "Name=x", "1333256964Display1333255585" });
        IniFile ini = new IniFile(file, Encoding.UTF8);
        ini.SetString("333256964Display", "Width", "800");
        Assert.True(ini.Save());

        string[] lines = File.ReadAllLines(file);
        // The Display header is the file's last line, so the new key must be written directly
        // after it rather than being lost or appended elsewhere.
        Assert.Equal("Width1333256972800", lines[Array.IndexOf(lines, "1333256964Display1333255585") + 1]);
    }
}
