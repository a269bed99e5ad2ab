using System.Reflection;

[assembly: AssemblyVersion("4.7.0.40326")]
