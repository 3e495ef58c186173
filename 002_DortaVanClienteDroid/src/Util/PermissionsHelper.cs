/*
 * Each check covers two permissions and replaces the shared PermissionsToRequest with those that
 * are not granted, returning true only when none is missing. Because every call overwrites the
 * list, read it right after the check whose result is needed.
 */
using System.Collections.Generic;
using Android;
using Android.App;
using Android.Content.PM;
using AndroidX.Core.Content;

namespace DortaVanCliente.Droid.Util
{
    /// <summary>
    /// Each check leaves in PermissionsToRequest the permissions it found missing, for the
    /// caller's RequestPermissions.
    /// </summary>
    public static class PermissionsHelper
    {
        public static List<string> PermissionsToRequest { get; private set; } = new List<string>();

        public static bool ValidatePermissionsForLocation() => Validate(Manifest.Permission.AccessFineLocation, Manifest.Permission.AccessCoarseLocation);

        public static bool ValidatePermissionsForCamera() => Validate(Manifest.Permission.Camera, Manifest.Permission.WriteExternalStorage);

        public static bool ValidatePermissionsForStorageRw() => Validate(Manifest.Permission.ReadExternalStorage, Manifest.Permission.WriteExternalStorage);

        static bool Validate(params string[] permissions)
        {
            // A new list is made rather than the old one cleared, so a list taken from an earlier
            // call keeps its contents. For example, with the camera granted and write storage
            // denied, the camera check returns false and leaves only WriteExternalStorage.
            PermissionsToRequest = new List<string>();
            foreach (var permission in permissions)
            {
                // Checks against Application.Context, so no activity is needed.
                if (ContextCompat.CheckSelfPermission(Application.Context, permission) != Permission.Granted)
                    PermissionsToRequest.Add(permission);
            }
            return PermissionsToRequest.Count == 0;
        }
    }
}
