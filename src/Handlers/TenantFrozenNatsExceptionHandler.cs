/*
 * Answers a message for a company frozen during transfer with the error that TenantFrozenNatsError
 * builds, and logs it only at information level; any other exception yields null.
 */
using Microsoft.Extensions.Logging;
using Elladex.ErrorHandling.Exceptions;
using Elladex.Messaging.Services.ErrorHandling;
using Elladex.Nats.Models;

namespace Elladex.Messaging.ErrorHandling.Handlers;

/// <summary>
/// Компания заморожена на время переноса (<see cref="TenantFrozenException"/>):
/// ошибка строится через <see cref="TenantFrozenNatsError"/>.
/// </summary>
public sealed class TenantFrozenNatsExceptionHandler(
    ILogger<TenantFrozenNatsExceptionHandler> logger)
    : INatsExceptionHandler
{
    public BaseError? TryHandle(Exception exception, NatsExceptionContext context)
    {
        if (exception is not TenantFrozenException frozenException) return null;

        logger.LogInformation(
            "Сообщение типа {MessageType} отклонено: компания {CompanyId} заморожена на время переноса",
            context.MessageType, frozenException.CompanyId);

        // The whole saga is passed along, not just its id as in the other handlers, together with
        // the company id taken from the exception.
        return TenantFrozenNatsError.Create(frozenException.CompanyId, context.Saga);
    }
}
