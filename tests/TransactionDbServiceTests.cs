/*
 * Checks TransactionDbService by reading each write back through its GetStatusAsync: submit with
 * and without an id, a status update, a refund, and a lookup that must match both id and
 * reference. Each test uses a random partner and a Guid reference, so rows of other tests on the
 * same database stay out of its lookups.
 */
using DorlaNia.Payment.Api.Database.Concrete;
using DorlaNia.Payment.Api.Models.TransactionVm;
using Xunit;

namespace DorlaNia.Payment.Api.Database.Tests;

public class TransactionDbServiceTests
{
    /// <summary>
    /// Builds a pending transaction of 250 with a fee of 5 by default; it is internal, and the
    /// balance test reuses it with its own amounts.
    /// </summary>
    internal static TransactionDbModel NewTransaction(long partnerId, decimal amount = 250m, decimal fee = 5m) => new()
    {
        PartnerId = partnerId,
        ServiceId = 3,
        TranReference = "REF-" + Guid.NewGuid(),
        TranAmount = amount,
        TranFee = fee,
        Status = "P",
        Udf1 = "first"
    };

    [Fact]
    public async Task SubmitTransactionRequest_stores_the_transaction_under_a_new_id()
    {
        await using var db = TestDatabase.NewContext();
        var service = new TransactionDbService(db);
        var transaction = NewTransaction(TestDatabase.NewPartnerId());

        var id = await service.SubmitTransactionRequest(transaction);

        // Only the id is given; with the reference left null the row is still expected.
        var status = await service.GetStatusAsync(new TransactionStatusRequest { TransactionId = id });
        Assert.Equal(transaction.TranReference, status.TransactionReference);
        Assert.Equal(250m, status.TranAmount);
        Assert.Equal("P", status.Status);
    }

    [Fact]
    public async Task SubmitTransactionRequest_stores_under_the_given_id()
    {
        await using var db = TestDatabase.NewContext();
        var service = new TransactionDbService(db);
        var transaction = NewTransaction(TestDatabase.NewPartnerId());
        // NewPartnerId is used only as a random number, so the chosen TranId is unlikely to clash
        // with earlier rows.
        transaction.TranId = TestDatabase.NewPartnerId();

        Assert.Equal(transaction.TranId, await service.SubmitTransactionRequest(transaction));
        var status = await service.GetStatusAsync(new TransactionStatusRequest { TransactionId = transaction.TranId });
        Assert.Equal(transaction.TranReference, status.TransactionReference);
    }

    [Fact]
    public async Task TransactionUpdate_stores_the_new_status()
    {
        await using var db = TestDatabase.NewContext();
        var service = new TransactionDbService(db);
        var transaction = NewTransaction(TestDatabase.NewPartnerId());
        // Update and refund get this same model, so the id from submit is written back first.
        transaction.TranId = await service.SubmitTransactionRequest(transaction);
        // Only the status changes; all other fields are sent again as submitted.
        transaction.Status = "S";

        Assert.Equal(transaction.TranId, await service.TransactionUpdate(transaction));

        var status = await service.GetStatusAsync(new TransactionStatusRequest { TransactionId = transaction.TranId });
        Assert.Equal("S", status.Status);
    }

    [Fact]
    public async Task TransactionRefund_marks_the_transaction_refunded()
    {
        await using var db = TestDatabase.NewContext();
        var service = new TransactionDbService(db);
        var transaction = NewTransaction(TestDatabase.NewPartnerId());
        transaction.TranId = await service.SubmitTransactionRequest(transaction);
        // Status on the model is still P, so the R checked below comes from the refund call.
        transaction.Reason = "customer asked";
        transaction.UserBy = "support";
        transaction.RefundMode = "wallet";

        Assert.Equal(transaction.TranId, await service.TransactionRefund(transaction));

        var status = await service.GetStatusAsync(new TransactionStatusRequest { TransactionId = transaction.TranId });
        Assert.Equal("R", status.Status);
    }

    [Fact]
    public async Task GetStatusAsync_matches_both_the_id_and_the_reference()
    {
        await using var db = TestDatabase.NewContext();
        var service = new TransactionDbService(db);
        // A fractional amount checks that 99.5 comes back unrounded.
        var transaction = NewTransaction(TestDatabase.NewPartnerId(), amount: 99.5m);
        var id = await service.SubmitTransactionRequest(transaction);

        var status = await service.GetStatusAsync(new TransactionStatusRequest { TransactionId = id, TransactionReference = transaction.TranReference });
        Assert.Equal(id, status.TransactionId);
        Assert.Equal(99.5m, status.TranAmount);
        // The right id with a wrong reference must give null.
        Assert.Null(await service.GetStatusAsync(new TransactionStatusRequest { TransactionId = id, TransactionReference = "other" }));
    }
}
