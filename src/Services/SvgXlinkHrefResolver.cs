/*
 * Makes relative xlink:href values in an HTML string absolute by prefixing them with baseUrl. Only
 * double-quoted values are matched.
 */
namespace NxReader.Core.Services;

using System.Text.RegularExpressions;

public static class SvgXlinkHrefResolver
{
    public static string Resolve(string html, string baseUrl)
    {
        // The pattern and the replacement both stop before the closing quote, so the original
        // closing quote stays in place.
        return Regex.Replace(
            html,
            "xlink:href\\s*=\\s*\"([^\"]+)",
            match =>
            {
                string href = match.Groups[1].Value;
                // Absolute, data, root-relative and in-document fragment links are left unchanged.
                if (href.StartsWith('#') ||
                    href.StartsWith("http:", StringComparison.OrdinalIgnoreCase) ||
                    href.StartsWith("https:", StringComparison.OrdinalIgnoreCase) ||
                    href.StartsWith("data:", StringComparison.OrdinalIgnoreCase) ||
                    href.StartsWith('/'))
                {
                    return match.Value;
                }

                // The separator is added only when needed. For example, "OEBPS/img" and "a.png"
                // become "OEBPS/img/a.png", and a trailing slash on baseUrl is not doubled.
                string absolute = baseUrl.EndsWith('/')
                    ? baseUrl + href
                    : baseUrl + "/" + href;
                return $"xlink:href=\"{absolute}";
            });
    }
}
