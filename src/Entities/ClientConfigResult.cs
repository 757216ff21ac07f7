/*
 * Row shape that GetClientConfig reads from usp_clientConfig. Each property receives one returned
 * column.
 */
using System;

namespace DorlaNia.Payment.Api.Database.Entities;

public class ClientConfigResult
{
    public long Id { get; set; }

    public long UserId { get; set; }

    public long ServiceId { get; set; }

    /// <summary>
    /// The null! initialiser only silences nullable warnings, so ReturnUrl and CallbackUrl hold
    /// null until they are filled.
    /// </summary>
    public string ReturnUrl { get; set; } = null!;

    public string CallbackUrl { get; set; } = null!;

    /// <summary>
    /// Most nullable strings here start as empty, but LastModifiedBy and usercode start as null.
    /// </summary>
    public string? ApiKey { get; set; } = string.Empty;

    public string? IpAddress { get; set; } = string.Empty;

    public bool IsActive { get; set; }

    public bool IsDeleted { get; set; }

    public DateTime CreatedOn { get; set; }

    public DateTime? LastModifiedOn { get; set; }

    public string? CreatedBy { get; set; } = string.Empty;

    public string? LastModifiedBy { get; set; } = null!;

    public string? usercode { get; set; } = null!;
}
