/*
 * Carries a single time value named as UTC.
 */
using System;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
	public class UTCTimeStampResponse
	{
		public DateTime UTCTime { get; set; }
	}
}
