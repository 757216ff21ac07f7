/*
 * Creates, updates and reads partner wallet top-up records by running stored procedures through
 * the injected CrmDbContext, binding each argument as a named parameter. The two
 * PartnerTopupRequest overloads call the same procedure and return the top-up id the database
 * writes back into an input-output parameter. The other methods read rows through ReadToList into
 * view models and return either the whole list or its first row. The context is the only state the
 * methods share, and none of them depends on another having run first.
 */
using DorlaNia.Payment.Api.Database.Entities;
using DorlaNia.Payment.Api.Database.Interfaces;
using DorlaNia.Payment.Api.Models.Helpers;
using DorlaNia.Payment.Api.Models.PG;
using DorlaNia.Payment.Api.Models.RazorPay;
using DorlaNia.Payment.Api.Models.Wallet;
using Microsoft.EntityFrameworkCore;
using Nexus.Database.Helper;
using Nexus.Helpers;
using System.Data;
using System.Data.Common;

namespace DorlaNia.Payment.Api.Database.Concrete
{
    public class WalletDbServices : IWalletDbServices
    {
        /// <summary>
        /// This context is the only state the service holds, and every method issues its procedure
        /// call on it. The service therefore has the context's lifetime, and it must not be used
        /// from several threads at once.
        /// </summary>
        private readonly CrmDbContext _dbContext;
        public WalletDbServices(CrmDbContext dbContext)
        {
            _dbContext = dbContext;
        }
        /// <summary>
        /// Binds each caller-supplied deposit field to usp_partnertopuprequest and returns the
        /// value the procedure leaves in topupid. For example, a null topupId is sent as NULL, and
        /// the long returned is whatever id the procedure assigned.
        /// </summary>
        public async Task<long> PartnerTopupRequest(long? topupId, long partnerId, decimal amount, int topupmode, string beneAccount, string beneBank, string depBank, string depBankBranch, DateTime depositeDate,
                                                string tranRef, string remarks, string status, string filepath, string userBy, int serviceId,string orderId)
        {
            // The callback below stores the parameter here, so the same parameter object can be
            // read once the procedure has run.
            DbParameter outputParam = null;
            await _dbContext
                                .LoadStoredProc("usp_partnertopuprequest")
                                .WithSqlParam("topupid", dbParam =>
                                {
                                    if (topupId.HasValue)
                                    {
                                        dbParam.Value = topupId.Value;
                                    }
                                    else
                                    {
                                        dbParam.Value = DBNull.Value;
                                    }
                                    // InputOutput lets the procedure both receive the id and write
                                    // one back. The explicit Int64 type matters when the value is
                                    // DBNull, which has no type of its own.
                                    dbParam.Direction = ParameterDirection.InputOutput;
                                    dbParam.DbType = DbType.Int64;
                                    outputParam = dbParam;
                                })
                                .WithSqlParam("partnerid", partnerId)
                                .WithSqlParam("amount", amount)
                                .WithSqlParam("topupmode", topupmode)
                                .WithSqlParam("beneaccount", beneAccount)
                                .WithSqlParam("benebank", beneBank)
                                .WithSqlParam("depbank", depBank)
                                .WithSqlParam("depbankbranch", depBankBranch)
                                .WithSqlParam("depositdate", depositeDate)
                                .WithSqlParam("tranref", tranRef)
                                .WithSqlParam("remarks", remarks)
                                .WithSqlParam("status", status)
                                .WithSqlParam("filepath", filepath)
                                .WithSqlParam("userby", userBy)
                                .WithSqlParam("serviceid", serviceId)
                                .WithSqlParam("orderid", orderId)
                                .ExecuteStoredNonQueryAsync();

            // The procedure must leave a non-null bigint in topupid, because unboxing a DBNull
            // value with this cast throws InvalidCastException.
            return (long)outputParam.Value;
        }

