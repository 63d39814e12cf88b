using Microsoft.Extensions.DependencyInjection;
using NxReader.Core.Contracts;

namespace NxReader.Core.Tests;

/// <summary>
/// Joins the library as a host app does, handing in the example's in-memory progress store.
/// </summary>
internal static class TestServices
{
    public static ServiceProvider Build(string dataDirectory = "") => new ServiceCollection()
        .AddSingleton<IReadProgressStore, InMemoryProgressStore>()
        .AddNxReaderCore(o => o.DataDirectory = dataDirectory)
        .BuildServiceProvider();
}
