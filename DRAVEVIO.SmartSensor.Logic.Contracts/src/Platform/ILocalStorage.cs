/*
 * Generic key-value store: PutData saves a typed value under a key, and GetData reads it back.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface ILocalStorage
    {
        T GetData<T>(string key);
        void PutData<T>(string key, T data);
    }
}