        /// <summary>
        /// Uses the same procedure and the same id handling as the other overload, but takes its
        /// values from a payment-gateway request model. It sends filepath as an empty string and
        /// adds three parameters for the initiate id, payment link and redirect URI.
        /// </summary>
        public async Task<long> PartnerTopupRequest(PgRequestModel pgRequestModel)
        {
            DbParameter outputParam = null;
            await _dbContext
                                .LoadStoredProc("usp_partnertopuprequest")
                                .WithSqlParam("topupid", dbParam =>
                                {
                                    if (pgRequestModel.TopupId.HasValue)
                                    {
                                        dbParam.Value = pgRequestModel.TopupId.Value;
                                    }
                                    else
                                    {
                                        dbParam.Value = DBNull.Value;
                                    }
                                    dbParam.Direction = ParameterDirection.InputOutput;
                                    dbParam.DbType = DbType.Int64;
                                    outputParam = dbParam;
                                })
                                .WithSqlParam("partnerid", pgRequestModel.PartnerId)
                                .WithSqlParam("amount", pgRequestModel.Amount)
                                .WithSqlParam("topupmode", pgRequestModel.Topupmode)
                                .WithSqlParam("beneaccount", pgRequestModel.BeneAccount)
                                .WithSqlParam("benebank", pgRequestModel.BeneBank)
                                .WithSqlParam("depbank", pgRequestModel.DepBank)
                                .WithSqlParam("depbankbranch", pgRequestModel.DepBankBranch)
                                .WithSqlParam("depositdate", DateTime.Now)
                                .WithSqlParam("tranref", pgRequestModel.TranRef)
                                .WithSqlParam("remarks", pgRequestModel.Remarks)
                                .WithSqlParam("status", pgRequestModel.Status)
                                .WithSqlParam("filepath", "")
                                .WithSqlParam("userby", pgRequestModel.UserBy)
                                .WithSqlParam("serviceid", pgRequestModel.ServiceId)
                                .WithSqlParam("orderid", pgRequestModel.OrderId)
                                .WithSqlParam("initiateId", pgRequestModel.InitiateId)
                                .WithSqlParam("paymentLink",pgRequestModel.PaymentLink)
                                .WithSqlParam("redirectUri", pgRequestModel.RedirectUri)
                                .ExecuteStoredNonQueryAsync();

            // Only topupid is read back, and none of the gateway fields are.
            return (long)outputParam.Value;
        }
        /// <summary>
        /// Calls usp_listpartnertopuptransferrep with only a top-up id and a parent id, and binds
        /// every other filter parameter as NULL.
        /// </summary>
        public async Task<IEnumerable<ListPartnerTopupTransferRepResult>> PartnerTopupRequests(long? topupId, long partnerId, string tranRef)
        {
            IEnumerable<ListPartnerTopupTransferRepResult> result =null;
            await _dbContext
                                .LoadStoredProc("usp_listpartnertopuptransferrep")
                                .WithSqlParam("topupid", topupId.ToDBValue())
                                .WithSqlParam("partnerid", DBNull.Value)
                                .WithSqlParam("parentid", partnerId)
                                .WithSqlParam("usercode", DBNull.Value)
                                .WithSqlParam("status", DBNull.Value)
                                .WithSqlParam("fromdate", DBNull.Value)
                                .WithSqlParam("todate", DBNull.Value)
                                .WithSqlParam("reptype", DBNull.Value)
                                .ExecuteStoredProcAsync((handler) =>
                                {
                                    // ReadToList maps the result set to row objects. If this
                                    // callback never runs, result stays null and null is returned.
                                    result = handler.ReadToList<ListPartnerTopupTransferRepResult>();
                                });
            return result;
        }
        
        /// <summary>
        /// Returns the first row for the given gateway order id, or null when the procedure returns
        /// none. The catch rethrows the error unchanged, so it reaches the caller with its original
        /// stack trace.
        /// </summary>
        public async Task<RazorpayTransactionVM> GetPartnerTopupByOrderId(string orderId)
        {
            try
            {
                RazorpayTransactionVM result= null;
                await _dbContext
                                .LoadStoredProc("usp_getpartnertopupbyorderid")
                                .WithSqlParam("orderid", orderId) 
                                .ExecuteStoredProcAsync((handler) =>
                                {
                                    // FirstOrDefault keeps a single row even if several rows share
                                    // the order id.
                                    result = handler.ReadToList<RazorpayTransactionVM>().FirstOrDefault();
                                });
                return result;
            }
            catch (Exception)
            {
                throw;
            }
                 
        }

