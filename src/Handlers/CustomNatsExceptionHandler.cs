using Microsoft.Extensions.Logging;
using Elladex.ErrorHandling.Exceptions;
using Elladex.Messaging.Services.ErrorHandling;
using Elladex.Nats.Models;

namespace Elladex.Messaging.ErrorHandling.Handlers;

/// <summary>
/// Доменные исключения (<see cref="CustomException"/>): код ошибки и тип ошибки берутся
/// из самого исключения, сообщение — из базового <see cref="Exception.Message"/>.
/// </summary>
public sealed class CustomNatsExceptionHandler(ILogger<CustomNatsExceptionHandler> logger)
    : INatsExceptionHandler
{
    public BaseError? TryHandle(Exception exception, NatsExceptionContext context)
    {
        // Other exceptions return null so the mapper moves on to the next handler.
        if (exception is not CustomException customException) return null;

        logger.LogError(
            exception,
            "Обработка доменного исключения {ErrorCode} для сообщения типа {MessageType}",
            customException.ErrorCode, context.MessageType);

        // ErrorCode serves as the error type. The message goes to the sender as is, regardless of
        // PrintErrorDetails.
        return BaseError.Create(
            customException.Message,
            customException.ErrorCode,
            new { customException.ErrorTitle, context.Saga.SagaId });
    }
}
