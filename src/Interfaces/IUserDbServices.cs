/*
 * Defines how to read a user by user code and a partner's available balance by partner id.
 */
using DorlaNia.Payment.Api.Database.Entities;
using DorlaNia.Payment.Api.Models.User;

namespace DorlaNia.Payment.Api.Database.Interfaces
{
    public interface IUserDbServices
    {
        Task<UspListUserResult> ListUser(string userCode);
        Task<PartnerBalanceModel> PartnerAvailBalance(long partnerId);
    }
}
