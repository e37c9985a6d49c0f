/*
 * Checks, one exception kind per test, what the mapper from AddNatsErrorHandling returns: its
 * Type, its Message and the Details properties read back as JSON. Each test maps through a new
 * provider with default options against the shared TestHost.Context, so every Details is expected
 * to carry that context's saga id.
 */
using System.ComponentModel.DataAnnotations;
using Elladex.ErrorHandling.Exceptions;
using static Elladex.Messaging.ErrorHandling.Tests.TestHost;

namespace Elladex.Messaging.ErrorHandling.Tests;

/// <summary>
/// One test for each kind of exception that AddNatsErrorHandling maps.
/// </summary>
public sealed class MappingJobTests
{
    /// <summary>
    /// Read once from the static context, whose id is random per run, so it matches whatever saga
    /// id the mapper copies into Details.
    /// </summary>
    private static readonly Guid SagaId = Context.Saga.SagaId;

    [Fact]
    public void TenantFrozenException_MapsThroughTenantFrozenNatsError()
    {
        var companyId = Guid.NewGuid();

        var error = Map(new TenantFrozenException(companyId));

        Assert.Equal("tenant_frozen", error.Type);
        Assert.Contains(companyId.ToString(), error.Message);
        // Tenant-frozen details nest the whole Saga record, so the id sits under Saga.SagaId
        // rather than directly as SagaId as in the other errors.
        Assert.Equal(companyId, error.Details().GetProperty("CompanyId").GetGuid());
        Assert.Equal(SagaId, error.Details().GetProperty("Saga").GetProperty("SagaId").GetGuid());
    }

    [Fact]
    public void CustomException_TakesItsErrorCodeAsType()
    {
        // The error code is expected back as Type and the optional title as Details.ErrorTitle.
        var error = Map(new CustomException("Заказ не найден.", "order_not_found", "Не найдено"));

        Assert.Equal("order_not_found", error.Type);
        Assert.Equal("Заказ не найден.", error.Message);
        Assert.Equal("Не найдено", error.Details().GetProperty("ErrorTitle").GetString());
        Assert.Equal(SagaId, error.Details().GetProperty("SagaId").GetGuid());
    }

    [Fact]
    public void ValidationException_SendsResultMessageAndFieldNames()
    {
        // Two member names check that all of them pass through, in order, as FieldNames, while the
        // result's message fills both Message and Details.Message.
        var result = new ValidationResult("Поле Name обязательно.", ["Name", "Title"]);

        var error = Map(new ValidationException(result, null, null));

        Assert.Equal("validation", error.Type);
        Assert.Equal("Поле Name обязательно.", error.Message);
        Assert.Equal("Поле Name обязательно.", error.Details().GetProperty("Message").GetString());
        Assert.Equal(["Name", "Title"],
            error.Details().GetProperty("FieldNames").EnumerateArray().Select(name => name.GetString()));
        Assert.Equal(SagaId, error.Details().GetProperty("SagaId").GetGuid());
    }

    [Fact]
    public void OperationCanceledException_MapsToCancel()
    {
        var error = Map(new OperationCanceledException());

        Assert.Equal("cancel", error.Type);
        Assert.Equal("Вызвана отмена операции.", error.Message);
        Assert.Equal(SagaId, error.Details().GetProperty("SagaId").GetGuid());
    }

    [Fact]
    public void UniqueViolation_MapsWithSqlStateConstraintAndTable()
    {
        // DbError builds a PostgresException with state 23505, table orders and constraint
        // ux_orders_number, the values Details is checked against.
        var error = Map(DbError("23505"));

        Assert.Equal("unique_violation", error.Type);
        Assert.Equal("Нарушение уникального ограничения", error.Message);
        Assert.Equal("23505", error.Details().GetProperty("SqlState").GetString());
        Assert.Equal("ux_orders_number", error.Details().GetProperty("ConstraintName").GetString());
        Assert.Equal("orders", error.Details().GetProperty("TableName").GetString());
        Assert.Equal(SagaId, error.Details().GetProperty("SagaId").GetGuid());
    }

    [Fact]
    public void OtherException_MapsToUnexpectedErrorWithFixedText()
    {
        // With default options the exception's own text must not reach the sender; only its type
        // name goes into Details.
        var error = Map(new InvalidOperationException("Секретная подробность."));

        Assert.Equal("unexpected_error", error.Type);
        Assert.Equal("При обработке сообщения произошла непредвиденная ошибка.", error.Message);
        Assert.Equal(nameof(InvalidOperationException), error.Details().GetProperty("ExceptionType").GetString());
        Assert.Equal(SagaId, error.Details().GetProperty("SagaId").GetGuid());
    }
}
