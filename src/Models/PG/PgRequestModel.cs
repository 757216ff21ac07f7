namespace DorlaNia.Payment.Api.Models.PG;

/// <summary>
/// A top-up made through the payment gateway; a null TopupId asks for a new top-up.
/// </summary>
public class PgRequestModel
{
    public long? TopupId { get; set; }

    public long PartnerId { get; set; }

    public decimal Amount { get; set; }

    public int Topupmode { get; set; }

    public string? BeneAccount { get; set; }

    public string? BeneBank { get; set; }

    public string? DepBank { get; set; }

    public string? DepBankBranch { get; set; }

    public string? TranRef { get; set; }

    public string? Remarks { get; set; }

    public string? Status { get; set; }

    public string? UserBy { get; set; }

    public int ServiceId { get; set; }

    public string? OrderId { get; set; }

    public string? InitiateId { get; set; }

    public string? PaymentLink { get; set; }

    public string? RedirectUri { get; set; }
}
