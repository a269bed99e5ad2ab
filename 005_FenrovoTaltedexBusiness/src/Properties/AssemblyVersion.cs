using System.Reflection;

// The application's version (ConfigurationService.ApplicationVersion reads this assembly's
// version); it follows the manifest's versionName.
[assembly: AssemblyVersion("1.0.0.0")]
