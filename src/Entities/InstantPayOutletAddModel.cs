/*
 * Input for adding or listing partner outlet ids. Listing reads only PartnerId.
 */
namespace DorlaNia.Payment.Api.Database.Entities
{
    public class InstantPayOutletAddModel
    {
        public long PartnerId { get; set; }
        public string? OutletId { get; set; }
        public string? Remarks { get; set; }
        public string? ResponseData { get; set; }
    }
}