        /// <summary>
        /// Replies with the procedure's first row, which tells success or why the update failed;
        /// only if it returns none is success reported with the given TopupId and UserBy. Database
        /// errors propagate to the caller.
        /// </summary>
        public async Task<MessageResponse> PartnerTopupAutoUpdate(PartnerTopupAutoUpdateModel partnerTopupAutoUpdateModel)
        {
            try
            {
                IEnumerable<MessageResponse> result = null;
                // Some procedure parameter names differ from the model's property names:
                // DepositeBank is sent as depositerbank, BeneBankName as benebankname and TranRef
                // as txnref.
                await _dbContext
                                .LoadStoredProc("usp_topupautofrombankv2")
                                .WithSqlParam("topupid", partnerTopupAutoUpdateModel.TopupId) 
                                .WithSqlParam("partnerid", partnerTopupAutoUpdateModel.PartnerId) 
                                .WithSqlParam("amount",  partnerTopupAutoUpdateModel.Amount) 
                                .WithSqlParam("topupmode", partnerTopupAutoUpdateModel.TopupMode) 
                                .WithSqlParam("beneaccount", partnerTopupAutoUpdateModel.BeneAccount) 
                                .WithSqlParam("benebankname", partnerTopupAutoUpdateModel.BeneBankName) 
                                .WithSqlParam("depositerbank", partnerTopupAutoUpdateModel.DepositeBank) 
                                .WithSqlParam("depositerbankbranch", partnerTopupAutoUpdateModel.DepBankBranch) 
                                .WithSqlParam("txnref", partnerTopupAutoUpdateModel.TranRef) 
                                .WithSqlParam("depositdate", partnerTopupAutoUpdateModel.DepositeDate.ConvertToDate(1)) 
                                .WithSqlParam("remarks", partnerTopupAutoUpdateModel.Remarks) 
                                .WithSqlParam("reason", partnerTopupAutoUpdateModel.Reason) 
                                .WithSqlParam("banktxnno", partnerTopupAutoUpdateModel.BankTxnNo) 
                                .WithSqlParam("branchcode",partnerTopupAutoUpdateModel.BranchCode) 
                                .WithSqlParam("status", partnerTopupAutoUpdateModel.Status) 
                                .WithSqlParam("userby", partnerTopupAutoUpdateModel.UserBy) 
                                .WithSqlParam("action", partnerTopupAutoUpdateModel.Action) 
                                .ExecuteStoredProcAsync((handler) =>
                                {
                                    result = handler.ReadToList<MessageResponse>();
                                });
                // For example, if the procedure returns no rows for TopupId 55 and a UserBy of 3,
                // the reply carries SuccessCode, TrackingId 55 and ResponseUserCode "3".
                return result?.FirstOrDefault() ?? new MessageResponse
                {
                    ResponseCode = MessageCode.SuccessCode,
                    TrackingId = partnerTopupAutoUpdateModel.TopupId,
                    ResponseUserCode = Convert.ToString(partnerTopupAutoUpdateModel.UserBy),
                    ResponseMessage = "Topup Updated Successfully"
                };
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Lists gateway top-ups for a filter request and passes each unset filter as NULL. A
        /// numeric id of 0 and a string exactly equal to "" both count as unset.
        /// </summary>
        public async Task<IEnumerable<PartnerTopListRespone>> GetPartnerTopupAsync(PartnerTopupFilterRequest partnerTopupListModel)
        {
            try
            {
                IEnumerable<PartnerTopListRespone> result = null;
                await _dbContext
                                    .LoadStoredProc("usp_listrazorpaypartnertopup")
                                    .WithSqlParam("topupid", partnerTopupListModel.TopupId==0 ? DBNull.Value: partnerTopupListModel.TopupId)
                                    .WithSqlParam("partnerid", partnerTopupListModel.PartnerId == 0 ? DBNull.Value : partnerTopupListModel.PartnerId)
                                    .WithSqlParam("parentid", partnerTopupListModel.ParentId == 0 ? DBNull.Value : partnerTopupListModel.ParentId)
                                    .WithSqlParam("usercode", partnerTopupListModel.UserCode == "" ? DBNull.Value : partnerTopupListModel.UserCode)
                                    .WithSqlParam("status", partnerTopupListModel.Status == "" ? DBNull.Value : partnerTopupListModel.Status)
                                    .WithSqlParam("benebank", partnerTopupListModel.BeneBank == "" ? DBNull.Value : partnerTopupListModel.BeneBank)
                                    .WithSqlParam("fromdate", partnerTopupListModel.FromDate == "" ? DBNull.Value : partnerTopupListModel.FromDate.ConvertToDate(1))
                                    .WithSqlParam("todate", partnerTopupListModel.ToDate == "" ? DBNull.Value : partnerTopupListModel.ToDate.ConvertToDate(1)) 
                                    .WithSqlParam("orderId", partnerTopupListModel.OrderId == "" ? DBNull.Value : partnerTopupListModel.OrderId) 
                                    .WithSqlParam("agencyId", partnerTopupListModel.AgencyId == 0 ? DBNull.Value : partnerTopupListModel.AgencyId)
                                    .ExecuteStoredProcAsync((handler) =>
                                    {
                                        result = handler.ReadToList<PartnerTopListRespone>();
                                    });

                // This is null only if the result callback never ran. Errors pass through the
                // catch below unchanged.
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Reads the stored payment-gateway initiation details for an initiate id and returns the
        /// first row, or null when the procedure returns no rows.
        /// </summary>
        public async Task<InitiatePaymentInfoVM> GetPgInitiateInfo(string initiateId)
        {
            IEnumerable<InitiatePaymentInfoVM> result = null;

            await _dbContext
                   .LoadStoredProc("usp_GetPgInitiateInfo")
                   .WithSqlParam("initiateId", initiateId)
                   .ExecuteStoredProcAsync((handler) =>
                   {
                       result = handler.ReadToList<InitiatePaymentInfoVM>();
                   });
            return result.FirstOrDefault();
        }
    }
}
