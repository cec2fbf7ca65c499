using DRAVEVIO.SmartSensor.Logic.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Logic.Network.Service.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using AutoMapper;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
	/// <summary>
	/// Provides all the methods of Firmware Related api's calling
	/// </summary>
	public class FirmwareApi : BaseApi<IFirmwareApi>
	{
		/// <summary>
		/// Gets the firmware details.
		/// </summary>
		/// <returns>The firmware details.</returns>
		/// <param name="firmwareID">firmware identifier.</param>
		public static IApiCall<FirmwareDetailsResponse> GetFirmwareDetail(int firmwareID)
		{
			// The call is wrapped in CreateApiCall, so nothing reaches the server until the
			// returned call is run.
			return CreateApiCall(async () => Map<FirmwareDetailsResponse>(await Api.GetFirmwareDetailAsync(firmwareID)));
		}

		/// <summary>
		/// Gets the firmware list.
		/// </summary>
		/// <returns>The firmware list.</returns>
		/// <param name="sensorType">Sensor type.</param>
		public static IApiCall<List<FirmwareResponse>> GetFirmwareList(SensorType sensorType)
		{
			// The enum is sent as its integer value, so SensorType members must keep the numbering
			// the server uses.
			return CreateApiCall(async () => Map<List<FirmwareResponse>>(await Api.GetFirmwareListAsync((int)sensorType)));
		}

		/// <summary>
		/// Gets the firmware file.
		/// </summary>
		/// <returns>The firmware file.</returns>
		/// <param name="firmwareId">Firmware identifier.</param>
		public static IApiCall<FirmwareFileResponse> GetFirmwareFile(int firmwareId)
		{
			return CreateApiCall(async () =>
			{
				// Map runs first and FirmwareId is set afterwards, so the requested id always wins
				// over any value the mapper copied from the response.
				var result = Map<FirmwareFileResponse>(await Api.GetFirmwareFileAsync(firmwareId));
				result.FirmwareId = firmwareId;
				return result;
			});
		}

		/// <summary>
		/// Supplies the mappings Map uses for this API's responses; a response type with no entry
		/// in FirmwareApiProfile cannot be mapped.
		/// </summary>
		protected override AutoMapper.Profile ProvideMapProfile()
		{
			return new FirmwareApiProfile();
		}
    }

}
