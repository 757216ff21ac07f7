/*
 * Exercises WalletDbServices for two kinds of top-up: bank deposits made through RequestBankTopup
 * and gateway top-ups made from NewPgRequest, each read back through a different query.
 * PartnerTopupRequests is read by parent, so those tests first insert a parent and a partner under
 * it; the gateway list filters by agency, parent and user code, so the filter test builds the same
 * chain with an agency. Partner ids are random and order and initiation ids carry Guids, so rows
 * of other tests or runs can't enter an exact result.
 */
using DorlaNia.Payment.Api.Database.Concrete;
using DorlaNia.Payment.Api.Models.PG;
using DorlaNia.Payment.Api.Models.Wallet;
using Xunit;

namespace DorlaNia.Payment.Api.Database.Tests;

public class WalletDbServicesTests
{
    /// <summary>
    /// Every field but amount, order id and top-up id is fixed; a null topupId asks for a new
    /// top-up, a given one updates that top-up. It is internal, and the balance test reuses it.
    /// </summary>
    internal static Task<long> RequestBankTopup(WalletDbServices wallet, long partnerId, decimal amount, string orderId, long? topupId = null)
    {
        return wallet.PartnerTopupRequest(topupId, partnerId, amount, 1, "50100012345", "HDFC", "SBI", "Main Road",
            new DateTime(2026, 2, 1), "UTR123", "cash deposit", "P", "slips/1.png", "partner", 4, orderId);
    }

    /// <summary>
    /// Mode 2 with no TopupId, so each call adds a gateway top-up; the order and initiation ids are
    /// new each time.
    /// </summary>
    private static PgRequestModel NewPgRequest(long partnerId) => new()
    {
        PartnerId = partnerId,
        Amount = 300m,
        Topupmode = 2,
        BeneBank = "ICICI",
        Status = "P",
        UserBy = "gateway",
        ServiceId = 4,
        OrderId = "order_" + Guid.NewGuid().ToString("N"),
        InitiateId = "init_" + Guid.NewGuid().ToString("N"),
        PaymentLink = "https://pay.example.com/link",
        RedirectUri = "https://shop.example.com/done"
    };

    /// <summary>
    /// Inserts a new parent and a partner under it, returning both ids and the partner's code.
    /// </summary>
    private static async Task<(long Parent, long Partner, string Code)> InsertPartnerOfNewParent(long? agencyId = null)
    {
        var parent = await TestDatabase.InsertUser("P" + Guid.NewGuid().ToString("N"));
        var code = "C" + Guid.NewGuid().ToString("N");
        return (parent, await TestDatabase.InsertUser(code, parent, agencyId), code);
    }

    [Fact]
    public async Task PartnerTopupRequest_inserts_a_bank_deposit_topup()
    {
        // The listing below is read by parent, so the partner gets a user row under a new parent.
        var (parent, partner, _) = await InsertPartnerOfNewParent();
        await using var db = TestDatabase.NewContext();
        var wallet = new WalletDbServices(db);

        var id = await RequestBankTopup(wallet, partner, 1500m, "");

        // The top-up id narrows the parent's list to one row.
        var topup = Assert.Single(await wallet.PartnerTopupRequests(id, parent, null!));
        Assert.Equal((id, 1500m, "HDFC", "50100012345", "cash deposit"), (topup.TopupId, topup.Amount, topup.BeneBank, topup.BeneAccount, topup.Remarks));
        Assert.Equal(("P", "Pending"), (topup.Status, topup.StatusName));
    }

    [Fact]
    public async Task PartnerTopupRequest_with_a_given_id_updates_that_topup()
    {
        await using var db = TestDatabase.NewContext();
        var wallet = new WalletDbServices(db);
        var partner = TestDatabase.NewPartnerId();
        // With an order id this bank top-up appears in GetPartnerTopupAsync; the filter test
        // expects one with an empty order id to stay out.
        var orderId = "order_" + Guid.NewGuid().ToString("N");
        var id = await RequestBankTopup(wallet, partner, 100m, orderId);

        // The returned id is the one passed in, and Assert.Single below shows no second row was
        // added.
        Assert.Equal(id, await RequestBankTopup(wallet, partner, 120m, orderId, id));

        var topup = Assert.Single(await wallet.GetPartnerTopupAsync(new PartnerTopupFilterRequest { PartnerId = partner }));
        // The amount now holds the second request's 120.
        Assert.Equal((id, 120m), (topup.TopupId, topup.Amount));
    }

