namespace DorlaNia.Payment.Api.Models.TransactionVm;

/// <summary>
/// Looks a transaction up by its id and its reference.
/// </summary>
public class TransactionStatusRequest
{
    public long? TransactionId { get; set; }

    public string? TransactionReference { get; set; }
}
