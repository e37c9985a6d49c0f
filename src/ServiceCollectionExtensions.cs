/*
 * Registers the options, the handler chain and the mapper that walks it.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Elladex.Messaging.ErrorHandling.Handlers;
using Elladex.Messaging.Services.ErrorHandling;

namespace Elladex.Messaging.ErrorHandling;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddNatsErrorHandling(this IServiceCollection services,
        Action<NatsErrorHandlingOptions>? configure = null)
    {
        var options = new NatsErrorHandlingOptions();
        configure?.Invoke(options);
        // If options are already registered, that instance is kept and the one configured here is
        // not used.
        services.TryAddSingleton(options);

        // The mapper receives the handlers in this registration order and returns the first
        // non-null result, so this order decides which handler wins when several match.
        services.AddSingleton<INatsExceptionHandler, TenantFrozenNatsExceptionHandler>();
        services.AddSingleton<INatsExceptionHandler, CustomNatsExceptionHandler>();
        services.AddSingleton<INatsExceptionHandler, ValidationNatsExceptionHandler>();
        services.AddSingleton<INatsExceptionHandler, OperationCancelledNatsExceptionHandler>();
        services.AddSingleton<INatsExceptionHandler, DatabaseNatsExceptionHandler>();
        // This handler never returns null, so it must stay last: any handler added after it never
        // runs, and the mapper's own fallback is not reached.
        services.AddSingleton<INatsExceptionHandler, GlobalNatsExceptionHandler>();
        services.TryAddSingleton<INatsExceptionMapper, NatsExceptionMapper>();

        return services;
    }
}
