/*
 * Adds and lists partner outlet ids through two stored procedures on the shared CrmDbContext.
 * Adding runs usp_addpartneroutletid without reading any result set, then builds its own success
 * reply from the input. Listing runs usp_listpartneroutletid and maps its rows. Both methods
 * rethrow any database exception, so failures reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DorlaNia.Payment.Api.Database.Entities;
using DorlaNia.Payment.Api.Database.Interfaces;
using DorlaNia.Payment.Api.Models.InstantPay;
using DorlaNia.Payment.Api.Models.TransactionVm;
using DorlaNia.Payment.Api.Models.Wallet;
using Nexus.Database.Helper;
using static Nexus.Database.Helper.EFExtensions;

namespace DorlaNia.Payment.Api.Database.Concrete
{
    public class InstantPayRepo(CrmDbContext dbContext) : IInstantPayRepo
    {
        private readonly CrmDbContext _dbContext = dbContext;

        public async Task<MessageResponse> AddPartnerOutletId(InstantPayOutletAddModel instantPayOutletAddModel)
        {
            try
            {
                await _dbContext.LoadStoredProc("usp_addpartneroutletid")
                    .WithSqlParam("partnerid", instantPayOutletAddModel.PartnerId)
                    .WithSqlParam("outletid", instantPayOutletAddModel.OutletId)
                    .WithSqlParam("remarks", instantPayOutletAddModel.Remarks)
                    .WithSqlParam("responseData", instantPayOutletAddModel.ResponseData)
                    .ExecuteStoredProcAsync();
                // The reply uses only the input values, not anything the procedure returned.
                // TrackingId carries the partner id and ResponseUserCode carries the outlet id.
                return new MessageResponse()
                {
                    ResponseCode = MessageCode.SuccessCode,
                    TrackingId = instantPayOutletAddModel.PartnerId,
                    ResponseUserCode = instantPayOutletAddModel.OutletId,
                    ResponseMessage = "OutletId Added Successfully"
                };
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Only PartnerId is passed to the procedure. OutletId, Remarks and ResponseData on the
        /// model are ignored here.
        /// </summary>
        public async Task<IEnumerable<InstantPayOutletAddResponseModel>> ListPartnerOutletId(InstantPayOutletAddModel instantPayOutletAddModel)
        {
            try
            {
                IEnumerable<InstantPayOutletAddResponseModel>? result = default;
                await _dbContext.LoadStoredProc("usp_listpartneroutletid")
                    .WithSqlParam("partnerid", instantPayOutletAddModel.PartnerId)
                    .ExecuteStoredProcAsync(handler => { result = handler.ReadToList<InstantPayOutletAddResponseModel>(); });

                // If the read callback never assigned a list, an empty list is returned instead of
                // null, so callers can enumerate the result without a null check.
                return result ?? new List<InstantPayOutletAddResponseModel>();
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
