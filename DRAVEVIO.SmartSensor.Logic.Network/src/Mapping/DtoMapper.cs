/*
 * Holds one process-wide AutoMapper instance built from every mapping profile in this assembly;
 * Initialize must run before any Map call, since all helpers read the same static field.
 */
using AutoMapper;
using AutoMapper.Internal;
using System.Linq;
using System.Reflection;

namespace DRAVEVIO.SmartSensor.Logic.Network.Mapping
{
    public static class DtoMapper
    {
        private static IMapper _autoMapper;

        internal static void Initialize()
        {
            var config = new MapperConfiguration(cfg =>
            {
                var assembly = typeof(DtoMapper).GetTypeInfo().Assembly;
                cfg.AddMaps(assembly);
            });
            _autoMapper = config.CreateMapper();
        }

        internal static T Map<T>(object obj)
        {
            return _autoMapper.Map<T>(obj);
        }

        /// <summary>
        /// Maps to the destination named by the first type map whose source type is exactly the
        /// object's runtime type; null input, or a type with no map, is returned as is.
        /// </summary>
        internal static object Map(object obj)
        {
            if (obj != null)
            {
                var sourceType = obj.GetType();
                var destType = _autoMapper
                    .ConfigurationProvider?
                    .Internal()
                    .GetAllTypeMaps()?
                    .FirstOrDefault(p => p.SourceType == sourceType)?.DestinationType;
                if (destType != null)
                {
                    return _autoMapper.Map(obj, sourceType, destType);
                }
            }
            return obj;
        }

        /// <summary>
        /// Fills an existing destination in place and does nothing if either argument is null.
        /// </summary>
        public static void Map<TSource, TDestination>(TSource source, TDestination destination)
        {
            if (source != null && destination != null)
            {
                _autoMapper.Map(source, destination);
            }
        }
    }
}
