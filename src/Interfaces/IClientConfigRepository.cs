/*
 * Defines how to fetch a client's configuration record by user code.
 */
using DorlaNia.Payment.Api.Database.Entities;
using Microsoft.EntityFrameworkCore;

namespace DorlaNia.Payment.Api.Database.Interfaces
{
    public interface IClientConfigRepository
    {
        Task<ClientConfigResult> GetClientConfig(string userCode);
    }
}
