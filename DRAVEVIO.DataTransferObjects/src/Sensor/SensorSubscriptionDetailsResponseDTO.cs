/*
 * Sensor subscription details on top of SubscriptionBaseDTO: optional start and end dates labelled
 * by Description attributes, and a flag for available subscriptions.
 */
using DRAVEVIO.DataTransferObjects.Subscription;
using System;
using System.ComponentModel;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorSubscriptionDetailsResponseDTO : SubscriptionBaseDTO
    {
        [Description("Subscription Start Date")]
        public DateTime? startDate { get; set; }
        [Description("Subscription End Date")]
        public DateTime? endDate { get; set; }
        public bool hasAvailableSubscriptions { get; set; }
    }
}
