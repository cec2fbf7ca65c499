/*
 * Downloads whole Azure Storage blobs as byte arrays through one shared instance, whose client is
 * built from Configuration.StorageConnectionString when the class is first used. GetFileAsync
 * resolves the absolute blob URI on the server, reads the blob's length, allocates exactly that
 * many bytes and downloads into them. An empty location returns null, and a zero-length blob
 * throws InvalidOperationException.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;

namespace DRAVEVIO.SmartSensor.Logic.Network.Utils
{
    internal class AzureBlobAccessor
    {
        public static readonly AzureBlobAccessor Instance = new AzureBlobAccessor();
        private readonly CloudBlobClient blobClient;

        private AzureBlobAccessor()
        {
            // If the connection string fails to parse, the exception surfaces as a
            // TypeInitializationException on the first access to Instance.
            var storageAccount = CloudStorageAccount.Parse(Configuration.StorageConnectionString);
            blobClient = storageAccount.CreateCloudBlobClient();
        }

        public async Task<byte[]> GetFileAsync(string location)
        {
            if (string.IsNullOrWhiteSpace(location))
            {
                return null;
            }

            var blockBlob = await blobClient.GetBlobReferenceFromServerAsync(new Uri(location));

            // Refreshes Properties so that Length holds the blob's current size before the buffer
            // is sized from it.
            await blockBlob.FetchAttributesAsync();

            var content = new byte[blockBlob.Properties.Length];

            await blockBlob.DownloadToByteArrayAsync(content, 0);

            if (content.Length == 0)
            {
                throw new InvalidOperationException();
            }

            return content;
        }

    }
}
