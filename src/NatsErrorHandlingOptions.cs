using Elladex.Messaging.ErrorHandling.Handlers;

namespace Elladex.Messaging.ErrorHandling;

/// <summary>
/// Конфигурация <see cref="GlobalNatsExceptionHandler"/>: необработанное исключение, нетипизированно дошедшее
/// до него, либо раскрывает текст исключения наружу (удобно в dev), либо возвращает наружу только
/// общее сообщение, а детали пишет в лог (production).
/// По умолчанию - false.
/// </summary>
public sealed class NatsErrorHandlingOptions
{
    /// <summary>
    /// Set through the configure callback of AddNatsErrorHandling; false sends only the generic
    /// message to the sender.
    /// </summary>
    public bool PrintErrorDetails { get; set; } = false;
}
