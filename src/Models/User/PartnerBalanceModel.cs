namespace DorlaNia.Payment.Api.Models.User;

/// <summary>
/// Row of usp_getpartnerbalance.
/// </summary>
public class PartnerBalanceModel
{
    public long PartnerId { get; set; }

    public decimal AvailBalance { get; set; }
}
