/*
 * Reports a transaction's stored state; the tests read Status P after submit, S after an update
 * and R after a refund.
 */
namespace DorlaNia.Payment.Api.Models.TransactionVm;

/// <summary>
/// Row of usp_GetTransactionStatus.
/// </summary>
public class TransactionStatusResponse
{
    public long TransactionId { get; set; }

    public string? TransactionReference { get; set; }

    public decimal TranAmount { get; set; }

    public string Status { get; set; } = null!;
}
