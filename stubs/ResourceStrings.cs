// Stand-in for the launcher's hidden string table. The real strings are hidden from readers and are
// not decoded here: every id answers a placeholder that names the id and nothing else.
internal static class ResourceStrings
{
    public static string DecodeString(int id)
    {
        return id.ToString();
    }
}
