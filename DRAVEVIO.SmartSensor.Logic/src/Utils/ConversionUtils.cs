/*
 * Converts a measured value between unit standards. The temperature group, with ID 4, uses the
 * Fahrenheit–Celsius formulas, and every other group scales by the conversion rate of a unit
 * listed in the group. If the group is null, or the standards match, the value comes back
 * unchanged. It also comes back unchanged if no matching unit or a zero rate is found.
 */
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
   public static class ConversionUtils
   {
      private const int TemperatureUnitGroupId = 4;

      public static double ConvertValue(
         double value,
         MeasurementUnitStandard targetStandard,
         MeasurementUnitStandard sourceStandard,
         MeasurementUnitGroupResponse unitGroup)
      {
         if (unitGroup != null)
         {
            if (unitGroup.MeasurementUnitGroupID == TemperatureUnitGroupId)
               return ConvertTemperatureValue(value, targetStandard, sourceStandard);
            return ConvertValueByRate(value, targetStandard, sourceStandard, unitGroup);
         }

         return value;
      }

      private static double ConvertValueByRate(
         double value,
         MeasurementUnitStandard targetStandard,
         MeasurementUnitStandard sourceStandard,
         MeasurementUnitGroupResponse unitGroup)
      {
         if (sourceStandard == targetStandard)
            return value;

         // From Metric, the value is divided by the target unit's rate; otherwise it is multiplied
         // by the source unit's rate. With rate 2.54, metric 10 becomes 10/2.54 ≈ 3.94, and 3.94 ×
         // 2.54 ≈ 10.
         if (sourceStandard == MeasurementUnitStandard.Metric)
         {
            var si = unitGroup?.MeasurementUnits?.FirstOrDefault(
               p => p.MeasurementUnitStandard == targetStandard);
            if (si != null)
            {
               if (si.MeasurementUnitConversionRate != 0)
                  return value / (double)si.MeasurementUnitConversionRate;
            }
         }
         else
         {
            var source = unitGroup?.MeasurementUnits?.FirstOrDefault(
               p => p.MeasurementUnitStandard == sourceStandard);
            if (source != null)
            {
               if (source.MeasurementUnitConversionRate != 0)
                  return value * (double)source.MeasurementUnitConversionRate;
            }
         }

         return value;
      }

      private static double ConvertTemperatureValue(
         double value,
         MeasurementUnitStandard targetStandard,
         MeasurementUnitStandard sourceStandard)
      {
         if (sourceStandard == targetStandard)
            return value;

         // The value is treated as Fahrenheit when the target is Metric: 212 becomes (212−32)×5/9
         // = 100, and 100 converts back to 212.
         if (targetStandard == MeasurementUnitStandard.Metric)
            return (value - 32) * 5 / 9;
         return (value * 9 / 5) + 32;
      }
   }
}
