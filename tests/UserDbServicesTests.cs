/*
 * Checks user lookup by code and the available balance, built from top-ups and transactions
 * written through the other services on the same context.
 */
using DorlaNia.Payment.Api.Database.Concrete;
using DorlaNia.Payment.Api.Models.Wallet;
using Xunit;

namespace DorlaNia.Payment.Api.Database.Tests;

public class UserDbServicesTests
{
    [Fact]
    public async Task ListUser_finds_the_user_by_code()
    {
        // A Guid keeps the code unique across runs.
        var userCode = "U" + Guid.NewGuid().ToString("N");
        var userId = await TestDatabase.InsertUser(userCode);
        await using var db = TestDatabase.NewContext();

        var user = await new UserDbServices(db).ListUser(userCode);

        Assert.Equal(userId, user.UserId);
        Assert.Equal("Name " + userCode, user.UserName);
        // An unknown code gives null.
        Assert.Null(await new UserDbServices(db).ListUser("no such user"));
    }

    [Fact]
    public async Task PartnerAvailBalance_is_approved_topups_less_live_transactions()
    {
        await using var db = TestDatabase.NewContext();
        var wallet = new WalletDbServices(db);
        var transactions = new TransactionDbService(db);
        var partner = TestDatabase.NewPartnerId();
        var approved = await WalletDbServicesTests.RequestBankTopup(wallet, partner, 1000m, "");
        // This 500 top-up stays pending and must not count.
        await WalletDbServicesTests.RequestBankTopup(wallet, partner, 500m, "");
        // Only the first top-up is approved; the date is in dd/MM/yyyy.
        await wallet.PartnerTopupAutoUpdate(new PartnerTopupAutoUpdateModel { TopupId = approved, PartnerId = partner, Amount = 1000m, DepositeDate = "01/02/2026", Status = "A" });
        await transactions.SubmitTransactionRequest(TransactionDbServiceTests.NewTransaction(partner, 100m, 2m));
        var failed = TransactionDbServiceTests.NewTransaction(partner, 50m, 1m);
        failed.Status = "F";
        // The failed 50 and its fee of 1 must not be deducted.
        await transactions.SubmitTransactionRequest(failed);
        var refunded = TransactionDbServiceTests.NewTransaction(partner, 30m, 1m);
        refunded.TranId = await transactions.SubmitTransactionRequest(refunded);
        // The refunded 30 and its fee of 1 must not be deducted either.
        await transactions.TransactionRefund(refunded);

        var balance = await new UserDbServices(db).PartnerAvailBalance(partner);

        Assert.Equal(partner, balance.PartnerId);
        // 1000 approved, less 100 and its fee of 2, gives 898.
        Assert.Equal(898m, balance.AvailBalance);
    }
}
