/*
 * Reads a full set of motor measurements by building five child processors (firmware, battery,
 * nameplate, clock write and trend) into ProcessorTasks and handing them to ProcessorInvoker. Each
 * step's success callback stores its value in one shared response object. OnBegin callbacks raise
 * flow events to this processor's listeners. The trend child gets this instance registered as its
 * listener, so its start and progress callbacks come back here and are re-raised as flow events.
 * After the invoker returns, the response is sent either as OnResult or as OnResultUpToDate.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Processors
{
    /// <summary>
    /// Runs the firmware, battery, nameplate, clock and trend steps in one request. It also acts as
    /// the trend listener so it can forward trend progress to its own listeners.
    /// </summary>
    internal class ReadMeasurementsProcessor : CoMoProcessor<CoMoMeasurementsRequest, CoMoMotorMeasurementsResponse, IReadMeasurementsListener>, IReadTrendListener
    {
        /// <summary>
        /// Holds the caller's request so the SetParameter lambdas of the clock and trend steps can
        /// read it.
        /// </summary>
        private CoMoMeasurementsRequest _request;
        /// <summary>
        /// Shared response that every step's OnSuccess writes its own field into.
        /// </summary>
        private CoMoMotorMeasurementsResponse _result;

        public ReadMeasurementsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            // Created once per instance rather than once per run.
            _result = new CoMoMotorMeasurementsResponse();
        }

        protected override async Task<CoMoMotorMeasurementsResponse> ExecuteAsync(CoMoMeasurementsRequest request)
        {
            // This must be assigned before the tasks are built and invoked, because the
            // SetParameter lambdas read _request only when they are called.
            _request = request;

            // The arguments run firmware, battery, nameplate, clock, trend. Only the battery step
            // ignores every error, and the trend step ignores only NoTrendData.
            await ProcessorInvoker.InvokeAsync(ReadFirmware(), ReadBattery(), ReadNameplate(), WriteTime(), ReadTrend());

            // Sent only after the invoker returns, so listeners see the combined response.
            DispatchResult();

            return _result;
        }

        private ProcessorTask ReadFirmware()
        {
            // Firmware has no OnBegin, so no flow event is raised for this step; the version
            // string is stored as returned.
            return ProcessorTask.New<object, string, IReadFirmwareListener, CoMoError>(new ReadFirmwareProcessor(Transporter)).OnSuccess(result => _result.FirmwareVersion = result);
        }

        /// <summary>
        /// Battery errors are ignored, so a failed battery read leaves BatteryVoltage at its
        /// default and the steps continue.
        /// </summary>
        private ProcessorTask ReadBattery()
        {
            return ProcessorTask.New<object, float, IReadBatteryListener, CoMoError>(new ReadBatteryProcessor(Transporter)).IgnoreAllErrors().OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingBatteryEvent)).OnSuccess(result =>
            {
                _result.BatteryVoltage = result;
                // Besides storing the voltage, the battery value is also forwarded to this
                // processor's listeners as OnBatteryRead.
                Listeners.DispatchEvents(p => p.OnBatteryRead(result));
            });
        }

        private ProcessorTask ReadNameplate()
        {
            return ProcessorTask.New<object, CoMoMotorNameplate, IReadNameplateListener, CoMoError>(new ReadNameplateProcessor(Transporter)).OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingNameplateEvent)).OnSuccess(result => _result.Nameplate = result);
        }

        private ProcessorTask WriteTime()
        {
            // Sends the caller's current time in milliseconds. The step has no OnBegin or
            // OnSuccess, so its bool result is not kept.
            return ProcessorTask.New<long, bool, IWriteTimeListener, CoMoError>(new WriteTimeProcessor(Transporter)).SetParameter(() => _request.CurrentUnixTimeMillis);
        }

        /// <summary>
        /// No trend data since the last measurement is not a failure: Trends stays unset and the
        /// result is reported as up to date.
        /// </summary>
        private ProcessorTask ReadTrend()
        {
            var processor = new ReadTrendProcessor(Transporter);
            // Registering this instance routes the child's trend callbacks into the explicit
            // IReadTrendListener methods below.
            processor.RegisterListener(this);
            // The seconds timestamp is read only when the lambda runs. Any error code other than
            // NoTrendData is not ignored.
            return ProcessorTask.New<int, List<CoMoMotorTrendData>, IReadTrendListener, CoMoError>(processor).SetParameter(() => _request.LastMeasurementUnixTimeSeconds).IgnoreError(error => error.CommandErrorCode == CoMoErrorCode.NoTrendData).OnBegin(() => DispatchState(CoMoReadMeasurementEvents.ReadingTrendEvent)).OnSuccess(result => _result.Trends = result);
        }

        void IReadTrendListener.OnTrendStart(int expectedCount)
        {
            // Re-raised as a flow event, with the expected record count as its payload.
            Listeners.DispatchEvents(p => p.OnEvent(CoMoReadMeasurementEvents.ReadingTrendStartEvent, expectedCount));
        }

        void IReadTrendListener.OnTrendProgress(int current, int total)
        {
            // Packs both numbers into one CoMoTrendProgress payload, e.g. current 3 and total 10.
            Listeners.DispatchEvents(p => p.OnEvent(CoMoReadMeasurementEvents.ReadingTrendProgressEvent, new CoMoTrendProgress { Current = current, Total = total }));
        }

        /// <summary>
        /// Empty: the trend list reaches _result through the task's OnSuccess instead.
        /// </summary>
        void IReadTrendListener.OnTrendEnd(IEnumerable<CoMoMotorTrendData> trends)
        {
        }

        /// <summary>
        /// Empty, like OnFail below: errors of the inner trend processor are not re-raised to this
        /// processor's listeners from here.
        /// </summary>
        void IDeviceCommandListener<CoMoError>.OnError(CoMoError error)
        {
        }

        void IDeviceCommandListener.OnFail(Exception exception)
        {
        }

        private void DispatchState(Core.Connection.Command.FlowEventType eventType)
        {
            // Step-start flow events carry a null payload.
            Listeners.DispatchEvents(p => p.OnEvent(eventType, null));
        }

        /// <summary>
        /// Null or empty trends give OnResultUpToDate. Otherwise OnResult is sent.
        /// </summary>
        private void DispatchResult()
        {
            // Example: a NoTrendData error leaves Trends null, so the null check fails and
            // OnResultUpToDate is sent.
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
