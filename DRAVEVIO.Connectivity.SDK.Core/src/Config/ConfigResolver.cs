/*
 * Maps device-type and communication-type ids to config singletons found through attributes. On
 * first use, each of the two resolvers scans the SDK assemblies and records the config type named
 * by every attribute of its kind. It then creates at most one instance per id, on demand. The
 * assembly list is fetched from the platform services once and shared by both resolvers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Core.Config
{
    internal static class ConfigResolver
    {
        private static IPlatformServices _platformServices;
        private static Assembly[] _assemblies;
        private static ResolverHelper<DeviceConfig, RegisterDeviceConfig> _deviceConfigResolver;
        private static ResolverHelper<CommunicationConfig, RegisterCommunicationConfig> _commConfigResolver;

        static ConfigResolver()
        {
            _platformServices = ConnectivityCoreSdk.PlatformServices;
            _deviceConfigResolver = new ResolverHelper<DeviceConfig, RegisterDeviceConfig>();
            _commConfigResolver = new ResolverHelper<CommunicationConfig, RegisterCommunicationConfig>();
        }

        /// <summary>
        /// A null deviceType gives a null id, which Resolve rejects with ArgumentNullException; an
        /// id with no registration gives NotSupportedException.
        /// </summary>
        internal static DeviceConfig GetDeviceConfig(DeviceType deviceType)
        {
            return _deviceConfigResolver.Resolve(deviceType?.ID);
        }

        internal static CommunicationConfig GetCommunicationConfig(CommunicationType communicationType)
        {
            // For example, a CommunicationType whose ID is "BluetoothLE" resolves to the
            // BluetoothConfig instance registered under that id.
            return _commConfigResolver.Resolve(communicationType?.ID);
        }

        private class ResolverHelper<ConfigType, AttrType> where ConfigType : class where AttrType : RegisterAttribute
        {
            /// <summary>
            /// Maps each id to its config type, filled by the attribute scan; ids use the default
            /// ordinal, case-sensitive string comparison.
            /// </summary>
            private Dictionary<string, Type> _configTypeMap = new Dictionary<string, Type>();
            /// <summary>
            /// Caches the instances created so far, so repeated Resolve calls for one id return the
            /// same object.
            /// </summary>
            private Dictionary<string, ConfigType> configInstanceMap = new Dictionary<string, ConfigType>();
            private bool _initialized;

            public ConfigType Resolve(string id)
            {
                if (id == null)
                {
                    throw new ArgumentNullException("id argument cannot be null");
                }

                Initialize();

                ConfigType config = default(ConfigType);
                if (_configTypeMap.ContainsKey(id))
                {
                    Type type = _configTypeMap[id];
                    if (!configInstanceMap.ContainsKey(id))
                    {
                        // Requires a public parameterless constructor on the registered type; an
                        // instance that is not a ConfigType is not cached.
                        var configInstance = Activator.CreateInstance(type) as ConfigType;
                        if (configInstance != null)
                        {
                            configInstanceMap.Add(id, configInstance);
                        }
                    }

                    config = configInstanceMap[id];
                }

                if (config == null)
                {
                    throw new NotSupportedException(id + " is not registred with a valid config");
                }

                return config;
            }

            private void Initialize()
            {
                if (_initialized)
                {
                    return;
                }

                // Static, so whichever resolver initializes first fetches the assemblies and the
                // other reuses them.
                if (_assemblies == null)
                {
                    _assemblies = _platformServices.GetAssemblies();
                }

                Initialize(_assemblies);
            }

            private void Initialize(Assembly[] assemblies)
            {
                Type registerType = typeof(AttrType);

                foreach (Assembly assembly in assemblies)
                {
                    // Registrations in any other assembly are ignored, so a config type is found
                    // only in a module whose name has this prefix.
                    if (assembly.ManifestModule.Name.StartsWith("DRAVEVIO.Connectivity.SDK"))
                    {
                        var attributes = new List<Attribute>();
                        foreach (TypeInfo type in assembly.DefinedTypes)
                        {
                            // Looks only for this resolver's attribute type, so device and
                            // communication registrations end up in separate maps.
                            Attribute registerAttribute = type.GetCustomAttribute(registerType);
                            if (registerAttribute != null)
                            {
                                attributes.Add(registerAttribute);
                            }
                        }

                        if (attributes.Count() != 0)
                        {
                            foreach (Attribute attribute in attributes)
                            {
                                AttrType registerAttribute = (AttrType)attribute;
                                // Ids must be unique across all scanned assemblies; a second
                                // registration for the same id stops the scan with
                                // NotSupportedException.
                                if (_configTypeMap.ContainsKey(registerAttribute.Id))
                                {
                                    throw new NotSupportedException("There can not be multiple config registration for same id");
                                }

                                _configTypeMap.Add(registerAttribute.Id, registerAttribute.TypeOfConfig);
                            }
                        }
                    }
                }

                _initialized = true;
            }
        }
    }
}
