using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Resources;

//
// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
//

[assembly: AssemblyTitle("Marias.Game")]
[assembly: AssemblyDescription("New Schafkopf GUI with Drag&Drop")]
[assembly: AssemblyProduct("Marias")]
[assembly: NeutralResourcesLanguage("en-US")]
[assembly: ComVisible(false)]

internal class VersionInfo {
    public const string AssemblyVersionString = "3.4.0.0";
    public const string AppVersionString = "3.4";
}
