/*
 * Extension methods that pass object and sequence mapping to DbMapper, turning any sequence into a
 * List of the target type.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Utils
{
  public static class MapUtils
  {
    public static T Map<T>(this object obj)
    {
      return DbMapper.Map<T>(obj);
    }

    public static List<T> Map<T>(this System.Collections.IEnumerable objs)
    {
      return DbMapper.Map<List<T>>(objs);
    }
  }
}
