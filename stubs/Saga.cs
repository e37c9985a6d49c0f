// Stand-in for the maker's Elladex.Nats.Models package, which no registry serves.
namespace Elladex.Nats.Models;

/// <summary>
/// The saga that a NATS message belongs to.
/// </summary>
public sealed record Saga(Guid SagaId);
