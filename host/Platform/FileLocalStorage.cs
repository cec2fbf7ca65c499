using System.IO;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DRAVEVIO.SmartSensor.Host.Platform
{
    /// <summary>
    /// The app's key-value storage (the phone's preferences), kept as JSON in a file, so that the
    /// session and the user's choices outlive the program. A key never written reads as the
    /// type's default.
    /// </summary>
    public class FileLocalStorage : ILocalStorage
    {
        private readonly string _path;
        private readonly JObject _data;

        public FileLocalStorage(string path)
        {
            _path = path;
            _data = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
        }

        public T GetData<T>(string key)
        {
            lock (_data)
            {
                var value = _data[key];
                return value == null ? default : value.ToObject<T>();
            }
        }

        public void PutData<T>(string key, T data)
        {
            lock (_data)
            {
                _data[key] = data == null ? JValue.CreateNull() : JToken.FromObject(data);
                File.WriteAllText(_path, _data.ToString(Formatting.Indented));
            }
        }
    }
}
