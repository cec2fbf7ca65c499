/*
 * Holds one shared AutoMapper instance built from every profile in this assembly. Initialize must
 * run before Map, because Map uses the field that only Initialize sets.
 */
using AutoMapper;
using System.Reflection;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping
{
    internal static class DbMapper
    {
        private static IMapper _autoMapper;

        internal static void Initialize()
        {
            _autoMapper = new MapperConfiguration(cfg =>
            {
                Assembly assembly = typeof(DbMapper).GetTypeInfo().Assembly;
                cfg.AddMaps(assembly);

            }).CreateMapper();
        }

        internal static T Map<T>(object obj)
        {
            return _autoMapper.Map<T>(obj);
        }
    }
}
