// Stand-in for Xamarin.Essentials AppInfo and VersionTracking: the installed package's version name
// and version code. On the device they come from the package; here the device program or a test
// sets them (properties below), else the environment variables TELROTRA_APP_VERSION /
// TELROTRA_APP_BUILD, else "1.0" / "1".
using System;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        static string version;
        public static string VersionString
        {
            get => version ?? Environment.GetEnvironmentVariable("TELROTRA_APP_VERSION") ?? "1.0";
            set => version = value;
        }
    }

    public static class VersionTracking
    {
        static string build;
        public static string CurrentBuild
        {
            get => build ?? Environment.GetEnvironmentVariable("TELROTRA_APP_BUILD") ?? "1";
            set => build = value;
        }
    }
}
