using System.Reflection;
using System.Runtime.Versioning;

[assembly: TargetFrameworkAttribute(".NETStandard,Version=v2.0", FrameworkDisplayName = "")]
[assembly: AssemblyCompanyAttribute("Quarovan")]
[assembly: AssemblyCopyrightAttribute("Copyright Quarovan © 2019")]
[assembly: AssemblyTrademarkAttribute("Quarovan")]
[assembly: AssemblyVersionAttribute("26.1.1.36")]
[assembly: AssemblyFileVersionAttribute("26.1.1.36")]
[assembly: AssemblyInformationalVersionAttribute("26.1.1.36")]
[assembly: AssemblyTitleAttribute("Quarovan.MacroStability.CSharpWrapper")]
