/*
 * Reports whether the app currently holds a given Android permission, checked against the
 * application context.
 */
using Android.Content.PM;
using Android.Support.V4.Content;

namespace DRAVEVIO.Connectivity.SDK.Droid.Utils
{
    class PermissionUtils
    {
        public static bool CheckPermission(string permission)
        {
            return PermissionChecker.CheckSelfPermission(Android.App.Application.Context, permission) == Permission.Granted;
        }
    }
}
