/*
 * Converts a data-annotation ValidationException into a BaseError of type "validation" whose
 * extras hold the result's message, the member names and the saga id; any other exception yields
 * null.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Logging;
using Elladex.Messaging.Services.ErrorHandling;
using Elladex.Nats.Models;

namespace Elladex.Messaging.ErrorHandling.Handlers;

/// <summary>
/// <see cref="ValidationException"/> — нарушения data-аннотаций запроса;
/// сообщение и имена полей берутся из <see cref="ValidationResult"/>.
/// </summary>
public sealed class ValidationNatsExceptionHandler(ILogger<ValidationNatsExceptionHandler> logger)
    : INatsExceptionHandler
{
    public BaseError? TryHandle(Exception exception, NatsExceptionContext context)
    {
        if (exception is not ValidationException validationException) return null;

        logger.LogError(exception,
            "Ошибка валидации для сообщения типа {MessageType}",
            context.MessageType);

        // The top-level message comes from the exception while the extras Message comes from its
        // ValidationResult, so the two can differ; FieldNames may be empty.
        return BaseError.Create(
            validationException.Message,
            "validation",
            new
            {
                Message = validationException.ValidationResult.ErrorMessage,
                FieldNames = validationException.ValidationResult.MemberNames,
                context.Saga.SagaId
            });
    }
}
