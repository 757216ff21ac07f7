/*
 * Builds one CrmDbContext on PostgreSQL, shares it between the wallet and user services and awaits
 * three steps in order: the id returned by the top-up request is passed into the update, and the
 * balance is read only after the update has returned.
 */
using System.Globalization;
using DorlaNia.Payment.Api.Database;
using DorlaNia.Payment.Api.Database.Concrete;
using DorlaNia.Payment.Api.Database.Interfaces;
using DorlaNia.Payment.Api.Models.Wallet;
using Microsoft.EntityFrameworkCore;

// One bank-deposit top-up of a partner: requested, approved from the bank's record, then the
// partner's balance; on the database that tests/run.sh makes, or the one DORLANIA_DB names.
var connectionString = Environment.GetEnvironmentVariable("DORLANIA_DB")
    ?? "Host=localhost;Database=dorlania;Username=postgres;Password=postgres";
await using var dbContext = new CrmDbContext(new DbContextOptionsBuilder<CrmDbContext>().UseNpgsql(connectionString).Options);
IWalletDbServices wallet = new WalletDbServices(dbContext);
IUserDbServices users = new UserDbServices(dbContext);

// A fixed id with no user row inserted here; the null first argument below asks for a new top-up
// on each run.
const long partnerId = 1001;
var depositDate = DateTime.Today;
var topupId = await wallet.PartnerTopupRequest(null, partnerId, 2500m, 1, "50100012345", "HDFC", "SBI", "Main Road",
    depositDate, "UTR0001", "cash deposit", "P", "", "partner", 4, "");
Console.WriteLine($"Top-up requested: {topupId}");

// The update must name the same top-up and partner; the date uses the invariant culture so its
// slashes aren't replaced by the current culture's date separator.
var reply = await wallet.PartnerTopupAutoUpdate(new PartnerTopupAutoUpdateModel
{
    TopupId = topupId,
    PartnerId = partnerId,
    Amount = 2500m,
    TopupMode = 1,
    DepositeDate = depositDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture),
    BankTxnNo = "BANK0001",
    Reason = "matched the bank statement",
    Status = "A",
    UserBy = "bank",
    Action = "approve"
});
// ResponseCode 000 means success.
Console.WriteLine($"Update: {reply.ResponseCode} {reply.ResponseMessage} (top-up {reply.TrackingId}, by {reply.ResponseUserCode})");

var balance = await users.PartnerAvailBalance(partnerId);
Console.WriteLine($"Available balance of partner {balance.PartnerId}: {balance.AvailBalance}");
