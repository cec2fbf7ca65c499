/*
 * Describes a sensor subscription's kind, period and level.
 */
using System;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
	public class SensorSubscriptionDetailsResponse
	{
        const int ExpiringDay = 30;

        public bool IsBasicSubscription { get; set; }

		public bool IsTrialSubscription { get; set; }

		public DateTime StartDate { get; set; }

		public DateTime EndDate { get; set; }

		public SubscriptionLevel SubscriptionLevel { get; set; }

		public bool HasAvailableSubscriptions { get; set; }

		/// <summary>
		/// Days truncates, so 29 days 23 hours left gives true and 30 days 5 hours gives false; an
		/// ended subscription goes negative and is true. EndDate must be UTC, since subtraction
		/// ignores DateTime.Kind.
		/// </summary>
		public bool IsExpiring => (EndDate - DateTime.UtcNow).Days < ExpiringDay;
	}
}
