// Stand-in for the maker's Elladex.Nats.Models package, which no registry serves.
namespace Elladex.Nats.Models;

/// <summary>
/// The error that goes back to the sender of a NATS message that failed.
/// </summary>
public sealed record BaseError(string Message, string Type, object? Details)
{
    public static BaseError Create(string message, string type, object? details) => new(message, type, details);
}
