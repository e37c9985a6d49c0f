// Stand-in for the maker's Elladex.Messaging.Services.ErrorHandling package, which no registry serves.
using Elladex.Nats.Models;

namespace Elladex.Messaging.Services.ErrorHandling;

/// <summary>
/// What the messaging host calls when a message handler throws.
/// </summary>
public interface INatsExceptionMapper
{
    BaseError Map(Exception exception, NatsExceptionContext context);
}
