#region Using Directives

using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Refit;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Utils
{
    /// <summary>
    /// Writes request bodies and reads responses with Json.NET, under the DTOs' own property names.
    /// </summary>
    internal class NewtonsoftJsonContentSerializer : IHttpContentSerializer
    {
        public HttpContent ToHttpContent<T>(T item)
        {
            return new StringContent(JsonConvert.SerializeObject(item), Encoding.UTF8, "application/json");
        }

        public async Task<T> FromHttpContentAsync<T>(HttpContent content, CancellationToken cancellationToken = default(CancellationToken))
        {
            var json = await content.ReadAsStringAsync(cancellationToken);
            return JsonConvert.DeserializeObject<T>(json);
        }

        public string GetFieldNameForProperty(PropertyInfo propertyInfo)
        {
            return propertyInfo.GetCustomAttribute<JsonPropertyAttribute>(true)?.PropertyName;
        }
    }
}
