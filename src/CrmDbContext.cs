/*
 * An EF Core context with an empty model configuration. The repositories use it only as the source
 * of stored procedure calls through LoadStoredProc.
 */
using DorlaNia.Payment.Api.Database.Entities;
using Microsoft.EntityFrameworkCore;
using Nexus.Helpers;
using static Nexus.Database.Helper.EFExtensions;
using Nexus.Database;

namespace DorlaNia.Payment.Api.Database;

public class CrmDbContext : DbContext
{
    public CrmDbContext(DbContextOptions<CrmDbContext> options)
        : base(options)
    {
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
    }
}
