/*
 * Thin wrappers over Xamarin.Forms MessagingCenter for messages that carry no payload. A
 * subscriber receives a send only when the sender type and id match, and a non-null source limits
 * delivery to that sender.
 */
using System;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class MessagingUtils
    {
        public static void Send<TSender>(TSender sender, string id) where TSender : class
        {
            MessagingCenter.Send(sender, id);
        }

        public static void Subscribe<TSender>(object subscriber, string id, Action<TSender> callback, TSender source = null) where TSender : class
        {
            MessagingCenter.Subscribe(subscriber, id, callback, source);
        }

        public static void Unsubscribe<TSender>(object subscriber, string id) where TSender : class
        {
            MessagingCenter.Unsubscribe<TSender>(subscriber, id);
        }
    }
}
