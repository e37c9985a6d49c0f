/*
 * Builds a container as a host would, with logging and AddNatsErrorHandling, and maps an exception
 * through the resolved mapper against one shared context. Each call builds a new provider, so
 * options never carry over between tests.
 */
using System.Text.Json;
using Elladex.Messaging.Services.ErrorHandling;
using Elladex.Nats.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Npgsql;

namespace Elladex.Messaging.ErrorHandling.Tests;

/// <summary>
/// Joins the library as a host does and maps an exception through the resolved mapper.
/// </summary>
internal static class TestHost
{
    public static readonly NatsExceptionContext Context = new("orders.create", new Saga(Guid.NewGuid()));

    public static ServiceProvider Build(
        Action<NatsErrorHandlingOptions>? configure = null, Action<IServiceCollection>? before = null)
    {
        var services = new ServiceCollection().AddLogging();
        // Runs before AddNatsErrorHandling so a test can register services ahead of the library's
        // own.
        before?.Invoke(services);
        return services.AddNatsErrorHandling(configure).BuildServiceProvider();
    }

    public static BaseError Map(Exception exception, Action<NatsErrorHandlingOptions>? configure = null,
        Action<IServiceCollection>? before = null) =>
        Build(configure, before).GetRequiredService<INatsExceptionMapper>().Map(exception, Context);

    /// <summary>
    /// Serializing the untyped Details lets tests read anonymous-type properties by name.
    /// </summary>
    public static JsonElement Details(this BaseError error) => JsonSerializer.SerializeToElement(error.Details);

    /// <summary>
    /// Only the SQL state varies; table and constraint names are fixed values the unique-violation
    /// test checks.
    /// </summary>
    public static DbUpdateException DbError(string sqlState) =>
        new("Save failed", new PostgresException("error", "ERROR", "ERROR", sqlState,
            tableName: "orders", constraintName: "ux_orders_number"));
}
