// Stand-in for the cloud service the app talks to (see the README): asset pictures kept in the
// Azure blob storage of the connection string DRAVEVIO_STORAGE_CONNECTION_STRING (on this machine
// the azurite emulator), where the app reads them by the paths the server hands out.
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;

namespace CloudService
{
    public class PictureStorage
    {
        private readonly CloudBlobContainer _container;

        public PictureStorage(string connectionString)
        {
            _container = CloudStorageAccount.Parse(connectionString).CreateCloudBlobClient().GetContainerReference("pictures");
        }

        /// <summary>
        /// Stores the picture under the name and returns its address.
        /// </summary>
        public async Task<string> SaveAsync(string name, byte[] content)
        {
            await _container.CreateIfNotExistsAsync();
            var blob = _container.GetBlockBlobReference(name);
            await blob.UploadFromByteArrayAsync(content, 0, content.Length);
            return blob.Uri.AbsoluteUri;
        }

        public Task DeleteAsync(string name)
        {
            return _container.GetBlockBlobReference(name).DeleteIfExistsAsync();
        }
    }
}
