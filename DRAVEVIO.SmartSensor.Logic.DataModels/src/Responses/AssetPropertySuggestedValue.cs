/*
 * Pairs a suggested value of any type with the property value requests that relate to it.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using System.Collections.Generic;
    using Requests;

    public class AssetPropertySuggestedValue
    {
        public object Value { get; set; }

        public IList<AssetPropertyValueRequest> RelatedProperties { get; set; }
    }
}
