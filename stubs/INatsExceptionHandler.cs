// Stand-in for the maker's Elladex.Messaging.Services.ErrorHandling package, which no registry serves.
using Elladex.Nats.Models;

namespace Elladex.Messaging.Services.ErrorHandling;

/// <summary>
/// Turns one kind of exception into an error, or returns null for any other.
/// </summary>
public interface INatsExceptionHandler
{
    BaseError? TryHandle(Exception exception, NatsExceptionContext context);
}
