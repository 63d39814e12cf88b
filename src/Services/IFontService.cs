namespace NxReader.Core.Services;

/// <summary>
/// Provides font family options per language for the settings UI.
/// </summary>
public interface IFontService
{
    /// <summary>Get available font list for a given language tag (zh, en, ja, ko, etc.).</summary>
    /// <returns>List of (displayName, fontKey) pairs.</returns>
    List<KeyValuePair<string, string>> GetFontFamilyList(string langTag);

    /// <summary>Resolve the actual font-family CSS value from a font key.</summary>
    /// <returns>CSS font-family string, or empty string if key is empty / not found.</returns>
    string GetFontFamilyCss(string langTag, string key);
}
