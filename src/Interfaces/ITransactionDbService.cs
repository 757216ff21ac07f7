/*
 * Defines how to submit, update and refund transactions, each returning a long, and how to query a
 * transaction's status from a request model.
 */
using DorlaNia.Payment.Api.Database.Entities;
using DorlaNia.Payment.Api.Models.TransactionVm;

namespace DorlaNia.Payment.Api.Database.Interfaces;

public interface ITransactionDbService
{
    Task<long> SubmitTransactionRequest(TransactionDbModel transactionModel);
    Task<long> TransactionUpdate(TransactionDbModel transactionModel);
    Task<long> TransactionRefund(TransactionDbModel transactionModel);
    Task<TransactionStatusResponse> GetStatusAsync(TransactionStatusRequest model);
}
