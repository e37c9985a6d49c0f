using Microsoft.Extensions.Logging;
using Elladex.Messaging.ErrorHandling;
using Elladex.Messaging.Services.ErrorHandling;
using Elladex.Nats.Models;

namespace Elladex.Messaging.ErrorHandling.Handlers;

/// <summary>
/// Замыкающий обработчик: любое исключение, дошедшее до него, пишется в лог и
/// возвращается как ошибка с текстом самого исключения либо с общим сообщением,
/// в зависимости от <see cref="NatsErrorHandlingOptions.PrintErrorDetails"/>.
/// </summary>
public sealed class GlobalNatsExceptionHandler(
    ILogger<GlobalNatsExceptionHandler> logger,
    NatsErrorHandlingOptions options)
    : INatsExceptionHandler
{
    private const string UnhandledErrorType = "unexpected_error";
    private const string UnhandledErrorMessage = "При обработке сообщения произошла непредвиденная ошибка.";

    /// <summary>
    /// Never returns null, so no handler after this one in the list is asked.
    /// </summary>
    public BaseError TryHandle(Exception exception, NatsExceptionContext context)
    {
        logger.LogError(
            exception,
            "Необработанное исключение при обработке сообщения типа {MessageType}",
            context.MessageType);

        // With PrintErrorDetails off, only the fixed text leaves. The exception type name is sent
        // in both cases.
        return BaseError.Create(
            options.PrintErrorDetails ? exception.Message : UnhandledErrorMessage,
            UnhandledErrorType,
            new { ExceptionType = exception.GetType().Name, context.Saga.SagaId });
    }
}
