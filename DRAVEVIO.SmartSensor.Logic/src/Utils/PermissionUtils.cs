/*
 * Checks a permission and, if it is not granted, requests it once; when the answer is Denied, a
 * localized popup is shown whose Ok button opens the app settings. The result is true only when
 * the final status is Granted.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
	public static class PermissionUtils
	{
		private static IPopupManager _popup = DependencyService.Get<IPopupManager>();
		private static ILocalization _localization = DependencyService.Get<ILocalization>();

		public static async Task<bool> CheckPermissionAsync(PermissionType permissionType)
		{
			// The cast maps by underlying value, so each PermissionType value must equal the
			// Permission value it stands for.
			var permission = (Permission)permissionType;
			var status = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(permission);
			if (status != PermissionStatus.Granted)
			{
				var results = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(permission);
				//Best practice to always check that the key exists
				if (results.ContainsKey(permission))
				{
					status = results[permission];
					if (status == PermissionStatus.Denied)
					{
						var popupTitle = _localization.GetString("Permission_EnableTitle");
						// The permission's display name is looked up under the key Permission_
						// followed by the enum name.
						var popupMessage = string.Format(_localization.GetString("Permission_EnableMessage"), _localization.GetString($"Permission_{permissionType}"));
						var cancelText = _localization.GetString("Text_Cancel");
						var okText = _localization.GetString("Text_Ok");
						void Popup_OnAction(DialogResult result)
						{
							if (result == DialogResult.Ok)
							{
								Plugin.Permissions.CrossPermissions.Current.OpenAppSettings();
							}
						}

						await _popup.ShowMessageAsync(popupTitle, popupMessage, cancelText, okText, Popup_OnAction);
					}
				}
			}

			return status == PermissionStatus.Granted;
		}
	}
}
