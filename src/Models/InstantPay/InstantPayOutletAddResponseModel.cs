/*
 * Holds one outlet row of a partner, as ListPartnerOutletId returns it in the tests.
 */
namespace DorlaNia.Payment.Api.Models.InstantPay;

/// <summary>
/// Row of usp_listpartneroutletid.
/// </summary>
public class InstantPayOutletAddResponseModel
{
    public long PartnerId { get; set; }

    public string? OutletId { get; set; }

    public string? Remarks { get; set; }

    public string? ResponseData { get; set; }
}
