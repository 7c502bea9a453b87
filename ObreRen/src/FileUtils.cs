/*
 * Turns "hash,size" text entries into KeyValueItem records, builds MD5 digests of files read
 * relative to AppState.AppFolder, and moves locked files. TryComputeFileHash wraps ComputeFileHash
 * and turns any failure into an empty string.
 */
using System;
using System.Text;
using System.Security.Cryptography;

public static class FileUtils
{
    public static KeyValueItem ParseEntry(string root, string val)
    {
        // Splits at the first comma, so "ab,42" gives hash "ab" and size 42; with no comma sep is
        // -1 and Substring throws, and non-numeric size text makes Convert.ToInt32 throw.
        int sep = val.IndexOf(',');

        string hash = val.Substring(0, sep);
        int size = Convert.ToInt32(val.Substring(sep + 1));

        KeyValueItem ret = new KeyValueItem();

        ret.SetHash(hash);
        ret.SetSize(size);
        ret.SetName(root);

        return ret;
    }

    public static string ComputeFileHash(string filename)
    {
        MD5 HASH = MD5.Create();

        HASH.Initialize();
        using (System.IO.FileStream stream = new System.IO.FileStream(AppState.AppFolder + filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            HASH.ComputeHash(stream);

        StringBuilder builder = new StringBuilder();

        // Each byte is written as an unpadded decimal number with no separator, so bytes 3 and 200
        // become "3200".
        foreach (byte b in HASH.Hash)
            builder.Append(b);

        HASH.Clear();

        return builder.ToString();
    }
    public static string TryComputeFileHash(string filename)
    {
        try
        {
            return ComputeFileHash(filename);
        }
        catch
        {
            return string.Empty;
        }
    }

    #region Delete/move locked files

    /// <summary>
    /// Moves locked files gracefully and waits until they're free
    /// </summary>
    /// <param name="FileName"></param>
    /// <param name="DestFile"></param>
    public static void MoveFileRetry(string FileName, string DestFile)
    {
        while (true)
        {
            try
            {
                // A sharing violation retries the move at once; any other exception leaves the
                // loop.
                System.IO.File.Move(FileName, DestFile);
                break;
            }
            catch (System.IO.IOException ex) when (ex.HResult == unchecked((int)0x80070020))
            {
                continue; // File still locked (sharing violation); any other error is thrown
            }
        }
    }
    #endregion
}
