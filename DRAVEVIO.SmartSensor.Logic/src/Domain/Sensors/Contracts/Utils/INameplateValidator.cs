/*
 * Contract for validating nameplate models, either all together for a firmware version or one at a
 * time. Problems are reported through an error callback, and a pass or fail result is returned.
 */
using DRAVEVIO.SmartSensor.Logic.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils
{
    /// <summary>
    /// Receives each property key and value produced by CalculateRelevantValuesAsync.
    /// </summary>
    public delegate void RelevantNameplateValueHandler(string propertyKey, string propertyValue);

    public interface INameplateValidator
    {
        Task<bool> ValidateAllAsync(IEnumerable<NameplateModel> nameplates, string fwVersion , Action<string> errorCallback);

        Task<bool> ValidateValueAsync(NameplateModel nameplateModel, Action<string> errorCallback);

        Task CalculateRelevantValuesAsync(NameplateModel nameplateModel, IEnumerable<NameplateModel> nameplates, string fwVersion, RelevantNameplateValueHandler valueHandler);
    }
}
