/*
 * Builds a container with console logging and the NATS error handling, resolves the exception
 * mapper, then maps a fixed list of exceptions and prints each result as JSON.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Encodings.Web;
using System.Text.Json;
using Elladex.ErrorHandling.Exceptions;
using Elladex.Messaging.ErrorHandling;
using Elladex.Messaging.Services.ErrorHandling;
using Elladex.Nats.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Npgsql;

// The host's part: register the error handling once, then map the exception of each failed message.
using var provider = new ServiceCollection()
    .AddLogging(logging => logging.AddConsole())
    .AddNatsErrorHandling()
    .BuildServiceProvider();
var mapper = provider.GetRequiredService<INatsExceptionMapper>();
// Every Map call below shares this one context, with subject "orders.create" and a Saga built from
// a random Guid.
var context = new NatsExceptionContext("orders.create", new Saga(Guid.NewGuid()));
var json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

// The list covers different kinds of failure, including a DbUpdateException that wraps a Postgres
// unique violation carrying table and constraint names.
Exception[] exceptions =
[
    new TenantFrozenException(Guid.NewGuid()),
    new CustomException("Заказ не найден.", "order_not_found", "Не найдено"),
    new ValidationException(new ValidationResult("Поле Name обязательно.", ["Name"]), null, null),
    new OperationCanceledException(),
    new DbUpdateException("Save failed", new PostgresException("duplicate key value", "ERROR", "ERROR", PostgresErrorCodes.UniqueViolation,
        tableName: "orders", constraintName: "ux_orders_number")),
    new InvalidOperationException("Something broke."),
];

// Prints one JSON line per exception, in array order.
foreach (var exception in exceptions)
    Console.WriteLine(JsonSerializer.Serialize(mapper.Map(exception, context), json));
