/*
 * Defines how to register a partner's InstantPay outlet id, which returns a MessageResponse, and
 * how to list outlet ids using the same model as input.
 */
using DorlaNia.Payment.Api.Database.Entities;
using DorlaNia.Payment.Api.Models.InstantPay;
using DorlaNia.Payment.Api.Models.Wallet;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorlaNia.Payment.Api.Database.Interfaces
{
    public interface IInstantPayRepo
    {
        Task<MessageResponse> AddPartnerOutletId(InstantPayOutletAddModel instantPayOutletAddModel);
        Task<IEnumerable<InstantPayOutletAddResponseModel>> ListPartnerOutletId(InstantPayOutletAddModel instantPayOutletAddModel);
    }
}
