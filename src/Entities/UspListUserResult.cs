/*
 * Row shape that UserDbServices.ListUser reads from the usp_listuser result set.
 */
namespace DorlaNia.Payment.Api.Database.Entities;

public class UspListUserResult
{
    public long UserId { get; set; }

    public string UserCode { get; set; } = null!;

    public string UserName { get; set; } = null!;

    public string Mobile { get; set; } = null!;

    public string? Email { get; set; }

    public int UserType { get; set; }
}
