using Microsoft.EntityFrameworkCore;

namespace DorlaNia.Payment.Api.Database.Tests;

/// <summary>
/// Builds CrmDbContext on the PostgreSQL database that tests/run.sh makes from src/Sql/schema.sql,
/// and writes the rows that no repository writes.
/// </summary>
public static class TestDatabase
{
    public static readonly string ConnectionString = Environment.GetEnvironmentVariable("DORLANIA_DB")
        ?? "Host=localhost;Database=dorlania;Username=postgres;Password=postgres";

    public static CrmDbContext NewContext()
    {
        return new CrmDbContext(new DbContextOptionsBuilder<CrmDbContext>().UseNpgsql(ConnectionString).Options);
    }

    /// <summary>
    /// An id that no other test uses, for partners that need no user row.
    /// </summary>
    public static long NewPartnerId()
    {
        return Random.Shared.NextInt64(1_000_000, long.MaxValue / 2);
    }

    public static async Task<long> InsertUser(string userCode, long? parentId = null, long? agencyId = null)
    {
        await using var db = NewContext();
        var ids = await db.Database.SqlQuery<long>($"""
            INSERT INTO users (usercode, username, mobile, email, usertype, parentid, agencyid, status)
            VALUES ({userCode}, {"Name " + userCode}, {"9800000000"}, {userCode + "@example.com"}, {2}, {parentId}, {agencyId}, {"A"})
            RETURNING userid AS "Value"
            """).ToListAsync();
        return ids.Single();
    }
}
