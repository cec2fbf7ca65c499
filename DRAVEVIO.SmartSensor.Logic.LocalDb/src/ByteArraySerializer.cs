/*
 * Converts objects to UTF-8 JSON bytes and back with Json.NET, returning null for null input
 * instead of throwing. Deserialize logs any failure and returns null, so callers cannot tell bad
 * data from missing data.
 */
using System;
using System.IO;
using System.Text;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb
{
  public static class ByteArraySerializer
  {
    private static readonly ILogger _logger = DependencyService.Get<ILogger>();

    public static byte[] Serialize<T>(T obj)
    {
      if (obj == null)
      {
        return null;
      }

      var ms = JsonConvert.SerializeObject(obj);
      return Encoding.UTF8.GetBytes(ms);
    }

    public static object Deserialize(byte[] data, Type type)
    {
      if (data == null || type == null)
      {
        return null;
      }

      using (var stream = new MemoryStream(data))
      using (var sr = new StreamReader(stream, Encoding.UTF8))
      {
        try
        {
          // A serializer with default settings reads straight from the stream, so no intermediate
          // string is built.
          return JsonSerializer.Create().Deserialize(sr, type);         
        }
        catch (Exception ex)
        {
          _logger.Log($"Error trying to deserialize data into type: {type.Name}\n{ex}", LogLevel.Error);
          return null;
        }
      }
    }
  }
}
