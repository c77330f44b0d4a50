/// <summary>
/// Holds the assembly and app version strings as compile-time constants.
/// </summary>
internal class VersionInfo
{
    public const string AssemblyVersionString = "3.4.0.0";
    public const string AppVersionString = "3.4";
}
