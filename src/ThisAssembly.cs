#pragma warning disable

[System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyFileVersion = "1.0.184.12519";
    internal const string AssemblyInformationalVersion = "1.0.184+30e7653a57";
    internal const string AssemblyName = "NxReader.Core";
    internal const string AssemblyTitle = "NxReader.Core";
    internal const string AssemblyVersion = "1.0.0.0";
    internal const string GitCommitId = "30e7653a57195d9fc30e537816f95be2af68e0c7";
    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = false;
    internal const string RootNamespace = "NxReader.Core";
    internal static readonly System.DateTime GitCommitAuthorDate = new System.DateTime(639113680110000000, System.DateTimeKind.Utc);
    internal static readonly System.DateTime GitCommitDate = new System.DateTime(639113680110000000, System.DateTimeKind.Utc);
}
