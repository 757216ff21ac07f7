using System.Globalization;

namespace Nexus.Helpers;

/// <summary>
/// Conversions of the string values that requests carry.
/// </summary>
public static class StringExtensions
{
    /// <summary>
    /// Parses the string as a date in the numbered format: 1 is dd/MM/yyyy.
    /// </summary>
    public static DateTime ConvertToDate(this string value, int format)
    {
        var pattern = format switch
        {
            1 => "dd/MM/yyyy",
            _ => throw new ArgumentOutOfRangeException(nameof(format))
        };
        return DateTime.ParseExact(value, pattern, CultureInfo.InvariantCulture);
    }
}
