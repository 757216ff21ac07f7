/*
 * Checks that a lookup by user code returns the user's configuration and passes over one marked
 * deleted.
 */
using DorlaNia.Payment.Api.Database.Concrete;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace DorlaNia.Payment.Api.Database.Tests;

public class ClientConfigRepositoryTests
{
    [Fact]
    public async Task GetClientConfig_returns_the_users_configuration_that_is_not_deleted()
    {
        // The Guid keeps the code unique, so rows left by other runs can't match.
        var userCode = "CC" + Guid.NewGuid().ToString("N");
        var userId = await TestDatabase.InsertUser(userCode);
        await using var db = TestDatabase.NewContext();
        // The deleted row is inserted first, so returning it would fail the ReturnUrl and
        // IsDeleted checks.
        foreach (var (url, deleted) in new[] { ("https://old.example.com", true), ("https://shop.example.com", false) })
        {
            // ExecuteSqlAsync sends each interpolated value as a parameter.
            await db.Database.ExecuteSqlAsync($"""
                INSERT INTO clientconfigs (userid, serviceid, returnurl, callbackurl, apikey, isdeleted)
                VALUES ({userId}, {7}, {url + "/return"}, {url + "/callback"}, {"key"}, {deleted})
                """);
        }

        var config = await new ClientConfigRepository(db).GetClientConfig(userCode);

        Assert.Equal(userId, config.UserId);
        Assert.Equal("https://shop.example.com/return", config.ReturnUrl);
        Assert.Equal(userCode, config.usercode);
        Assert.False(config.IsDeleted);
    }
}
