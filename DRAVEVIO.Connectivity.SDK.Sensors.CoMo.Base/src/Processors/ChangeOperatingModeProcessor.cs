/*
 * Switches the sensor's operating mode by writing one request to the operational-config
 * characteristic, then notifying IChangeOperatingModeListener subscribers. ExecuteAsync does the
 * whole job: it builds the request, awaits the write, dispatches the event and returns true. No
 * reply from the sensor is read.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

using DRAVEVIO.Connectivity.SDK.Core.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class ChangeOperatingModeProcessor : CoMoProcessor<CoMoOperatingMode, bool, IChangeOperatingModeListener>
    {
        public ChangeOperatingModeProcessor(BluetoothTransporter transporter)
            : base(transporter)
        { }

        protected override async Task<bool> ExecuteAsync(CoMoOperatingMode mode)
        {
            // No payload array is given here; the requested mode goes into the request as the byte
            // after the OperationalMode header byte.
            byte[] request = CoMoRequestFactory.BuildWriteRequest((byte[])null, (byte)HeaderReservedByte.OperationalMode,(byte)mode);
            BluetoothAddress transmissionAddress = new BluetoothAddress(Services.Configuration, Characteristics.OperationalConfig);
            // If the write throws, the exception leaves ExecuteAsync before listeners are
            // notified, so OnOperatingModeChanged fires only after a completed write.
            await Transporter.WriteToCharacteristicAsync(transmissionAddress, request);
			Listeners.DispatchEvents(p => p.OnOperatingModeChanged());
			return true;
        }

    }
}
