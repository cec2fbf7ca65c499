/*
 * Returns a stream over an image embedded in this assembly as a manifest resource.
 */
using System.IO;
using System.Reflection;

namespace DRAVEVIO.SmartSensor.UI.Phone.Utils
{
    public class PictureUtils
    {
        private const string ImageResourcePath = "DRAVEVIO.SmartSensor.UI.Phone.Resources";

        public static Stream GetImageStream(string imageName)
        {
            // For example, "a.png" is looked up as
            // "DRAVEVIO.SmartSensor.UI.Phone.Resources.a.png".
            return typeof(PictureUtils).GetTypeInfo().Assembly.GetManifestResourceStream($"{ImageResourcePath}.{imageName}");
        }
    }
}
