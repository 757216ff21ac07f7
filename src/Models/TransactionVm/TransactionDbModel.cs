/*
 * One model is sent to submit, update and refund; the tests write the id returned by submit into
 * TranId, change Status for an update and set Reason, UserBy and RefundMode before a refund.
 */
namespace DorlaNia.Payment.Api.Models.TransactionVm;

/// <summary>
/// A transaction as submitted, updated and refunded; a null TranId on submit asks for a new id.
/// </summary>
public class TransactionDbModel
{
    public long? TranId { get; set; }

    public long PartnerId { get; set; }

    public int ServiceId { get; set; }

    public string? TranReference { get; set; }

    public string? TranReference1 { get; set; }

    public string? TranDesc { get; set; }

    public decimal TranAmount { get; set; }

    /// <summary>
    /// In the balance test the fee is deducted together with TranAmount.
    /// </summary>
    public decimal TranFee { get; set; }

    public decimal AgencyComm { get; set; }

    public string? Udf1 { get; set; }

    public string? Udf2 { get; set; }

    public string? Udf3 { get; set; }

    public string? Udf4 { get; set; }

    public string? Udf5 { get; set; }

    public string? Udf6 { get; set; }

    /// <summary>
    /// The tests submit P and F and update to S.
    /// </summary>
    public string? Status { get; set; }

    public string? TranVia { get; set; }

    public string? SessionId { get; set; }

    public string? DmtSlipRef { get; set; }

    public bool IsComm { get; set; }

    public string? UserBy { get; set; }

    public string? Reason { get; set; }

    public string? RefundMode { get; set; }
}
