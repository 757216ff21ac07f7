/*
 * Carries what one PartnerTopupAutoUpdate call writes onto an existing top-up; the tests read
 * BankTxnNo back as the top-up's BankTranRef.
 */
namespace DorlaNia.Payment.Api.Models.Wallet;

/// <summary>
/// The bank's record of a deposit, applied to a top-up by usp_topupautofrombankv2.
/// </summary>
public class PartnerTopupAutoUpdateModel
{
    public long TopupId { get; set; }

    /// <summary>
    /// Must be the top-up's own partner; the tests get a non-success reply for another id.
    /// </summary>
    public long PartnerId { get; set; }

    public decimal Amount { get; set; }

    public int TopupMode { get; set; }

    public string? BeneAccount { get; set; }

    public string? BeneBankName { get; set; }

    public string? DepositeBank { get; set; }

    public string? DepBankBranch { get; set; }

    public string? TranRef { get; set; }

    /// <summary>
    /// dd/MM/yyyy.
    /// </summary>
    public string DepositeDate { get; set; } = null!;

    public string? Remarks { get; set; }

    public string? Reason { get; set; }

    public string? BankTxnNo { get; set; }

    public string? BranchCode { get; set; }

    /// <summary>
    /// A leaves the top-up Approved in the tests.
    /// </summary>
    public string? Status { get; set; }

    public string? UserBy { get; set; }

    public string? Action { get; set; }
}
