// Stand-in for the maker's Elladex.ErrorHandling.Exceptions package, which no registry serves.
namespace Elladex.ErrorHandling.Exceptions;

/// <summary>
/// Thrown while a company is frozen for a move.
/// </summary>
public sealed class TenantFrozenException(Guid companyId)
    : CustomException($"Компания {companyId} заморожена на время переноса.", "tenant_frozen")
{
    public Guid CompanyId { get; } = companyId;
}
