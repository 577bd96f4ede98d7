/*
 * Converts a time to whole Unix seconds, truncating any fraction toward zero.
 */
using System;

public static class MyFunction
{
    /// <summary>
    /// Seconds since 1970-01-01 UTC.
    /// </summary>
    public static int ConvertDateTimeInt(DateTime time)
    {
        return (int)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }
}
