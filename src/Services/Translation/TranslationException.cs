/*
 * Exception that carries a Kind string alongside its message.
 */
namespace NxReader.Core.Services.Translation;

public class TranslationException(string kind, string message) : Exception(message)
{
    public string Kind { get; } = kind;
}
