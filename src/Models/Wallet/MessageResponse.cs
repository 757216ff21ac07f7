namespace DorlaNia.Payment.Api.Models.Wallet;

/// <summary>
/// Reply of a write operation: a code, the id it concerns and a message.
/// </summary>
public class MessageResponse
{
    public string ResponseCode { get; set; } = null!;

    public long TrackingId { get; set; }

    public string? ResponseUserCode { get; set; }

    public string? ResponseMessage { get; set; }
}
