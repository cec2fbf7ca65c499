using Newtonsoft.Json.Linq;
using System;

namespace DRAVEVIO.Connectivity.SDK.Core.Connection.Command
{
    /// <summary>
    /// Represents a flow event type.
    /// </summary>
    public class FlowEventType
    {
        /// <summary>
        /// The unique identifier of the flow event type.
        /// </summary>
        public string Identifier { get; internal set; }

        /// <summary>
        /// The type of the payload that can be recieved with this event, if any.
        /// If set to null, no payload is expected.
        /// </summary>
        public Type PayloadType { get; internal set; }

        /// <summary>
        /// Constructs a new flow event type.
        /// </summary>
        /// <param name="identifier">The unique identifier of the flow event type.</param>
        /// <param name="payloadType">The type of the payload that can be strongly type casted to.
        /// If this parameter is missing or set to null, this flow event type will be created as a one expecting none payload.</param>
        public FlowEventType(string identifier, Type payloadType = null)
        {
            // Identifier is kept as given; uniqueness is not checked here.
            Identifier = identifier;
            // A null payload type means the event carries no payload.
            PayloadType = payloadType;
        }
    }
}
