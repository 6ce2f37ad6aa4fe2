// Stand-in for .NET's System.IdentityModel.Services (WS-Federation sign-in modules), which Mono lacks: the assembly's version.
[assembly: System.Reflection.AssemblyVersion("4.0.0.0")]