    [Fact]
    public async Task PartnerTopupRequest_from_the_gateway_stores_its_initiation()
    {
        await using var db = TestDatabase.NewContext();
        var wallet = new WalletDbServices(db);
        var request = NewPgRequest(TestDatabase.NewPartnerId());

        // This overload takes the whole gateway model; its initiation is read back by InitiateId.
        var id = await wallet.PartnerTopupRequest(request);

        var info = await wallet.GetPgInitiateInfo(request.InitiateId!);
        Assert.Equal((id, request.PartnerId, 300m, request.OrderId), (info.TopupId, info.PartnerId, info.Amount, info.OrderId));
        Assert.Equal((request.PaymentLink, request.RedirectUri, "P"), (info.PaymentLink, info.RedirectUri, info.Status));
    }

    [Fact]
    public async Task PartnerTopupRequests_lists_the_topups_of_the_parents_partners()
    {
        // Two partners share one parent; a third under another parent must stay out.
        var (parent, first, _) = await InsertPartnerOfNewParent();
        var second = await TestDatabase.InsertUser("C" + Guid.NewGuid().ToString("N"), parent);
        var (_, other, _) = await InsertPartnerOfNewParent();
        await using var db = TestDatabase.NewContext();
        var wallet = new WalletDbServices(db);
        var ids = new[] { await RequestBankTopup(wallet, first, 10m, ""), await RequestBankTopup(wallet, second, 20m, "") };
        await RequestBankTopup(wallet, other, 30m, "");

        var topups = await wallet.PartnerTopupRequests(null, parent, null!);

        // Both of the parent's top-ups, in the order requested.
        Assert.Equal(ids, topups.Select(t => t.TopupId));
    }

    [Fact]
    public async Task GetPartnerTopupByOrderId_returns_the_topup_of_that_order()
    {
        await using var db = TestDatabase.NewContext();
        var wallet = new WalletDbServices(db);
        var request = NewPgRequest(TestDatabase.NewPartnerId());
        var id = await wallet.PartnerTopupRequest(request);
        // A second order of the same partner must not be returned.
        await wallet.PartnerTopupRequest(NewPgRequest(request.PartnerId));

        var topup = await wallet.GetPartnerTopupByOrderId(request.OrderId!);

        Assert.Equal((id, request.PartnerId, 300m, request.OrderId, "P"), (topup.TopupId, topup.PartnerId, topup.Amount, topup.OrderId, topup.Status));
    }

    [Fact]
    public async Task PartnerTopupAutoUpdate_applies_the_banks_record()
    {
        // The parent id also serves below as a partner that does not own the top-up.
        var (parent, partner, _) = await InsertPartnerOfNewParent();
        await using var db = TestDatabase.NewContext();
        var wallet = new WalletDbServices(db);
        var id = await RequestBankTopup(wallet, partner, 700m, "");

        var reply = await wallet.PartnerTopupAutoUpdate(new PartnerTopupAutoUpdateModel
        {
            TopupId = id, PartnerId = partner, Amount = 700m, DepositeDate = "03/02/2026", BankTxnNo = "BANK42",
            Reason = "matched statement", Status = "A", UserBy = "bank", Action = "approve"
        });

        Assert.Equal((MessageCode.SuccessCode, id, "bank"), (reply.ResponseCode, reply.TrackingId, reply.ResponseUserCode));
        var topup = Assert.Single(await wallet.PartnerTopupRequests(id, parent, null!));
        // BankTxnNo comes back as BankTranRef and status A as Approved.
        Assert.Equal(("A", "Approved", "BANK42", "matched statement"), (topup.Status, topup.StatusName, topup.BankTranRef, topup.Reason));

        // Sent again with the parent's id and no status, the update must not report success.
        var missed = await wallet.PartnerTopupAutoUpdate(new PartnerTopupAutoUpdateModel { TopupId = id, PartnerId = parent, Amount = 700m, DepositeDate = "03/02/2026" });
        Assert.NotEqual(MessageCode.SuccessCode, missed.ResponseCode);
    }

