/*
 * Keeps reading style settings in one JSON file under the configured data directory, cached in
 * memory. A one-slot semaphore serializes loads and saves. The first load fills the cache from
 * disk or from defaults, and each save replaces the cache before writing the file. SettingsChanged
 * fires only after the semaphore is released, carrying the caller's sender or null, so handlers
 * can call back into the store without waiting on a lock their own caller holds.
 */
using System.Text.Json;
using NxReader.Core.Models;

namespace NxReader.Core.Services;

public sealed class JsonReadingStyleStore : IReadingStyleService
{
    /// <summary>
    /// The same options serve reading, where WriteIndented has no effect.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        WriteIndented = true,
    };

    private readonly string _filePath;
    private ReadingStyleSettings? _cache;
    /// <summary>
    /// SemaphoreSlim is not reentrant, so code holding it calls the Core methods rather than the
    /// public ones.
    /// </summary>
    private readonly SemaphoreSlim _gate = new(1, 1);

    public event Action<object?>? SettingsChanged;

    public JsonReadingStyleStore(NxReaderOptions options)
    {
        _filePath = Path.Combine(options.DataDirectory, "reading-style-settings.json");
    }

    public async Task<ReadingStyleSettings> LoadAsync(CancellationToken ct = default)
    {
        await _gate.WaitAsync(ct);
        try
        {
            return await LoadCoreAsync(ct);
        }
        finally
        {
            _gate.Release();
        }
    }

    public async Task SaveAsync(ReadingStyleSettings settings, CancellationToken ct = default)
    {
        await _gate.WaitAsync(ct);
        try
        {
            // The cache is set before the write. If writing throws, memory holds the new values
            // while the file keeps the old ones, and the exception skips the event.
            _cache = settings;
            await SaveCoreAsync(settings, ct);
        }
        finally
        {
            _gate.Release();
        }

        // With a null sender, handlers cannot tell who saved; the overload below passes a sender
        // through.
        SettingsChanged?.Invoke(null);
    }

    public async Task SaveAsync(ReadingStyleSettings settings, object? sender, CancellationToken ct = default)
    {
        await _gate.WaitAsync(ct);
        try
        {
            _cache = settings;
            await SaveCoreAsync(settings, ct);
        }
        finally
        {
            _gate.Release();
        }

        SettingsChanged?.Invoke(sender);
    }

    private async Task<ReadingStyleSettings> LoadCoreAsync(CancellationToken ct)
    {
        // After the first successful load the file is never read again, so outside edits to it are
        // not picked up.
        if (_cache is not null)
            return _cache;

        if (!File.Exists(_filePath))
        {
            _cache = ReadingStyleSettings.Default;
            return _cache;
        }

        try
        {
            // FileShare.ReadWrite allows the open even if another handle has the file open for
            // writing.
            await using var stream = new FileStream(_filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            // A file holding the JSON literal null deserializes to null and is treated like a
            // missing file.
            var settings = await JsonSerializer.DeserializeAsync<ReadingStyleSettings>(stream, JsonOptions, ct);
            _cache = NormalizeLegacyDefaults(settings ?? ReadingStyleSettings.Default);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Any read or parse failure falls back to the defaults, uncached so a later load reads
            // the file again, and leaves the file on disk untouched. Cancellation reaches the caller.
            return ReadingStyleSettings.Default;
        }

        return _cache;
    }

    private async Task SaveCoreAsync(ReadingStyleSettings settings, CancellationToken ct)
    {
        var dir = Path.GetDirectoryName(_filePath);
        if (!string.IsNullOrWhiteSpace(dir))
            Directory.CreateDirectory(dir);

        // FileMode.Create truncates an existing file, so no bytes of longer earlier content
        // remain.
        await using var stream = new FileStream(_filePath, FileMode.Create, FileAccess.Write, FileShare.Read);
        await JsonSerializer.SerializeAsync(stream, settings, JsonOptions, ct);
    }

    /// <summary>
    /// Turns PinProgressBar on for loaded files that match the old default profile exactly: every
    /// listed style field is null, false or empty, and the scroll mode is "h-paged" in any case.
    /// Already pinned or customized settings pass through unchanged.
    /// </summary>
    private static ReadingStyleSettings NormalizeLegacyDefaults(ReadingStyleSettings settings)
    {
        if (settings.PinProgressBar)
            return settings;

        var isLegacyDefaultProfile =
            settings.FontSizeScale is null &&
            settings.FontFamily is null &&
            settings.LangTagFontFamilyMap.Count == 0 &&
            settings.IsBold == false &&
            settings.IsJustified == false &&
            settings.LineHeight is null &&
            settings.LetterSpacing is null &&
            settings.WordSpacing is null &&
            settings.Theme is null &&
            settings.IsThemeInverted == false &&
            settings.ColumnMode is null &&
            settings.ShowColumnDivider == false &&
            settings.ColumnGapRem is null &&
            settings.MinColumnWidthRem is null &&
            settings.ShowBookPageMode == false &&
            string.Equals(settings.ScrollMode, "h-paged", StringComparison.OrdinalIgnoreCase);

        if (!isLegacyDefaultProfile)
            return settings;

        // The with expression makes a modified copy of the record.
        return settings with { PinProgressBar = true };
    }
}
