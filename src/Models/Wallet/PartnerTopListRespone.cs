/*
 * Holds one row of the gateway top-up list with the partner's user code; the tests find today's
 * DepositDate on a top-up requested without a date.
 */
namespace DorlaNia.Payment.Api.Models.Wallet;

/// <summary>
/// Row of usp_listrazorpaypartnertopup.
/// </summary>
public class PartnerTopListRespone
{
    public long TopupId { get; set; }

    public long PartnerId { get; set; }

    public string? UserCode { get; set; }

    public decimal Amount { get; set; }

    public string? BeneBank { get; set; }

    public string? OrderId { get; set; }

    public string Status { get; set; } = null!;

    public DateTime? DepositDate { get; set; }
}
