using System.Data;
using System.Data.Common;
using Microsoft.EntityFrameworkCore;

namespace Nexus.Database.Helper;

/// <summary>
/// Builds and runs stored-procedure commands on the connection of a DbContext.
/// </summary>
public static class EFExtensions
{
    public static DbCommand LoadStoredProc(this DbContext context, string storedProcName)
    {
        var command = context.Database.GetDbConnection().CreateCommand();
        command.CommandText = storedProcName;
        command.CommandType = CommandType.StoredProcedure;
        return command;
    }

    /// <summary>
    /// Adds an input parameter; a null value is sent as DBNull.
    /// </summary>
    public static DbCommand WithSqlParam(this DbCommand command, string paramName, object? paramValue)
    {
        return command.WithSqlParam(paramName, dbParam => dbParam.Value = paramValue ?? DBNull.Value);
    }

    /// <summary>
    /// Adds a parameter that the caller configures, such as an InputOutput id.
    /// </summary>
    public static DbCommand WithSqlParam(this DbCommand command, string paramName, Action<DbParameter> configureParam)
    {
        var param = command.CreateParameter();
        param.ParameterName = paramName;
        configureParam(param);
        command.Parameters.Add(param);
        return command;
    }

    /// <summary>
    /// Runs the command as a reader and hands the result to handleResults.
    /// </summary>
    public static async Task ExecuteStoredProcAsync(this DbCommand command, Action<SprocResults>? handleResults = null)
    {
        await WithOpenConnection(command, async () =>
        {
            await using var reader = await command.ExecuteReaderAsync();
            handleResults?.Invoke(new SprocResults(reader));
        });
    }

    /// <summary>
    /// Runs the command as a non-query; its InputOutput parameters hold the returned values afterwards.
    /// </summary>
    public static async Task ExecuteStoredNonQueryAsync(this DbCommand command)
    {
        await WithOpenConnection(command, () => command.ExecuteNonQueryAsync());
    }

    private static async Task WithOpenConnection(DbCommand command, Func<Task> run)
    {
        var connection = command.Connection!;
        var opened = connection.State == ConnectionState.Closed;
        if (opened)
        {
            await connection.OpenAsync();
        }
        try
        {
            await run();
        }
        finally
        {
            if (opened)
            {
                await connection.CloseAsync();
            }
        }
    }
}
