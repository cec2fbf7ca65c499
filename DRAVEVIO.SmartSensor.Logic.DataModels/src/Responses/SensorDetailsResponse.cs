/*
 * Describes one sensor's hardware, firmware, commissioning date, features, properties and
 * subscription. Only Hardware and Subscription go through the inherited Get and Set keyed by their
 * names. The other members are plain auto-properties outside the dictionary.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;
using System.Collections.Generic;
using System;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
	public class SensorDetailsResponse : ObservableDictionary
	{
		public string SensorIdentifier { get; set; }
		public HardwareRevisionResponse Hardware
		{
			get => Get<HardwareRevisionResponse>(nameof(Hardware));
			set => Set(value, nameof(Hardware));
		}
		public string FirmwareVersion { get; set; }
		public DateTime? CommissioningDate { get; set; }

		public List<SensorFeatureValueRequest> Features { get; set; }

		public List<SensorPropertyValueResponse> Properties { get; set; }

        public SensorSubscriptionDetailsResponse Subscription {
			get => Get<SensorSubscriptionDetailsResponse>(nameof(Subscription));
			set => Set(value, nameof(Subscription));
		}
	}
}
