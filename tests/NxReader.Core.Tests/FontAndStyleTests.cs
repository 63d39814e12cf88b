/*
 * Tests font lists per language and the reading-style settings. Font keys are kept per primary
 * language, saves go through the style service with a change event, and loads read the settings
 * file in the data directory. Each service test builds a provider over a fresh temp directory. A
 * second provider reading that directory then shows the save reached disk.
 */
using Microsoft.Extensions.DependencyInjection;
using NxReader.Core.Models;
using NxReader.Core.Services;

namespace NxReader.Core.Tests;

public class FontAndStyleTests
{
    [Fact]
    public void FontService_ListsPerLanguageAndFallsBackToTheDefaultList()
    {
        IFontService fonts = TestServices.Build().GetRequiredService<IFontService>();
        Assert.Contains(fonts.GetFontFamilyList("zh-CN"), f => f.Key == "宋体");
        // For zh-CN the key 宋体 expands to a full CSS stack.
        Assert.Equal("STSong, \"Songti SC\", SimSun, 宋体, serif", fonts.GetFontFamilyCss("zh-CN", "宋体"));
        // An unknown language falls back to the default list, which holds Georgia.
        Assert.Equal("Georgia", fonts.GetFontFamilyCss("xx-YY", "Georgia"));
        // 宋体 is absent from the default list, so there is no CSS for it.
        Assert.Null(fonts.GetFontFamilyCss("xx-YY", "宋体"));
    }

    [Fact]
    public void FontFamilyKey_IsKeptPerPrimaryLanguage()
    {
        ReadingStyleSettings plain = new() { FontFamily = "Georgia" };
        ReadingStyleSettings withChinese = plain.WithFontFamilyKey("zh-Hans-CN", "楷体");
        // "zh-Hans-CN" and "ZH" share the primary subtag zh, compared without regard to case.
        Assert.Equal("楷体", withChinese.GetFontFamilyKey("ZH"));
        Assert.Equal("Georgia", withChinese.GetFontFamilyKey("en-US"));
        // The original settings are untouched by WithFontFamilyKey.
        Assert.Equal("Georgia", plain.GetFontFamilyKey("zh"));
        // Setting null drops the override, and lookups fall back to FontFamily.
        Assert.Equal("Georgia", withChinese.WithFontFamilyKey("zh", null).GetFontFamilyKey("zh"));
    }

    [Fact]
    public async Task ReadingStyleStore_SavesNotifiesTheSenderAndReloads()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        IReadingStyleService style = TestServices.Build(dir).GetRequiredService<IReadingStyleService>();
        // The "none" sentinel tells "no event" apart from an event whose sender is null.
        object? seen = "none";
        style.SettingsChanged += s => seen = s;
        object sender = new();

        await style.SaveAsync(new ReadingStyleSettings { FontSizeScale = 1.2 }.WithFontFamilyKey("zh", "楷体"), sender);
        // The event passes on the sender object that was given to SaveAsync.
        Assert.Same(sender, seen);

        ReadingStyleSettings loaded = await TestServices.Build(dir).GetRequiredService<IReadingStyleService>().LoadAsync();
        Assert.Equal(1.2, loaded.FontSizeScale);
        Assert.Equal("楷体", loaded.GetFontFamilyKey("zh-CN"));
    }

    /// <summary>
    /// Damaged JSON loads defaults, where the bar is pinned. A false pin saved with h-paged is read
    /// as pinned, while a false pin with another scroll mode stays false.
    /// </summary>
    [Theory]
    [InlineData("{ damaged", true)]
    [InlineData("{\"PinProgressBar\":false,\"ScrollMode\":\"h-paged\"}", true)]
    [InlineData("{\"PinProgressBar\":false,\"ScrollMode\":\"Continuous\"}", false)]
    public async Task ReadingStyleStore_LoadsDefaultsForADamagedFileAndPinsTheLegacyProfile(string file, bool pinned)
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(dir, "reading-style-settings.json"), file);
        ReadingStyleSettings loaded = await TestServices.Build(dir).GetRequiredService<IReadingStyleService>().LoadAsync();
        Assert.Equal(pinned, loaded.PinProgressBar);
    }
}
