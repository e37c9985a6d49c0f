using Elladex.Messaging.Services.ErrorHandling;
using Elladex.Nats.Models;

namespace Elladex.Messaging.ErrorHandling;

/// <summary>
/// Проходит по всем <see cref="INatsExceptionHandler"/> по очереди и возвращает
/// ошибку из первого, который её распознал. Если ни один — ошибка по умолчанию.
/// </summary>
public sealed class NatsExceptionMapper(IEnumerable<INatsExceptionHandler> handlers) : INatsExceptionMapper
{
    /// <summary>
    /// Enumerated once. The order is the DI registration order, and the first non-null result wins.
    /// </summary>
    private readonly INatsExceptionHandler[] _handlers = handlers.ToArray();

    public BaseError Map(Exception exception, NatsExceptionContext context)
    {
        foreach (var handler in _handlers)
        {
            var error = handler.TryHandle(exception, context);
            if (error != null)
                return error;
        }

        // Reached only when no handler accepts the exception, e.g. when the handler list is empty.
        return BaseError.Create(
            "При обработке сообщения произошла непредвиденная ошибка.",
            "unexpected_error",
            new { context.Saga.SagaId });
    }
}
