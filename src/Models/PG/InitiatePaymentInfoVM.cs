namespace DorlaNia.Payment.Api.Models.PG;

/// <summary>
/// Row of usp_GetPgInitiateInfo: the top-up behind a gateway payment.
/// </summary>
public class InitiatePaymentInfoVM
{
    public string InitiateId { get; set; } = null!;

    public long TopupId { get; set; }

    public long PartnerId { get; set; }

    public decimal Amount { get; set; }

    public string? OrderId { get; set; }

    public string? PaymentLink { get; set; }

    public string? RedirectUri { get; set; }

    public string Status { get; set; } = null!;
}
