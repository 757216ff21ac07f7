namespace DorlaNia.Payment.Api.Models.Wallet;

/// <summary>
/// Response codes of MessageResponse.
/// </summary>
public static class MessageCode
{
    public const string SuccessCode = "000";
}
