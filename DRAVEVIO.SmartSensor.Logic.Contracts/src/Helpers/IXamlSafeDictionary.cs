/*
 * Contract for a string-keyed indexer that can be read and written, generic over the value type.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Helpers
{
    public interface IXamlSafeDictionary<T>
    {
        T this[string key] { get; set; }
    }
}
