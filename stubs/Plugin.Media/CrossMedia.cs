// Stand-in for the Xam.Plugin.Media package: the phone's camera and photo gallery. This machine has
// neither, so taking or picking a photo hands back a copy of the picture file named by the
// environment variable DRAVEVIO_MEDIA_PICTURE, as it is (not scaled); without it there is no camera
// and no gallery.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Full,
        MaxWidthHeight
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public int MaxWidthHeight { get; set; }
    }

    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public bool SaveToAlbum { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);
    }

    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new Media();

        private class Media : IMedia
        {
            private static string Picture => Environment.GetEnvironmentVariable("DRAVEVIO_MEDIA_PICTURE");

            public Task<bool> Initialize() => Task.FromResult(true);

            public bool IsCameraAvailable => File.Exists(Picture);

            public bool IsTakePhotoSupported => IsCameraAvailable;

            public bool IsPickPhotoSupported => IsCameraAvailable;

            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => PickPhotoAsync(options);

            // The photo is a new file, as the camera's would be: its taker may delete it.
            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
            {
                string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + System.IO.Path.GetExtension(Picture));
                File.Copy(Picture, path);
                return Task.FromResult(new MediaFile(path));
            }
        }
    }
}