    [Fact]
    public async Task GetPartnerTopupAsync_lists_the_gateway_topups_by_filter()
    {
        var (_, partner, code) = await InsertPartnerOfNewParent();
        await using var db = TestDatabase.NewContext();
        var wallet = new WalletDbServices(db);
        var request = NewPgRequest(partner);
        var id = await wallet.PartnerTopupRequest(request);

        // Only OrderId is set; zero ids and empty strings mean no filter.
        var topup = Assert.Single(await wallet.GetPartnerTopupAsync(new PartnerTopupFilterRequest { OrderId = request.OrderId! }));

        Assert.Equal((id, partner, code, 300m, "ICICI", "P"), (topup.TopupId, topup.PartnerId, topup.UserCode, topup.Amount, topup.BeneBank, topup.Status));
        // The request has no deposit date, yet the list reports today for it.
        Assert.Equal(DateTime.Today, topup.DepositDate);
    }

    [Fact]
    public async Task GetPartnerTopupAsync_applies_each_filter_given_and_only_those()
    {
        // A random agency id, so filtering by it alone finds only this test's top-ups.
        var agency = TestDatabase.NewPartnerId();
        var (parent, partner, code) = await InsertPartnerOfNewParent(agency);
        await using var db = TestDatabase.NewContext();
        var wallet = new WalletDbServices(db);
        var ids = new[] { await wallet.PartnerTopupRequest(NewPgRequest(partner)), await wallet.PartnerTopupRequest(NewPgRequest(partner)) };
        // This bank top-up has an empty order id; no filter below may return it.
        await RequestBankTopup(wallet, partner, 50m, "");
        // The invariant culture keeps the slashes of dd/MM/yyyy whatever the machine's culture.
        var today = DateTime.Today.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        var tomorrow = DateTime.Today.AddDays(1).ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

        async Task<IEnumerable<long>> List(PartnerTopupFilterRequest filter) => (await wallet.GetPartnerTopupAsync(filter)).Select(t => t.TopupId);

        Assert.Equal(ids, await List(new PartnerTopupFilterRequest { AgencyId = agency }));
        // Every filter matching at once still returns both.
        Assert.Equal(ids, await List(new PartnerTopupFilterRequest { ParentId = parent, UserCode = code, Status = "P", BeneBank = "ICICI", FromDate = today, ToDate = today }));
        Assert.Equal(new[] { ids[1] }, await List(new PartnerTopupFilterRequest { TopupId = ids[1], AgencyId = agency }));
        // A from-date of tomorrow leaves out top-ups made today.
        Assert.Empty(await List(new PartnerTopupFilterRequest { AgencyId = agency, FromDate = tomorrow }));
        // No top-up here is approved, so status A finds none.
        Assert.Empty(await List(new PartnerTopupFilterRequest { AgencyId = agency, Status = "A" }));
    }

    [Fact]
    public async Task GetPgInitiateInfo_returns_the_topup_of_that_initiation()
    {
        await using var db = TestDatabase.NewContext();
        var wallet = new WalletDbServices(db);
        var request = NewPgRequest(TestDatabase.NewPartnerId());
        // Another top-up of the same partner is made first, so the lookup must pick by InitiateId.
        await wallet.PartnerTopupRequest(NewPgRequest(request.PartnerId));
        var id = await wallet.PartnerTopupRequest(request);

        var info = await wallet.GetPgInitiateInfo(request.InitiateId!);

        Assert.Equal((request.InitiateId, id), (info.InitiateId, info.TopupId));
        // An unknown initiation id gives null.
        Assert.Null(await wallet.GetPgInitiateInfo("no such initiation"));
    }
}
