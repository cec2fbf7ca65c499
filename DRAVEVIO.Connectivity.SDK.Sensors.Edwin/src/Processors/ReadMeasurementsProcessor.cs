/*
 * Runs a full measurement session by passing ProcessorInvoker, in order, a list of sub-processor
 * tasks: read firmware, set the device clock, optional self-test, optional on-demand trigger, read
 * trends, then an optional fault-detection settings read followed by a write. Each task's
 * callbacks write into the shared _request, _result and _edwinSettings fields. Parameters and
 * conditions are lambdas evaluated when a task runs, so later steps see what earlier ones stored.
 * Progress stages, trend progress and results are forwarded to IReadMeasurementsListener
 * listeners.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class ReadMeasurementsProcessor : EdwinProcessor<EdwinMeasurementRequest, EdwinMeasurementResponse, IReadMeasurementsListener>, IReadTrendListener, IDeviceCommandListener<EdwinError>
    {
        /// <summary>
        /// Created once in the constructor and never reset by ExecuteAsync, so values from an
        /// earlier run stay until a step overwrites them.
        /// </summary>
        private readonly EdwinMeasurementResponse _result;

        private EdwinMeasurementRequest _request;

        /// <summary>
        /// Non-null only after a successful settings read, and that non-null value is what enables
        /// the write step.
        /// </summary>
        private EdwinSettings _edwinSettings;

        public ReadMeasurementsProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
            _result = new EdwinMeasurementResponse();
        }

        protected override async Task<EdwinMeasurementResponse> ExecuteAsync(EdwinMeasurementRequest request)
        {
            _request = request;
            // Cleared on each run so the write step cannot reuse settings read in an earlier run.
            _edwinSettings = null;

            // Order matters here. ReadTrend receives the request after ReadFirmware has stored the
            // firmware version in it, and WriteFaultDetectionConfig needs the settings captured by
            // ReadFaultDetectionConfig.
            await ProcessorInvoker.InvokeAsync(
                ReadFirmware(),
                WriteTime(),
                SelfTest(),
                ReadTrendOnDemand(),
                ReadTrend(),
                ReadFaultDetectionConfig(),
                WriteFaultDetectionConfig()
                );

            return _result;
        }

        private ProcessorTask ReadFirmware()
        {
            return ProcessorTask
                .New<object, string, IReadFirmwareRevisionListener, EdwinError>(
                    new ReadFirmwareRevisionProcessor(Transporter))
                    .OnBegin(() => DispatchState(EdwinEvents.ReadingFirmwareEvent))
                    .OnSuccess((result) =>
                    {
                        // Stored in the request as well as the response, because the request is
                        // passed to the trend read as an EdwinTrendRequest.
                        _request.FirmwareVersion = result;
                        _result.FirmwareVersion = result;
                    })
                    .OnError((error) =>
                    {
                        // Any firmware read error is reported as FirmwareCouldNotBeRead instead of
                        // the sub-processor's own error.
                        ThrowErrorEvents(
                            new EdwinError(EdwinErrorType.FirmwareCouldNotBeRead)
                        );
                    });
        }

        private ProcessorTask WriteTime()
        {
            return ProcessorTask
                .New<long, bool, IWriteTimeListener, EdwinError>(
                    new WriteTimeProcessor(Transporter))
                    .SetParameter(() => _request.CurrentTimestamp)
                    .OnBegin(() => DispatchState(EdwinEvents.WriteTimeEvent));
        }

        private ProcessorTask SelfTest()
        {
            return ProcessorTask
                .New<object, EdwinSelfTestData, IReadSelfTestListener, EdwinError>(
                    new ReadSelfTestProcessor(Transporter))
                .ExecuteIf(() => _request.IsSelfTestRequired)
                .IgnoreAllErrors()
                .OnBegin(() => DispatchState(EdwinEvents.SelfTestEvent))
                .OnSuccess((result) =>
                {
                    _result.SelfTest = result;

                    Listeners.DispatchEvents(p =>
                    {
                        p.OnSelfTestComplete(result);
                    });
                });
        }

        private ProcessorTask ReadTrendOnDemand()
        {
            
            // Runs only when MeasurementOnDemand is true and sends a time write whose value is 0.
            // Listeners get true on success and false on either an error or a failure.
            return ProcessorTask
                .New<long, bool, IWriteTimeListener, EdwinError>(
                    new WriteTimeProcessor(Transporter))
                .ExecuteIf(
                    () => _request.MeasurementOnDemand
                )
                .SetParameter(() => 0L)
                .OnSuccess((r) =>
                {
                    Listeners.DispatchEvents(p =>
                    {
                        p.OnReadTrendOnDemandComplete(true);
                    });
                })
                .OnError((e) =>
                {
                    Listeners.DispatchEvents(p =>
                    {
                        p.OnReadTrendOnDemandComplete(false);
                    });
                })
                .OnFail((e) =>
                {
                    Listeners.DispatchEvents(p =>
                    {
                        p.OnReadTrendOnDemandComplete(false);
                    });
                })
                .DelayAfter(TimeSpan.FromSeconds(2));
        }

        private ProcessorTask ReadTrend()
        {
            // The trend processor reports back to this class through IReadTrendListener, and this
            // class forwards each trend to the measurement listeners.
            IReadTrendListener listener = this;
            var processor = new ReadTrendProcessor(Transporter);
            processor.RegisterListener(listener);

                return ProcessorTask
                .New<EdwinTrendRequest, List<EdwinTrend>, IReadTrendListener, EdwinError>(processor)
                .SetParameter(() => _request)
                .OnBegin(() => DispatchState(EdwinEvents.ReadingTrendEvent))
                .OnSuccess((result) =>
                {
                    // Replaces the list created in the constructor with the list that was read.
                    _result.TrendList = result;

                    Listeners.DispatchEvents(p =>
                    {
                        // OnResult receives the whole response right after the trend read, before
                        // either fault-detection step runs.
                        p.OnResult(_result);
                    });
                });
        }

        private ProcessorTask ReadFaultDetectionConfig()
        {
            return ProcessorTask.New<object, EdwinSettings, IReadSettingsListener, EdwinError>(
                new ReadSettingsProcessor(Transporter))
                .ExecuteIf(() => _request.FaultDetectionConfig != null)
                .IgnoreAllErrors()
                .OnBegin(() => DispatchState(EdwinEvents.FaultDetectionConfigurationEvent))
                .OnSuccess((EdwinSettings result) =>
                {
                    // Keeps the settings read from the device but overwrites five bearing fields
                    // from the request, so the write sends the device settings plus the new
                    // geometry. ContactAngle maps onto CupAngle.
                    _edwinSettings = result;
                    _edwinSettings.RollerDiameter = _request.FaultDetectionConfig.RollerDiameter;
                    _edwinSettings.PitchDiameter = _request.FaultDetectionConfig.PitchDiameter;
                    _edwinSettings.CupAngle = _request.FaultDetectionConfig.ContactAngle;
                    _edwinSettings.NoOfRollers = _request.FaultDetectionConfig.NoOfRollers;
                    _edwinSettings.Speed = _request.FaultDetectionConfig.Speed;
                });
        }

        private ProcessorTask WriteFaultDetectionConfig()
        {
            return ProcessorTask.New<EdwinSettings, bool, IWriteSettingsListener, EdwinError>(
                new WriteSettingsProcessor(Transporter))
                .ExecuteIf(() => _edwinSettings != null)
                .IgnoreAllErrors()
                .SetParameter(() => _edwinSettings)
                .OnSuccess((result) =>
                {
                    Listeners.DispatchEvents(p =>
                    {
                        p.OnFaultDetectionConfigured();
                    });
                });
        }

        /// <summary>
        /// Forwards each trend and its count to the measurement listeners as it arrives.
        /// </summary>
        void IReadTrendListener.OnTrendProgress(EdwinTrend trend, int count)
        {
            Listeners.DispatchEvents(p =>
            {
                p.OnTrendProgress(trend, count);
            });
        }

        /// <summary>
        /// Does nothing, because the trend list reaches _result through the ReadTrend task's
        /// OnSuccess.
        /// </summary>
        void IReadTrendListener.OnTrendEnd(List<EdwinTrend> trends)
        {
        }

        /// <summary>
        /// Does nothing, so trend processor errors are not forwarded through this listener.
        /// </summary>
        void IDeviceCommandListener<EdwinError>.OnError(EdwinError error)
        {
        }

        void IDeviceCommandListener.OnFail(Exception exception)
        {
        }

        /// <summary>
        /// Wraps a stage event in a dispatch to the registered listeners.
        /// </summary>
        private void DispatchState(FlowEventType eventType)
        {
            Listeners.DispatchEvents(p =>
            {
                p.OnEvent(eventType);
            });
        }
    }
}
