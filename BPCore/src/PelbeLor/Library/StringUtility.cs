public static class StringUtility
{
    /// <summary>
    /// True for a single word of letters and digits only: no spaces, symbols or control
    /// characters.
    /// </summary>
    public static bool isSafeOneWordString(string text)
    {
        foreach (char c in text)
        {
            if (!char.IsLetterOrDigit(c))
            {
                return false;
            }
        }

        return true;
    }
}
