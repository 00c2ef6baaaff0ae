using UnityEngine;

public static class Logger
{
    /// <summary>
    /// color is a rich-text colour such as "#FF0000".
    /// </summary>
    public static void LogWarning(string message, string color)
    {
        Debug.LogWarning(string.Format("<color={0}>{1}</color>", color, message));
    }
}
