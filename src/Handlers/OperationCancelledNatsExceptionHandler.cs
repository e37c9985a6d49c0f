/*
 * Maps a cancelled operation to a BaseError of type "cancel" and logs it as a warning rather than
 * an error; any other exception yields null.
 */
using Microsoft.Extensions.Logging;
using Elladex.Messaging.Services.ErrorHandling;
using Elladex.Nats.Models;

namespace Elladex.Messaging.ErrorHandling.Handlers;

/// <summary>
/// Отмена операции (<see cref="OperationCanceledException"/>): пишет предупреждение
/// в лог и возвращает ошибку с отдельным типом.
/// </summary>
public sealed class OperationCancelledNatsExceptionHandler(
    ILogger<OperationCancelledNatsExceptionHandler> logger)
    : INatsExceptionHandler
{
    private const string CancelledErrorType = "cancel";

    public BaseError? TryHandle(Exception exception, NatsExceptionContext context)
    {
        // Subclasses such as TaskCanceledException match here too.
        if (exception is not OperationCanceledException) return null;

        // The exception is not passed to the logger, so no stack trace is written.
        logger.LogWarning(
            "Вызвана отмена операции при обработке сообщения типа {MessageType}",
            context.MessageType);

        return BaseError.Create("Вызвана отмена операции.", CancelledErrorType,
            new { context.Saga.SagaId });
    }
}
