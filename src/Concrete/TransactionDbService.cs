/*
 * Writes and reads payment transactions through stored procedures on CrmDbContext.
 * SubmitTransactionRequest sends usp_trannew an optional id and reads back the id the procedure
 * returns. TransactionUpdate and TransactionRefund send changes for an existing id and return that
 * id. GetStatusAsync reads one status row by id and reference. No method catches exceptions, so
 * database failures reach the caller.
 */
using System.Data;
using System.Data.Common;
using DorlaNia.Payment.Api.Database.Entities;
using DorlaNia.Payment.Api.Database.Interfaces;
using DorlaNia.Payment.Api.Models.TransactionVm;
using static Nexus.Database.Helper.EFExtensions;

namespace DorlaNia.Payment.Api.Database.Concrete;

public class TransactionDbService(CrmDbContext dbContext) : ITransactionDbService
{
    private readonly CrmDbContext _dbContext = dbContext;

    public async Task<long> SubmitTransactionRequest(TransactionDbModel transactionModel)
    {
        // This holds the tranid parameter object taken from the configuration callback, so the
        // value the procedure writes back can be read after the call runs.
        DbParameter? outputParam = null;
        await _dbContext.LoadStoredProc("usp_trannew")
            .WithSqlParam("tranid", dbParam =>
            {
                // A missing TranId is sent as DBNull, which the procedure sees as SQL NULL. A
                // present value goes in as is, so an id of 42 is sent as 42.
                if (transactionModel.TranId.HasValue)
                {
                    dbParam.Value = transactionModel.TranId.Value;
                }
                else
                {
                    dbParam.Value = DBNull.Value;
                }
                // InputOutput lets the procedure take the caller's id and also return the id it
                // uses. Int64 matches the cast to long on return.
                dbParam.Direction = ParameterDirection.InputOutput;
                dbParam.DbType = DbType.Int64;
                outputParam = dbParam;

            })
            .WithSqlParam("partnerId", transactionModel.PartnerId)
            .WithSqlParam("serviceid", transactionModel.ServiceId)
            .WithSqlParam("tranreference", transactionModel.TranReference)
            .WithSqlParam("tranreference1", transactionModel.TranReference1)
            .WithSqlParam("trandesc", transactionModel.TranDesc)
            .WithSqlParam("tranamount", transactionModel.TranAmount)
            .WithSqlParam("tranfee", transactionModel.TranFee)
            .WithSqlParam("agencycomm", transactionModel.AgencyComm)
            .WithSqlParam("udf1", transactionModel.Udf1)
            .WithSqlParam("udf2", transactionModel.Udf2)
            .WithSqlParam("udf3", transactionModel.Udf3)
            .WithSqlParam("udf4", transactionModel.Udf4)
            .WithSqlParam("udf5", transactionModel.Udf5)
            .WithSqlParam("udf6", transactionModel.Udf6)
            .WithSqlParam("status", transactionModel.Status)
            .WithSqlParam("tranvia", transactionModel.TranVia)
            .WithSqlParam("sessionid", transactionModel.SessionId)
            .WithSqlParam("dmtslipref", transactionModel.DmtSlipRef)
            .ExecuteStoredNonQueryAsync();
        // The procedure must leave a bigint in tranid. If the value comes back as DBNull, the
        // unboxing cast throws InvalidCastException.
        return (long)outputParam.Value;
    }
    public async Task<long> TransactionUpdate(TransactionDbModel transactionModel)
    {
        await _dbContext.LoadStoredProc("usp_tranupdatestatus")
            .WithSqlParam("tranid", transactionModel.TranId)
            .WithSqlParam("tranreference", transactionModel.TranReference)
            .WithSqlParam("tranreference1", transactionModel.TranReference1)
            .WithSqlParam("trandesc", transactionModel.TranDesc)
            .WithSqlParam("udf1", transactionModel.Udf1)
            .WithSqlParam("udf2", transactionModel.Udf2)
            .WithSqlParam("udf3", transactionModel.Udf3)
            .WithSqlParam("udf4", transactionModel.Udf4)
            .WithSqlParam("udf5", transactionModel.Udf5)
            .WithSqlParam("status", transactionModel.Status)
            .WithSqlParam("iscomm", transactionModel.IsComm)
            .WithSqlParam("userby", transactionModel.UserBy)
            .ExecuteStoredNonQueryAsync();
        // The returned value comes only from the input: the caller's TranId, or 0 when TranId is
        // null.
        return transactionModel.TranId ?? 0;
    }
    public async Task<long> TransactionRefund(TransactionDbModel transactionModel)
    {
        await _dbContext.LoadStoredProc("usp_tranrefund")
            .WithSqlParam("tranid", transactionModel.TranId)
            .WithSqlParam("tranreference", transactionModel.TranReference)
            .WithSqlParam("reason", transactionModel.Reason)
            .WithSqlParam("refundby", transactionModel.UserBy)
            .WithSqlParam("refundmode", transactionModel.RefundMode)
            .ExecuteStoredNonQueryAsync();
        // This follows the same rule as TransactionUpdate: it returns the input TranId, or 0 if
        // there is none. UserBy is sent to the procedure as refundby.
        return transactionModel.TranId ?? 0;
    }
    public async Task<TransactionStatusResponse?> GetStatusAsync(TransactionStatusRequest model)
    {
        IEnumerable<TransactionStatusResponse>? result = default;
        await _dbContext.LoadStoredProc("usp_GetTransactionStatus")
            .WithSqlParam("transactionId", model.TransactionId)
            .WithSqlParam("transactionReference", model.TransactionReference)
            .ExecuteStoredProcAsync(handler => { result = handler.ReadToList<TransactionStatusResponse>(); });
        // The result is null when no row matches. If several rows match, only the first is
        // returned.
        return result?.FirstOrDefault();
    }
}
