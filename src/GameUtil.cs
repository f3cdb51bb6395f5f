public static class GameUtil
{
    /// <summary>
    /// Puts the number where the text says "XX".
    /// </summary>
    public static string ReplaceXX(string text, int number)
    {
        return text.Replace("XX", number.ToString());
    }
}
