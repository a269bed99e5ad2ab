// Stand-in for the Android host: the launcher's Main (see AppHost).
namespace Android.Host
{
    public static class Program
    {
        public static int Main(string[] args) => AppHost.Run(args);
    }
}
