using System;
using System.Reflection;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Contracts
{
    /// <summary>
    /// Identifies type of platform, where SDK is running.
    /// </summary>
    internal enum PlatformType
    {
        /// <summary>
        /// Members take the implicit values 0, 1 and 2 in declaration order. Inserting or
        /// reordering members changes those numbers, which matters wherever a value is stored,
        /// serialized or compared as an integer. IPlatformServices.Platform returns one of these
        /// values.
        /// </summary>
        Android,
        iOS,
        /// <summary>
        /// An implementation for this platform must still provide every IPlatformServices member,
        /// including the permission and Bluetooth checks that BluetoothScanner calls.
        /// </summary>
        GatewayCassia
    }

    /// <summary>
    /// Access to platform-specific implementations and resources.
    /// </summary>
    internal interface IPlatformServices
    {
        /// <summary>
        /// Specifies, what certain platform is used for SDK execution.
        /// </summary>
        PlatformType Platform { get; }

        /// <summary>
        /// Provides access to the platform-dedicated assemblies
        /// </summary>
        /// <returns>Returns an array of assemblies for a certain platform.</returns>
        Assembly[] GetAssemblies();

        /// <summary>
        /// Checks if all the needed manifest permissions are satisfied
        /// </summary>
        PermissionsState CheckBluetoothPermissions();

        /// <summary>
        /// Returns platform-specific implementation of Bluetooth LE manager.
        /// </summary>
        /// <returns>Returns a platform-specific Bluetooth LE instance.</returns>
        IBleManager ResolveBluetoothLE();

        /// <summary>
        /// Indicates if a Bluetooth adapter is ON
        /// </summary>
        /// <returns>True if a Bluetooth adapter is ON</returns>
        bool IsBluetoothOn();

        /// <summary>
        /// Invokes function on main thread.
        /// </summary>
        /// <typeparam name="T">Result type of function</typeparam>
        /// <param name="func">Function to be invoked</param>
        /// <returns>Function result</returns>
        Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> func);

        /// <summary>
        /// Retuns device MTU size. 
        /// </summary>
        /// <returns>Returns device MTU size. Null if devices does not support MTU request.</returns>
        /// <param name="deviceType">Device type. If not recognized returns null</param>
        int? ResolveMtuSize(DeviceType deviceType);

        /// <summary>
        /// Decrypts Edwin advertisement data with the given key.
        /// </summary>
        byte[] DecryptEdwinAdvertisementData(byte[] data, byte[] key);
        
        /// <summary>
        /// Determines is specified exception indicates a read not permitted error.
        /// </summary>
        bool IsReadNotPermittedException(Exception exception);
    }
}
