/*
 * Base for device kinds. Two instances are equal when their IDs match, whatever their subclass,
 * and the hash follows the ID.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Core.Model
{
    public abstract class DeviceType
    {
        public abstract string ID { get; }
        public abstract bool HasScanData { get; }

        public override bool Equals(object obj) => (obj as DeviceType)?.ID?.Equals(ID) ?? false;
        public override int GetHashCode() => ID.GetHashCode();
    }
}
