// Stand-in for the maker's Elladex.Nats.Models package, which no registry serves.
namespace Elladex.Nats.Models;

/// <summary>
/// Builds the error sent back when the sender's company is frozen while it is moved.
/// </summary>
public static class TenantFrozenNatsError
{
    public static BaseError Create(Guid companyId, Saga saga) =>
        BaseError.Create(
            $"Компания {companyId} заморожена на время переноса.",
            "tenant_frozen",
            new { CompanyId = companyId, Saga = saga });
}
