namespace DorlaNia.Payment.Api.Models.Helpers;

/// <summary>
/// Turns optional values into stored-procedure parameter values.
/// </summary>
public static class DbValueExtensions
{
    /// <summary>
    /// The value, or DBNull when it is null.
    /// </summary>
    public static object ToDBValue<T>(this T? value) where T : struct
    {
        return value.HasValue ? value.Value : DBNull.Value;
    }
}
