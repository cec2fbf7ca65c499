/*
 * Base class for Edwin Bluetooth processors that turns transport-level permission and
 * characteristic failures into EdwinError events. On a permission denial, the
 * HandlePermissionDenied hook runs first, and a Permission error is raised only if the hook
 * returns false. A missing characteristic always raises CharacteristicNotFound.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Edwin.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base
{
    /// <summary>
    /// Listeners must be IEdwinProcessorListener, the transporter is Bluetooth and errors are
    /// EdwinError.
    /// </summary>
    internal abstract class EdwinProcessor<TInput, TOutput, TListener> : ProcessorBase<TInput, TOutput, TListener, BluetoothTransporter, EdwinError>, IDataReceivedDispatcher
          where TListener : IEdwinProcessorListener
    {
        public EdwinProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }
        #region IDataReceivedDispatcher

        public bool PermissionDenied()
        {
            if (!HandlePermissionDenied())
            {
                ThrowErrorEvents(
                    new EdwinError(
                        EdwinErrorType.Permission
                    )
                );
            }

            // Returns false whether or not the subclass handled the denial.
            return false;
        }

        public bool CharacteristicNotFound()
        {
            ThrowErrorEvents(
                new EdwinError(
                    EdwinErrorType.CharacteristicNotFound
                )
            );

            return false;
        }

        #endregion

        #region Handle Error

        /// <summary>
        /// when permission is denied, first this method will be called
        /// </summary>
        /// <returns>true for handle, false for not handle</returns>
        protected virtual bool HandlePermissionDenied()
        {
            // The default returns false, so any subclass that does not override this raises the
            // Permission error.
            return false;
        }

        #endregion

    }
}
