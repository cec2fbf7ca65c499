// Stand-in for the Xamarin.Plugin.ImageEdit package: an editable picture that is resized, cropped
// and written as PNG, handed on to SkiaSharp.
using System;
using System.Threading.Tasks;
using Plugin.ImageEdit.Abstractions;
using SkiaSharp;

namespace Plugin.ImageEdit.Abstractions
{
    public interface IEditableImage : IDisposable
    {
        int Width { get; }
        int Height { get; }

        /// <summary>
        /// Scales the picture; a side given as 0 keeps the aspect ratio.
        /// </summary>
        IEditableImage Resize(int width, int height);

        IEditableImage Crop(int x, int y, int width, int height);

        byte[] ToPng();
    }

    public interface IImageEdit
    {
        Task<IEditableImage> CreateImageAsync(byte[] imageArray);
    }
}

namespace Plugin.ImageEdit
{
    public static class CrossImageEdit
    {
        public static IImageEdit Current { get; } = new ImageEdit();

        private class ImageEdit : IImageEdit
        {
            public Task<IEditableImage> CreateImageAsync(byte[] imageArray) =>
                Task.FromResult<IEditableImage>(new EditableImage(SKBitmap.Decode(imageArray)));
        }

        private class EditableImage : IEditableImage
        {
            private SKBitmap _bitmap;

            public EditableImage(SKBitmap bitmap) => _bitmap = bitmap ?? throw new ArgumentException("The picture can't be decoded.");

            public int Width => _bitmap.Width;
            public int Height => _bitmap.Height;

            public IEditableImage Resize(int width, int height)
            {
                if (width <= 0)
                {
                    width = (int)Math.Round((double)_bitmap.Width * height / _bitmap.Height);
                }
                else if (height <= 0)
                {
                    height = (int)Math.Round((double)_bitmap.Height * width / _bitmap.Width);
                }
                Replace(_bitmap.Resize(new SKImageInfo(width, height), new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear)));
                return this;
            }

            public IEditableImage Crop(int x, int y, int width, int height)
            {
                var cropped = new SKBitmap(width, height);
                using (var canvas = new SKCanvas(cropped))
                {
                    canvas.DrawBitmap(_bitmap, new SKRect(x, y, x + width, y + height), new SKRect(0, 0, width, height));
                }
                Replace(cropped);
                return this;
            }

            public byte[] ToPng()
            {
                using (var data = _bitmap.Encode(SKEncodedImageFormat.Png, 100))
                {
                    return data.ToArray();
                }
            }

            public void Dispose() => _bitmap.Dispose();

            private void Replace(SKBitmap bitmap)
            {
                _bitmap.Dispose();
                _bitmap = bitmap;
            }
        }
    }
}
