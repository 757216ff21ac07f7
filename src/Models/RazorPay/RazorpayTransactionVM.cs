/*
 * Holds the top-up found by a gateway order id; the tests read a new gateway top-up back with
 * Status P.
 */
namespace DorlaNia.Payment.Api.Models.RazorPay;

/// <summary>
/// Row of usp_getpartnertopupbyorderid.
/// </summary>
public class RazorpayTransactionVM
{
    public long TopupId { get; set; }

    public long PartnerId { get; set; }

    public decimal Amount { get; set; }

    public string OrderId { get; set; } = null!;

    public string Status { get; set; } = null!;
}
