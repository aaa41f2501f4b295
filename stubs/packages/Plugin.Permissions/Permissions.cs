// Stand-in for Plugin.Permissions: CrossPermissions.Current grants every permission unless JALVOVAN_DENY_PERMISSIONS=1.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Camera = 1, Photos = 7 }

    public enum PermissionStatus { Denied, Granted = 2 }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}

namespace Plugin.Permissions
{
    public class PermissionsImplementation : IPermissions
    {
        /// <summary>
        /// Each call rereads the environment variable and gives every permission the same status
        /// without a prompt, whereas the plugin asks the user on the device.
        /// </summary>
        static PermissionStatus Status => Environment.GetEnvironmentVariable("JALVOVAN_DENY_PERMISSIONS") == "1" ? PermissionStatus.Denied : PermissionStatus.Granted;

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) => Task.FromResult(Status);

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions)
            {
                results[permission] = Status;
                Console.WriteLine("[permissions] " + permission + " " + results[permission]);
            }
            return Task.FromResult(results);
        }
    }

    public static class CrossPermissions
    {
        static readonly Lazy<IPermissions> implementation = new Lazy<IPermissions>(() => new PermissionsImplementation());
        public static IPermissions Current => implementation.Value;
    }
}
