/*
 * Turns an EF Core save failure that wraps a PostgreSQL error into a BaseError whose message and
 * type depend on the SQLSTATE, and logs the failure with that state. Any other exception returns
 * null, so the mapper moves on to the next handler.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Npgsql;
using Elladex.Messaging.Services.ErrorHandling;
using Elladex.Nats.Models;

namespace Elladex.Messaging.ErrorHandling.Handlers;

/// <summary>
/// Ошибки БД: отличает конкретное нарушение (уникальное ограничение, внешний
/// ключ, null, переполнение длины/числа) по sqlstate PostgreSQL.
/// </summary>
public sealed class DatabaseNatsExceptionHandler(ILogger<DatabaseNatsExceptionHandler> logger)
    : INatsExceptionHandler
{
    public BaseError? TryHandle(Exception exception, NatsExceptionContext context)
    {
        // Only a DbUpdateException whose direct inner exception is a PostgresException matches.
        // Any other database failure passes on, and with the default registration it reaches the
        // catch-all handler.
        if (exception is not DbUpdateException { InnerException: PostgresException pgException })
            return null;

        // Five known states each get their own message and type pair; every other state gets the
        // generic "database_error" pair.
        var (message, type) = pgException.SqlState switch
        {
            PostgresErrorCodes.UniqueViolation => ("Нарушение уникального ограничения", "unique_violation"),
            PostgresErrorCodes.ForeignKeyViolation => ("Невозможно удалить запись, так как у нее есть связи с другими данными",
                "foreign_key_violation"),
            PostgresErrorCodes.NotNullViolation => ("Не удается вставить значение null", "not_null_violation"),
            PostgresErrorCodes.StringDataRightTruncation => ("Превышена максимальная длина", "string_data_right_truncation"),
            PostgresErrorCodes.NumericValueOutOfRange => ("Числовое переполнение", "numeric_value_out_of_range"),
            _ => ("Ошибка при сохранении данных.", "database_error")
        };

        logger.LogError(
            exception,
            "Ошибка БД ({SqlState}) при обработке сообщения типа {MessageType}",
            pgException.SqlState, context.MessageType);

        // The extras carry the constraint and table names, so the caller can tell which rule was
        // broken.
        return BaseError.Create(message, type,
            new { pgException.SqlState, pgException.ConstraintName, pgException.TableName, context.Saga.SagaId });
    }
}
