/*
 * Reads a user by user code, and a partner's available balance by partner id, through two stored
 * procedures. Each method maps the rows and returns only the first one.
 */
using DorlaNia.Payment.Api.Database.Entities;
using DorlaNia.Payment.Api.Database.Interfaces;
using DorlaNia.Payment.Api.Models.User;
using Nexus.Database.Helper;

namespace DorlaNia.Payment.Api.Database.Concrete;

public class UserDbServices(CrmDbContext dbContext) : IUserDbServices
{
    private readonly CrmDbContext _dbContext = dbContext;

    public async Task<UspListUserResult> ListUser(string userCode)
    {
        IEnumerable<UspListUserResult>? result = default;
        // Only usercode narrows the search. The userid, usertype, parentid and status parameters
        // are all sent as DBNull, which is SQL NULL.
        await _dbContext.LoadStoredProc("usp_listuser")
            .WithSqlParam("userid", DBNull.Value)
            .WithSqlParam("usercode", userCode)
            .WithSqlParam("usertype", DBNull.Value)
            .WithSqlParam("parentid", DBNull.Value)
            .WithSqlParam("status", DBNull.Value)
            .ExecuteStoredProcAsync(handler => { result = handler.ReadToList<UspListUserResult>(); });

        // With no matching rows, FirstOrDefault gives null even though the return type is not
        // nullable.
        return result.FirstOrDefault();
    }
    public async Task<PartnerBalanceModel> PartnerAvailBalance(long partnerId)
    {
        IEnumerable<PartnerBalanceModel>? result = default;
        await _dbContext.LoadStoredProc("usp_getpartnerbalance")
            .WithSqlParam("partnerid", partnerId)
            .ExecuteStoredProcAsync(handler => { result = handler.ReadToList<PartnerBalanceModel>(); });

        return result.FirstOrDefault();
    }
}
