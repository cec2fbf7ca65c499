/*
 * Holds a shaft height property key, its value of any type, and a list of shaft height values as
 * text.
 */
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
	public class ShaftHeight
	{
		public string AssetPropertyType { get; set; }

		public object AssetPropertyValue { get; set; }

		public IList<string> ShaftHeightValues { get; set; }
	}
}
