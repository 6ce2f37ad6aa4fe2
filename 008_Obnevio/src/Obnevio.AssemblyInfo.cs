using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

[assembly: AssemblyVersion("10.3.0.0")]
[assembly: AssemblyFileVersion("10.3.0.0")]
[assembly: AssemblyInformationalVersion("10.3.0.0")]
[assembly: AssemblyCopyright("Copyright (C) Obnevio 2017")]
[assembly: AssemblyProduct("Obnevio Office Integration")]
[assembly: NeutralResourcesLanguage("en")]
[assembly: SecurityRules(SecurityRuleSet.Level1, SkipVerificationInFullTrust=true)]
[assembly: ComVisible(false)]
[assembly: TypeLibVersion(1, 0)]
