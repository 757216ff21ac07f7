/*
 * Defines the contract that WalletDbServices implements for partner wallet top-ups. A top-up can
 * be created from individual deposit fields or from a payment-gateway request model. Top-ups can
 * be listed, fetched singly by gateway order id or initiate id, and updated automatically with a
 * MessageResponse reply. Both PartnerTopupRequest overloads return the top-up id the database
 * leaves after the call.
 */
using DorlaNia.Payment.Api.Models.PG;
using DorlaNia.Payment.Api.Database.Entities;
using DorlaNia.Payment.Api.Models.RazorPay;
using DorlaNia.Payment.Api.Models.Wallet;

namespace DorlaNia.Payment.Api.Database.Interfaces
{
    public interface IWalletDbServices
    {
        Task<long> PartnerTopupRequest(long? topupId, long partnerId, decimal amount, int topupmode, 
                                        string beneAccount, string beneBank, string depBank, string depBankBranch,
                                        DateTime depositeDate, string tranRef, string remarks, string status, string filepath,
                                        string userBy, int serviceId, string orderId);
        Task<IEnumerable<ListPartnerTopupTransferRepResult>> PartnerTopupRequests(long? topupId, long partnerId, string tranRef);
        Task<RazorpayTransactionVM> GetPartnerTopupByOrderId(string orderId);
        Task<MessageResponse> PartnerTopupAutoUpdate(PartnerTopupAutoUpdateModel partnerTopupAutoUpdateModel);
        Task<IEnumerable<PartnerTopListRespone>> GetPartnerTopupAsync(PartnerTopupFilterRequest request);
        Task<long> PartnerTopupRequest(PgRequestModel pgRequestModel);
        Task<InitiatePaymentInfoVM> GetPgInitiateInfo(string initiateId);
    }
}
