// Stand-in for the maker's Elladex.ErrorHandling.Exceptions package, which no registry serves.
namespace Elladex.ErrorHandling.Exceptions;

/// <summary>
/// A domain exception that carries its own error code and, optionally, a title.
/// </summary>
public class CustomException(string message, string errorCode, string? errorTitle = null) : Exception(message)
{
    public string ErrorCode { get; } = errorCode;

    public string? ErrorTitle { get; } = errorTitle;
}
