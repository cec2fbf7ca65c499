/*
 * Android implementation of the platform services the SDK core relies on: it hands out one shared
 * BLE manager, reports which Bluetooth and location permissions are missing, runs async work on
 * the activity's UI thread, caps requested MTU sizes and decrypts AES-encrypted advertisement
 * payloads. The activity given to the constructor is used only for UI-thread dispatch. The BLE
 * manager is static and created lazily on first use, so every instance of this class shares the
 * same one.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Droid.Utils;
using Android.App;
using Android.OS;
using Plugin.BLE.Abstractions.Exceptions;
using System.Security.Cryptography;

namespace DRAVEVIO.Connectivity.SDK.Droid.Native
{
    class PlatformServices : IPlatformServices
    {
        /// <summary>
        /// Upper bound used by ResolveMtuSize; any larger configured request is clamped to this
        /// value.
        /// </summary>
        const int _maxSupportedMtuSize = 512;

        static readonly Lazy<IBleManager> _bleManager = new Lazy<IBleManager>(() => new Mobile.Bluetooth.BleManager());
        Activity _activity;

        public PlatformServices(Activity activity)
        {
            _activity = activity;
        }

        public PlatformType Platform => PlatformType.Android;

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }
        
        public IBleManager ResolveBluetoothLE()
        {
            return _bleManager.Value;
        }
        
        public Core.Model.PermissionsState CheckBluetoothPermissions()
        {
            string[] permissions = new string[] { Android.Manifest.Permission.AccessCoarseLocation,
                         Android.Manifest.Permission.AccessFineLocation,
                         Android.Manifest.Permission.Bluetooth,
                         Android.Manifest.Permission.BluetoothAdmin };

            // Pairs each permission with its grant result and keeps only the names not granted, in
            // the same order as the array above.
            string[] missingPermissions = permissions.Select(p => new { Permission = p, OK = PermissionUtils.CheckPermission(p) })
                                                     .Where(p => !p.OK)
                                                     .Select(p => p.Permission)
                                                     .ToArray();

            if (!missingPermissions.Any())
            {
                return Core.Model.PermissionsState.OK;
            }
            else
            {
                return new Core.Model.PermissionsState(missingPermissions);
            }
        }

        public bool IsBluetoothOn()
        {
            return _bleManager.Value.IsOn;
        }

        public async Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> func)
        {
            T result = default(T);
            var completion = new TaskCompletionSource<bool>();
            Exception exception = null;
            // The lambda is async, so RunOnUiThread returns before func completes; the caller
            // waits on the completion source instead.
            _activity.RunOnUiThread(async () =>
            {
                try
                {
                    result = await func();
                }
                catch(Exception e)
                {
                    exception = e;
                }
                finally
                {
                    // Set in finally so that the awaiting caller resumes whether func succeeds or
                    // throws.
                    completion.TrySetResult(true);
                }
            });

            await completion.Task;
            // A failure captured on the UI thread is rethrown here, on the caller's side.
            if(exception != null)
            {
                throw exception;
            }

            return result;
        }

        public int? ResolveMtuSize(DeviceType deviceType)
        {
            var requestedMtuSize = deviceType.GetConfig().RequestedMtuSize;

            if (!requestedMtuSize.HasValue)
            {
                return null;
            }

            // For example, a request of 600 gives 512 and a request of 247 stays 247.
            return Math.Min(requestedMtuSize.Value, _maxSupportedMtuSize);
        }

        public byte[] DecryptEdwinAdvertisementData(byte[] data, byte[] key)
        {
            using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider())
            {
                aes.KeySize = 128;
                aes.BlockSize = 128;
                aes.Key = key;
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.Zeros;

                var encryptor = aes.CreateDecryptor();
                // Input whose bytes 8 to 15 are all zero is returned unchanged. Otherwise bytes 8
                // to 23 are decrypted as one block, so data must hold at least 24 bytes.
                if (!IsDataValid(data))
                    return data;
                //Device id is encrypted:
                byte[] notEncDevice = encryptor.TransformFinalBlock(data, 8, 16);

                //Copy device crc and device id
                byte[] encDeviceCorr = new byte[16];
                // Builds a second 16-byte block from the first 8 input bytes and the first 8 bytes
                // of the block just decrypted.
                Array.Copy(data, 0, encDeviceCorr, 0, 8);
                Array.Copy(notEncDevice, 0, encDeviceCorr, 8, 8);
                byte[] decryptedAdv = encryptor.TransformFinalBlock(encDeviceCorr, 0, 16);
                // Result layout is the 16 bytes from the second decryption followed by the last 8
                // bytes of the first decryption.
                byte[] decryptedData = new byte[24];
                Array.Copy(decryptedAdv, 0, decryptedData, 0, 16);
                Array.Copy(notEncDevice, 8, decryptedData, 16, 8);
                return decryptedData;
            }
        }
       
        public bool IsReadNotPermittedException(Exception exception)
        {
            // Detection relies only on the message text of a CharacteristicReadException; any
            // other exception type gives false.
            if (exception is CharacteristicReadException cre)
                return cre.Message?.Contains("BluetoothGattCharacteristic.readCharacteristic returned FALSE")==true;
            return false;
        }

        private bool IsDataValid(byte[] data)
        {
            int sum = 0;
            // Bytes are unsigned, so the sum is zero only when all eight bytes are zero.
            for (int i = 8; i < 16; i++)
                sum += data[i];
            if (sum == 0)
                return false;

            return true;
        }
    }
}
