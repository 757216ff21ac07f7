/*
 * Row shape holding an amount, a charge, a status and beneficiary bank details. Status is not
 * nullable but starts as null until it is filled.
 */
namespace DorlaNia.Payment.Api.Database.Entities;

public class ListPartnerTopupTransferRepResult
{
    public long TopupId { get; set; }

    public decimal Amount { get; set; }

    public decimal Charge { get; set; }

    public string? Reason { get; set; }

    public string? Remarks { get; set; }

    public string? BankTranRef { get; set; }

    public string Status { get; set; } = null!;

    public string? StatusName { get; set; }

    public string? BeneBank { get; set; }

    public string? BeneAccount { get; set; }
}
