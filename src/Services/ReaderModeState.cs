namespace NxReader.Core.Services;

/// <summary>
/// Single source of truth for EPUB reading mode.
/// Replaces the redundant (ReadingMode, WordAnnotationEnabled, EasyReadMode) tri-state.
///
/// ReadingMode: 0=bilingual, 2=paragraphs, 3=translations
/// WordAnnotationEnabled: true = assisted reading (with word-level highlights) is active
/// EasyReadMode (derived, backward-compatible):
///   0=bilingual, 1=bilingual+assisted, 2=paragraphs, 3=translations,
///   4=paragraphs+assisted, 5=translations+assisted
/// </summary>
public class ReaderModeState
{
    /// <summary>
    /// 0=bilingual, 2=paragraphs, 3=translations
    /// </summary>
    public int ReadingMode { get; private set; }

    /// <summary>
    /// True when word-level assisted reading (lexical annotations) is active.
    /// </summary>
    public bool WordAnnotationEnabled { get; private set; }

    /// <summary>
    /// Backward-compatible combined mode value (0-5).
    /// </summary>
    public int EasyReadMode { get; private set; }

    /// <summary>
    /// Create from a legacy EasyReadMode integer value.
    /// </summary>
    public static ReaderModeState FromEasyReadMode(int easyReadMode)
    {
        // An unknown value such as 9 stays in EasyReadMode while the parts fall back to bilingual
        // with no assistance. The three properties disagree until a setter runs.
        var state = new ReaderModeState { EasyReadMode = easyReadMode };
        (state.ReadingMode, state.WordAnnotationEnabled) = easyReadMode switch
        {
            0 => (0, false),
            1 => (0, true),
            2 => (2, false),
            3 => (3, false),
            4 => (2, true),
            5 => (3, true),
            _ => (0, false),
        };
        return state;
    }

    /// <summary>
    /// Set the base reading mode. Recomputes EasyReadMode.
    /// </summary>
    public int SetReadingMode(int mode)
    {
        // A mode other than 0, 2 or 3 is stored as given, but EasyReadMode becomes 0.
        ReadingMode = mode;
        EasyReadMode = ComputeEasyReadMode();
        return EasyReadMode;
    }

    /// <summary>
    /// Toggle word-level assisted reading on/off.
    /// Returns the new EasyReadMode.
    /// </summary>
    public int ToggleWordAnnotation()
    {
        // ReadingMode is kept. From 2 this gives 4, and toggling again returns to 2.
        WordAnnotationEnabled = !WordAnnotationEnabled;
        EasyReadMode = ComputeEasyReadMode();
        return EasyReadMode;
    }

    /// <summary>
    /// This maps 0 to 0 or 1, 2 to 2 or 4, and 3 to 3 or 5 for assistance off or on. It must stay
    /// the inverse of the FromEasyReadMode table.
    /// </summary>
    private int ComputeEasyReadMode() => ReadingMode switch
    {
        0 => WordAnnotationEnabled ? 1 : 0,
        2 => WordAnnotationEnabled ? 4 : 2,
        3 => WordAnnotationEnabled ? 5 : 3,
        _ => 0,
    };

    /// <summary>
    /// Compose an easyReadMode integer from the two independent dimensions.
    /// </summary>
    public static int ComposeEasyReadMode(int readingMode, bool assistedReadingEnabled) => readingMode switch
    {
        0 => assistedReadingEnabled ? 1 : 0,
        2 => assistedReadingEnabled ? 4 : 2,
        3 => assistedReadingEnabled ? 5 : 3,
        _ => 0,
    };

    /// <summary>
    /// Decompose an easyReadMode integer into the base reading mode.
    /// </summary>
    public static int GetReadingMode(int easyReadMode) => easyReadMode switch
    {
        1 => 0,
        4 => 2,
        5 => 3,
        0 or 2 or 3 => easyReadMode,
        _ => 0,
    };

    /// <summary>
    /// Returns whether assisted reading is enabled (with or without overlay).
    /// </summary>
    public static bool IsAssistedReadingEnabled(int easyReadMode) => easyReadMode switch
    {
        1 or 4 => true,
        5 => true,
        _ => false,
    };

    /// <summary>
    /// Returns whether this mode uses the finalized layered transport:
    /// a base content layer plus a separate annotation layer.
    /// Assisted reading no longer mutates the base body into a third transport.
    /// </summary>
    public static bool UsesLayeredAssistedReading(int easyReadMode) =>
        easyReadMode is 4 or 5;

    /// <summary>
    /// Returns the low-level annotation transport mode used for blocks/words data.
    /// UI semantics are now layered, but the transport still exposes render kinds.
    /// Bilingual + assisted is reported as transport mode 1.
    /// </summary>
    public static int GetAnnotationTransportMode(int easyReadMode)
    {
        // 1 is reading mode 0 with assistance, so transport 1. 4 gives 2, 5 gives 3, and 2 gives
        // 2.
        int readingMode = GetReadingMode(easyReadMode);
        bool assistedEnabled = IsAssistedReadingEnabled(easyReadMode);
        return readingMode == 0 && assistedEnabled
            ? 1
            : readingMode;
    }

    /// <summary>
    /// Returns whether the current mode relies on word-overlay transport layers.
    /// This applies to assisted modes whose base mode is not bilingual.
    /// </summary>
    public static bool UsesWordOverlayTransport(int easyReadMode)
    {
        // True only for 4 and 5. Mode 1 is assisted, but its base mode is bilingual.
        return GetReadingMode(easyReadMode) != 0 &&
               IsAssistedReadingEnabled(easyReadMode);
    }

    /// <summary>
    /// Returns the pure base mode independent of whether assisted overlay is enabled.
    /// </summary>
    public static int GetBaseMode(int easyReadMode) => easyReadMode switch
    {
        4 => 2,  // ParagraphsKeywords → Paragraphs
        5 => 3,  // TranslationsKeywords → Translations
        _ => easyReadMode,
    };

    /// <summary>
    /// Returns whether the mode uses keyword annotations (original text replaced by listen layer).
    /// </summary>
    public static bool HasWordOverlay(int easyReadMode) => easyReadMode switch
    {
        4 => true,  // ParagraphsKeywords
        5 => true,  // TranslationsKeywords
        _ => false,
    };

    /// <summary>
    /// Returns true if switching from oldMode to newMode requires a full page reload
    /// (different base modes, neither of them bilingual).
    /// </summary>
    public static bool NeedsFullReset(int oldMode, int newMode)
    {
        // GetBaseMode leaves 1 as 1. So 2 to 3 and 1 to 2 need a reset, while 4 to 2 (both base 2)
        // does not.
        int oldBase = GetBaseMode(oldMode);
        int newBase = GetBaseMode(newMode);
        if (oldBase == newBase)
            return false;
        // A switch to or from plain bilingual (0) never forces a reload.
        if (oldBase == 0 || newBase == 0)
            return false;
        return true;
    }
}
