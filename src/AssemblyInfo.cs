using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("Utah.Framework")]
[assembly: AssemblyProduct("Output View 1.4")]
[assembly: InternalsVisibleTo("Utah.Framework.Tests")]
