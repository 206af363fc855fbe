using System.Reflection;
using System.Runtime.InteropServices;
using Quarovan.Standard.Reflection;

[assembly: AssemblyTitle("DAM")]
[assembly: AssemblyDescription("Safety analysis of dikes: piping and macro stability of dike locations")]
[assembly: AssemblyCompany("Quarovan")]
[assembly: AssemblyProduct("Quarovan DAM")]
[assembly: AssemblyCopyright("Copyright © Quarovan")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyPhone("")]
[assembly: AssemblyEmail("")]
[assembly: ComVisible(false)]
[assembly: Guid("5a0e3c2b-7d41-4f7e-9a55-2d6c1b0e8f31")]
[assembly: AssemblyVersion("26.1.1.0")]
[assembly: AssemblyFileVersion("26.1.1.0")]
