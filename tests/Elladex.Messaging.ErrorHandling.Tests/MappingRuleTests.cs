/*
 * Checks the rules that the mappings rest on: which handler wins when several match, how
 * PrintErrorDetails is resolved, how SQL states pick a type, and the mapper's fallback with no
 * handlers.
 */
using Elladex.ErrorHandling.Exceptions;
using Elladex.Messaging.ErrorHandling.Handlers;
using Elladex.Messaging.Services.ErrorHandling;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using static Elladex.Messaging.ErrorHandling.Tests.TestHost;

namespace Elladex.Messaging.ErrorHandling.Tests;

/// <summary>
/// The rules and branches that the mapping jobs rest on.
/// </summary>
public sealed class MappingRuleTests
{
    private const string FixedText = "При обработке сообщения произошла непредвиденная ошибка.";

    [Fact]
    public void HandlerOrder_TenantFrozenBeforeCustom_GlobalLast()
    {
        // TenantFrozenException is also a CustomException, so a CompanyId with no ErrorTitle shows
        // the tenant-frozen handler answered before the custom one.
        var details = Map(new TenantFrozenException(Guid.NewGuid())).Details();

        Assert.True(details.TryGetProperty("CompanyId", out _));
        Assert.False(details.TryGetProperty("ErrorTitle", out _));
        Assert.IsType<GlobalNatsExceptionHandler>(Build().GetServices<INatsExceptionHandler>().Last());
    }

    [Theory]
    [InlineData(false, "Секретная подробность.")]
    [InlineData(true, FixedText)]
    public void PrintErrorDetails_FromCallbackUnlessOptionsRegisteredBefore(bool registeredBefore, string message)
    {
        // The callback asks for raw messages, but an options instance registered first is expected
        // to win over it, so the fixed text comes back.
        var error = Map(new InvalidOperationException("Секретная подробность."),
            options => options.PrintErrorDetails = true,
            services => { if (registeredBefore) services.AddSingleton(new NatsErrorHandlingOptions()); });

        Assert.Equal(message, error.Message);
    }

    [Theory]
    [InlineData("23503", "foreign_key_violation")]
    [InlineData("23502", "not_null_violation")]
    [InlineData("22001", "string_data_right_truncation")]
    [InlineData("22003", "numeric_value_out_of_range")]
    [InlineData("40P01", "database_error")]
    [InlineData(null, "unexpected_error")]
    public void DatabaseErrors_TypeBySqlState(string? sqlState, string type)
    {
        // Null means a DbUpdateException with no PostgresException inside, which falls through to
        // unexpected_error; 40P01 is not a named state, so it gets database_error.
        var exception = sqlState is null ? new DbUpdateException("Save failed") : DbError(sqlState);

        Assert.Equal(type, Map(exception).Type);
    }

    [Fact]
    public void Mapper_WithNoHandlers_ReturnsItsOwnUnexpectedError()
    {
        // Built directly with no handlers, so the fallback comes from the mapper itself.
        var error = new NatsExceptionMapper([]).Map(new InvalidOperationException(), Context);

        Assert.Equal("unexpected_error", error.Type);
        Assert.Equal(FixedText, error.Message);
        Assert.Equal(Context.Saga.SagaId, error.Details().GetProperty("SagaId").GetGuid());
    }
}
