/*
 * Reads a pump sensor's full measurement set over Bluetooth by running a fixed chain of
 * sub-processors and collecting their outputs into one response object. ExecuteAsync stores the
 * request, then hands the task list to ProcessorInvoker; each task's parameter lambda reads the
 * request or values that earlier tasks stored in _result, so the listed order matters. Progress is
 * sent to the registered listeners as flow events. The processor also registers itself with the
 * trend reader to pass on its start and progress callbacks, and at the end it reports either a
 * full result or an up-to-date result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using IReadMeasurementsListener = DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners.IReadMeasurementsListener;
using IReadTrendListener = DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners.IReadTrendListener;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors
{
    internal class ReadMeasurementsProcessor : SmartSensorProcessor<PumpSensorMeasurementsRequest, PumpSensorMeasurementsResponse, IReadMeasurementsListener>, IReadTrendListener
    {
        /// <summary>
        /// Built once in the constructor and filled in place by the task callbacks; ExecuteAsync
        /// returns this same instance.
        /// </summary>
        private readonly PumpSensorMeasurementsResponse _result;
        /// <summary>
        /// Set at the start of ExecuteAsync; the ExecuteIf and SetParameter lambdas read it only
        /// when their task is evaluated.
        /// </summary>
        private PumpSensorMeasurementsRequest _request;

        public ReadMeasurementsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _result = new PumpSensorMeasurementsResponse();
        }

        protected override async Task<PumpSensorMeasurementsResponse> ExecuteAsync(PumpSensorMeasurementsRequest request)
        {
            _request = request;
            // Firmware is read first because the nameplate, trend and on-demand requests copy
            // _result.FirmwareVersion; RestoreNameplate must follow ReadNameplate, since its
            // condition checks the nameplate that was just read.
            await ProcessorInvoker.InvokeAsync(new[]
            {
                ReadFirmware(),
                ReadBattery(),
                ReadNameplate(),
                RestoreNameplate(),
                WriteTime(),
                SelfTest(),
                ReadCumulative(),
                ReadTrend(),
                ReadTrendOnDemand()
            });
            DispatchResult();
            return _result;
        }

        private ProcessorTask ReadFirmware()
        {
            return ProcessorTask.New(new ReadFirmwareProcessor(Transporter))
                .OnSuccess(result => { _result.FirmwareVersion = result; });
        }

        private ProcessorTask ReadBattery()
        {
            // Battery errors are ignored, so a failed battery read still lets the other steps run;
            // BatteryVoltage then keeps its previous value.
            return ProcessorTask.New(new ReadBatteryProcessor(Transporter))
                .IgnoreAllErrors()
                .OnBegin(() => DispatchState(PumpSensorReadMeasurementEvents.ReadingBatteryEvent))
                .OnSuccess(result =>
                {
                    _result.BatteryVoltage = result;
                    Listeners.DispatchEvents(p => p.OnBatteryRead(result));
                });
        }

        private ProcessorTask ReadNameplate()
        {
            return ProcessorTask.New(new ReadNameplateProcessor(Transporter))
                .SetParameter(() => new PumpSensorNameplateReadRequest { FirmwareVersion = _result.FirmwareVersion })
                .OnBegin(() => DispatchState(PumpSensorReadMeasurementEvents.ReadingNameplateEvent))
                .OnSuccess(result => { _result.Nameplate = result; });
        }

        private ProcessorTask RestoreNameplate()
        {
            // Runs only when the sensor reports that no nameplate is set and the caller supplied
            // one to restore; on success the request's model is stored as the result, not data
            // read back from the sensor.
            return ProcessorTask.New(new WriteNameplateProcessor(Transporter))
                .ExecuteIf(() => _result.Nameplate?.NoNameplateSet == true && _request.NameplateToBeRestored != null)
                .SetParameter(() => new PumpSensorNameplateWriteRequest
                {
                    NameplateModel = _request.NameplateToBeRestored,
                    FirmwareVersion = _result.FirmwareVersion
                })
                .OnSuccess(result => { _result.Nameplate = _request.NameplateToBeRestored; });
        }

        private ProcessorTask WriteTime()
        {
            // Sends the caller-supplied current Unix time in milliseconds to the sensor.
            return ProcessorTask.New(new WriteTimeProcessor(Transporter))
                .SetParameter(() => _request.CurrentUnixTimeMillis);
        }

        private ProcessorTask SelfTest()
        {
            // Optional step controlled by IsSelfTestRequired; IsNewSelfTest is passed as its
            // parameter, and errors do not stop the rest of the chain.
            return ProcessorTask.New(new SelfTestProcessor(Transporter))
                .ExecuteIf(() => _request.IsSelfTestRequired)
                .IgnoreAllErrors()
                .SetParameter(() => _request.IsNewSelfTest)
                .OnBegin(() => DispatchState(PumpSensorReadMeasurementEvents.SelfTestEvent))
                .OnSuccess(result =>
                {
                    Listeners.DispatchEvents(p => p.OnSelfTestComplete(result));
                });
        }

        private ProcessorTask ReadCumulative()
        {
            return ProcessorTask.New(new ReadCumulativeProcessor(Transporter))
                .OnSuccess(result => { _result.Cumulative = result; });
        }

        private ProcessorTask ReadTrend()
        {
            // The processor registers itself as a trend listener so that the explicit
            // IReadTrendListener members below can pass trend progress on to this processor's
            // listeners.
            var processor = new ReadTrendProcessor(Transporter);
            processor.RegisterListener(this);
            return ProcessorTask.New(processor)
                .SetParameter(() => new PumpSensorTrendRequest
                {
                    Timestamp = _request.LastMeasurementUnixTimeSeconds,
                    FirmwareVersion = _result.FirmwareVersion
                })
                .IgnoreError(error => error.Code == 308)
                .OnSuccess(result => { _result.Trends = result; });
        }

        private ProcessorTask ReadTrendOnDemand()
        {
            return ProcessorTask.New(new ReadTrendOnDemandProcessor(Transporter))
                .ExecuteIf(() => _request.MeasurementOnDemand &&
                                 (_result.Trends == null || _result.Trends.Count() < 720))
                .SetParameter(() => new PumpSensorTrendOnDemandRequest {FirmwareVersion = _result.FirmwareVersion})
                .OnBegin(() => DispatchState(PumpSensorReadMeasurementEvents.ReadingTrendOnDemandEvent))
                .OnSuccess(result =>
                {
                    if (_result.Trends == null)
                        _result.Trends = new List<PumpSensorTrend>();
                    // Concat adds the single on-demand trend as the last element of the sequence.
                    _result.Trends = _result.Trends.Concat(new[] {result});

                    Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(true));
                })
                .OnError(e => { Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(false)); })
                .OnFail(e => { Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(false)); });
        }

        void IReadTrendListener.OnTrendStart(int expectedCount)
        {
            // Each registered listener must also implement IFlowEventListener, or this cast throws
            // InvalidCastException.
            Listeners.DispatchEvents(p =>
                ((IFlowEventListener) p).OnEvent(PumpSensorReadMeasurementEvents.ReadingTrendStartEvent,
                    expectedCount));
        }

        void IReadTrendListener.OnTrendProgress(PumpSensorTrend trend, int current, int total)
        {
            // Wraps each trend with its position (current of total) into a progress event payload.
            Listeners.DispatchEvents(p =>
                ((IFlowEventListener) p).OnEvent(PumpSensorReadMeasurementEvents.ReadingTrendProgressEvent,
                    new PumpSensorTrendProgress
                    {
                        Trend = trend,
                        Current = current,
                        Total = total
                    }));
        }

        /// <summary>
        /// Final trends are stored through the ReadTrend task's OnSuccess, so this callback has
        /// nothing to do.
        /// </summary>
        void IReadTrendListener.OnTrendEnd(IEnumerable<PumpSensorTrend> trends)
        {
            //// Ignored
        }

        void IDeviceCommandListener<CommandError>.OnError(CommandError error)
        {
            //// Ignored
        }

        void IDeviceCommandListener.OnFail(Exception exception)
        {
            //// Ignored
        }

        private void DispatchState(FlowEventType eventType)
        {
            // State events carry no payload, so null is passed.
            Listeners.DispatchEvents(p => ((IFlowEventListener) p).OnEvent(eventType, null));
        }

        private void DispatchResult()
        {
            // A non-empty trend sequence, whether read normally or on demand, produces OnResult;
            // null or empty produces OnResultUpToDate with the same response object.
            if (_result.Trends?.Any() == true)
                Listeners.DispatchEvents(p => ((IFlowEventListener<PumpSensorMeasurementsResponse>) p).OnResult(_result));
            else
                Listeners.DispatchEvents(p => p.OnResultUpToDate(_result));
        }

        protected override byte CommandType { get; }
    }
}
