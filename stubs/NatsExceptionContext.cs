// Stand-in for the maker's Elladex.Messaging.Services.ErrorHandling package, which no registry serves.
using Elladex.Nats.Models;

namespace Elladex.Messaging.Services.ErrorHandling;

/// <summary>
/// What the host hands in with each failed message.
/// </summary>
public sealed record NatsExceptionContext(string MessageType, Saga Saga);
