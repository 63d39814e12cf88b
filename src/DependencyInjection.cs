/*
 * Registers the reader core services as singletons. They all share one options object, which is
 * created and configured here before any service is built; the reading style store reads its data
 * directory from it.
 */
using Microsoft.Extensions.DependencyInjection;
using NxReader.Core.Services;

namespace NxReader.Core;

public static class DependencyInjection
{
    public static IServiceCollection AddNxReaderCore(this IServiceCollection services, Action<NxReaderOptions>? configure = null)
    {
        var options = new NxReaderOptions();
        configure?.Invoke(options);
        services.AddSingleton(options);
        services.AddSingleton<IReadProgressService, ReadProgressService>();
        services.AddSingleton<IReadingStyleService, JsonReadingStyleStore>();
        services.AddSingleton<IFontService, FontService>();
        return services;
    }
}
