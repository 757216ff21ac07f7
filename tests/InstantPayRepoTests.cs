/*
 * Checks InstantPayRepo: an added outlet is answered with the success code and its partner id as
 * tracking id, and a listing holds only the asked partner's outlets in the order added.
 */
using DorlaNia.Payment.Api.Database.Concrete;
using DorlaNia.Payment.Api.Database.Entities;
using DorlaNia.Payment.Api.Models.Wallet;
using Xunit;

namespace DorlaNia.Payment.Api.Database.Tests;

public class InstantPayRepoTests
{
    [Fact]
    public async Task AddPartnerOutletId_stores_the_outlet()
    {
        await using var db = TestDatabase.NewContext();
        var repo = new InstantPayRepo(db);
        // A random partner id needs no user row and keeps other tests' outlets out of
        // Assert.Single.
        var outlet = new InstantPayOutletAddModel { PartnerId = TestDatabase.NewPartnerId(), OutletId = "OUT-1", Remarks = "new", ResponseData = "{}" };

        var reply = await repo.AddPartnerOutletId(outlet);

        Assert.Equal(MessageCode.SuccessCode, reply.ResponseCode);
        // TrackingId is the partner id, not an id of the outlet row.
        Assert.Equal(outlet.PartnerId, reply.TrackingId);
        var stored = Assert.Single(await repo.ListPartnerOutletId(outlet));
        Assert.Equal(("OUT-1", "new", "{}"), (stored.OutletId, stored.Remarks, stored.ResponseData));
    }

    [Fact]
    public async Task ListPartnerOutletId_lists_only_that_partners_outlets()
    {
        await using var db = TestDatabase.NewContext();
        var repo = new InstantPayRepo(db);
        var partner = TestDatabase.NewPartnerId();
        await repo.AddPartnerOutletId(new InstantPayOutletAddModel { PartnerId = partner, OutletId = "A" });
        await repo.AddPartnerOutletId(new InstantPayOutletAddModel { PartnerId = partner, OutletId = "B" });
        // Outlet C belongs to another random partner and must not be listed.
        await repo.AddPartnerOutletId(new InstantPayOutletAddModel { PartnerId = TestDatabase.NewPartnerId(), OutletId = "C" });

        // Only PartnerId is set on the model used as the filter.
        var outlets = await repo.ListPartnerOutletId(new InstantPayOutletAddModel { PartnerId = partner });

        Assert.Equal(new[] { "A", "B" }, outlets.Select(o => o.OutletId));
        Assert.All(outlets, o => Assert.Equal(partner, o.PartnerId));
    }
}
