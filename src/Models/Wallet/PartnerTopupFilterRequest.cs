namespace DorlaNia.Payment.Api.Models.Wallet;

/// <summary>
/// Filters of the gateway top-up list; a zero id or an empty string means no filter.
/// </summary>
public class PartnerTopupFilterRequest
{
    public long TopupId { get; set; }

    public long PartnerId { get; set; }

    public long ParentId { get; set; }

    public string UserCode { get; set; } = string.Empty;

    public string Status { get; set; } = string.Empty;

    public string BeneBank { get; set; } = string.Empty;

    /// <summary>
    /// dd/MM/yyyy, like ToDate.
    /// </summary>
    public string FromDate { get; set; } = string.Empty;

    public string ToDate { get; set; } = string.Empty;

    public string OrderId { get; set; } = string.Empty;

    public long AgencyId { get; set; }
}
