/*
 * Looks up a client's configuration by user code through the usp_clientConfig stored procedure,
 * maps the rows to ClientConfigResult and keeps only the first row.
 */
using DorlaNia.Payment.Api.Database.Entities;
using DorlaNia.Payment.Api.Database.Interfaces;
using Nexus.Database.Helper;


namespace DorlaNia.Payment.Api.Database.Concrete;

public class ClientConfigRepository(CrmDbContext dbContext) : IClientConfigRepository
{
    private readonly CrmDbContext _dbContext = dbContext;
    public async Task<ClientConfigResult> GetClientConfig(string userCode)
    {
        try
        {
            IEnumerable<ClientConfigResult>? result = default;
            await _dbContext.LoadStoredProc("usp_clientConfig")
                .WithSqlParam("usercode", userCode)
                .ExecuteStoredProcAsync(handler => { result = handler.ReadToList<ClientConfigResult>(); });
            // The result is null when no row comes back or the read callback never assigned a
            // list; when several rows come back, only the first is used.
            return result?.FirstOrDefault();
        }
        catch (Exception ex)
        {
            throw;
        }
    }
}
