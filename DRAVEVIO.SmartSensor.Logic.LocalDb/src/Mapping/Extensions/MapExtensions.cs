/*
 * Extends AutoMapper profiles so that properties marked with SerializeAttribute travel as byte
 * arrays. Each mapping direction gets per-member rules that read the same-named source property by
 * reflection and pass it through ByteArraySerializer.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions
{
    public static class MapExtensions
    {
        /// <summary>
        /// With twoWay set, a single call sets up both directions. For example, when only the Db
        /// model marks a byte[] property with Serialize(typeof(X)), the forward map serializes into
        /// it and the reverse map deserializes it as X.
        /// </summary>
        public static IMappingExpression<TSource, TDestination> CreateMapExt<TSource, TDestination>(this Profile profile, bool twoWay = true)
        {
            var creationExpression = profile.CreateMap<TSource, TDestination>();

            CreateSerializationMappings(creationExpression);

            if (twoWay)
            {
                CreateSerializationMappings(creationExpression.ReverseMap());
            }

            return creationExpression;
        }

        private static void CreateSerializationMappings<TSource, TDestination>(IMappingExpression<TSource, TDestination> mapping)
        {
            var srcSerializedProperties = GetPropertiesHaveSerializeAttr<TSource>();



            // Only one side is handled per direction: if the source has marked properties, any
            // marks on the destination are ignored for that map.
            if(srcSerializedProperties.Any())
            {
                foreach (var prop in srcSerializedProperties)
                {
                    var attr = prop.GetCustomAttribute<SerializeAttribute>(); // we know for sure that attribute exists 

                    // Destination members are matched by the marked source property's name, and
                    // the stored bytes are rebuilt as the attribute's Type.
                    mapping.ForMember(prop.Name, config => config.MapFrom(source => Deserialize(source, prop.Name, attr.Type)));
                }
            }
            else
            {
                var destSerializedProperties = GetPropertiesHaveSerializeAttr<TDestination>();

                if (destSerializedProperties.Any())
                {
                    foreach (var prop in destSerializedProperties)
                    {
                        mapping.ForMember(prop.Name, config => config.MapFrom(source => Serialize(source, prop.Name)));
                    }
                }
            }
        }

        private static IEnumerable<PropertyInfo> GetPropertiesHaveSerializeAttr<TSource>()
        {
            return typeof(TSource).GetProperties().Where(p => p.GetCustomAttributes<SerializeAttribute>().Any());
        }

        private static object Serialize<TSource>(TSource source, string propName)
        {
            Type srcType = source.GetType();

            PropertyInfo property = srcType.GetProperty(propName);

            // The property is looked up on the runtime type each time a mapping runs, not once
            // when the map is set up.
            return ByteArraySerializer.Serialize(property.GetValue(source));
        }

        private static object Deserialize<TSource>(TSource source, string propName, Type destinitionType)
        {
            Type srcType = source.GetType();

            PropertyInfo property = srcType.GetProperty(propName);

            // A source value that is not a byte[] reaches the deserializer as null because of the
            // as cast.
            return ByteArraySerializer.Deserialize(property.GetValue(source) as byte[], destinitionType);
        }
    }
}
