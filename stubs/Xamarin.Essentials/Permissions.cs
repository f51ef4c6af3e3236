// Stand-in for Xamarin.Essentials Permissions: the device's answer to a permission check or request.
// The device program or a test sets Permissions.StorageRead.Status (default Granted, as on a
// terminal whose user allowed it).
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<T>() where T : BasePermission, new() => new T().CheckStatusAsync();
        public static Task<PermissionStatus> RequestAsync<T>() where T : BasePermission, new() => new T().RequestAsync();

        public abstract class BasePermission
        {
            public abstract Task<PermissionStatus> CheckStatusAsync();
            public abstract Task<PermissionStatus> RequestAsync();
        }

        public class StorageRead : BasePermission
        {
            public static PermissionStatus Status { get; set; } = PermissionStatus.Granted;
            public override Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(Status);
            public override Task<PermissionStatus> RequestAsync() => Task.FromResult(Status);
        }
    }
}
