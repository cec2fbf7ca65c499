/*
 * Reads a pump sensor's measurements in one run. ExecuteAsync stores the request, then hands
 * ProcessorInvoker five sub-processor tasks: firmware, battery, nameplate, clock write and trend
 * history. The success callbacks of the firmware, battery, nameplate and trend tasks each fill a
 * field of the shared _result. Listeners get state events when the battery, nameplate and trend
 * tasks begin, a battery event when the voltage arrives, and trend start and progress events
 * relayed through this class's IReadTrendListener implementation. After all tasks are awaited,
 * DispatchResult chooses between a full result and an up-to-date notice, depending on whether any
 * trends were collected.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Processors
{
    internal class ReadMeasurementsProcessor : CoMoProcessor<CoMoMeasurementsRequest, CoMoPumpMeasurementsResponse, IReadMeasurementsListener>, IReadTrendListener
    {
        /// <summary>
        /// Kept so that the SetParameter lambdas of the time and trend tasks can read request
        /// values at the moment those tasks run.
        /// </summary>
        private CoMoMeasurementsRequest _request;
        /// <summary>
        /// Created once in the constructor, and each task's OnSuccess callback writes one property
        /// into it.
        /// </summary>
        private CoMoPumpMeasurementsResponse _result;

        public ReadMeasurementsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _result = new CoMoPumpMeasurementsResponse();
        }

        protected override async Task<CoMoPumpMeasurementsResponse> ExecuteAsync(CoMoMeasurementsRequest request)
        {
            // Must be assigned before the tasks are invoked, because WriteTime and ReadTrend read
            // it through deferred lambdas.
            _request = request;

            await ProcessorInvoker.InvokeAsync(ReadFirmware(), ReadBattery(), ReadNameplate(), WriteTime(), ReadTrend());

            DispatchResult();

            return _result;
        }

        private ProcessorTask ReadFirmware()
        {
            return ProcessorTask.New<object, string, IReadFirmwareListener, CoMoError>(new ReadFirmwareProcessor(Transporter)).OnSuccess(result => _result.FirmwareVersion = result);
        }

        private ProcessorTask ReadBattery()
        {
            // Only this task carries IgnoreAllErrors; the firmware, nameplate and time tasks set
            // no error filter, and the trend task filters only NoTrendData.
            return ProcessorTask.New<object, float, IReadBatteryListener, CoMoError>(new ReadBatteryProcessor(Transporter)).IgnoreAllErrors().OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingBatteryEvent)).OnSuccess(result =>
            {
                _result.BatteryVoltage = result;
                Listeners.DispatchEvents(p => p.OnBatteryRead(result));
            });
        }

        private ProcessorTask ReadNameplate()
        {
            return ProcessorTask.New<object, CoMoPumpNameplate, IReadNameplateListener, CoMoError>(new ReadNameplateProcessor(Transporter)).OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingNameplateEvent)).OnSuccess(result => _result.Nameplate = result);
        }

        private ProcessorTask WriteTime()
        {
            // Sends the caller's current time in Unix milliseconds; no OnSuccess is attached, so
            // the bool result never reaches _result.
            return ProcessorTask.New<long, bool, IWriteTimeListener, CoMoError>(new WriteTimeProcessor(Transporter)).SetParameter(() => _request.CurrentUnixTimeMillis);
        }

        private ProcessorTask ReadTrend()
        {
            var processor = new ReadTrendProcessor(Transporter);
            // Registering this instance routes the trend processor's start and progress callbacks
            // into the listener events below.
            processor.RegisterListener(this);
            // A NoTrendData error is treated as a non-failure, so Trends stays unset and the result
            // is reported as up to date.
            return ProcessorTask.New<int, List<CoMoPumpTrendData>, IReadTrendListener, CoMoError>(processor).SetParameter(() => _request.LastMeasurementUnixTimeSeconds).IgnoreError(error => error.CommandErrorCode == CoMoErrorCode.NoTrendData).OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingTrendEvent)).OnSuccess(result =>
            {
                _result.Trends = result;
            });
        }

        void IReadTrendListener.OnTrendStart(int expectedCount)
        {
            Listeners.DispatchEvents(p => p.OnEvent(CoMoReadMeasurementEvents.ReadingTrendStartEvent, expectedCount));
        }

        void IReadTrendListener.OnTrendProgress(int current, int total)
        {
            // Progress is packed into a CoMoTrendProgress payload, so 3 of 10 becomes Current = 3,
            // Total = 10.
            Listeners.DispatchEvents(p => p.OnEvent(CoMoReadMeasurementEvents.ReadingTrendProgressEvent, new CoMoTrendProgress { Current = current, Total = total }));
        }

        void IReadTrendListener.OnTrendEnd(IEnumerable<CoMoPumpTrendData> trends)
        {
        }

        void IDeviceCommandListener<CoMoError>.OnError(CoMoError error)
        {
        }

        void IDeviceCommandListener.OnFail(Exception exception)
        {
        }

        private void DispatchState(Core.Connection.Command.FlowEventType eventType)
        {
            // State events carry no payload, so null is passed as the event data.
            Listeners.DispatchEvents(p => p.OnEvent(eventType, null));
        }

        private void DispatchResult()
        {
            // An empty list is treated like null, so a trend read that returns zero records still
            // ends in OnResultUpToDate.
            if (_result.Trends != null && _result.Trends.Any())
            {
                Listeners.DispatchEvents(p => p.OnResult(_result));
            }
            else
            {
                Listeners.DispatchEvents(p => p.OnResultUpToDate(_result));
            }
        }
    }
}
