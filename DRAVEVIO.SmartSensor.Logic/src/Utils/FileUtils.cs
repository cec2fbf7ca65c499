using System;
using System.Threading.Tasks;
using System.IO;

using DRAVEVIO.SmartSensor.Logic.Contracts;
using PCLStorage;

using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
   /// <summary>
   /// File utilities related to loading & saving data from/to storage
   /// </summary>
   public static class FileUtils
   {
      private static readonly IFileSystem _fileSystem = FileSystem.Current;
      private static readonly ILogger _logger = DependencyService.Get<ILogger>();

      /// <summary>
      /// Stores the file, if the file not present it will create the new file with the 
      /// specified file name and writes out stream of binary data to the file
      /// </summary>
      /// <param name="fileName">Specified file name</param>
      /// <param name="fileData">Binary data <see cref="byte[]"></see></param>
      /// <returns>returns the file path, or null if any exception has occurred</returns>
      public static async Task<string> SaveFileAsync(string fileName, byte[] fileData)
      {
         try
         {
            // Replaces any existing file of that name, so an earlier save is overwritten.
            IFile storageFile = await _fileSystem.LocalStorage.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);

            // Write the stream to the file.
            using (Stream fileStream = await storageFile.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
            {
               // A null fileData throws here and ends up as a logged failure with a null return.
               await fileStream.WriteAsync(fileData, 0, fileData.Length);
               // The path is read inside the using block, before the stream is disposed.
               return storageFile.Path;
            }
         }
         catch (Exception exception)
         {
            // Only the message is logged; callers must check for a null path.
            _logger.Log("Unable to save file", exception.Message);
            return null;
         }
      }

      /// <summary>
      /// Opens the file, if the file has not been found then file will be created automatically
      /// </summary>
      /// <param name="fileName">specified file</param>
      /// <returns>stream of file <see cref="Stream"></see></returns>
      public static async Task<Stream> OpenFileAsync(string fileName)
      {
         // A missing file is created empty, so callers always get a stream back. The check and the
         // create are separate steps, not one atomic action.
         IFile file = await _fileSystem.LocalStorage.CheckExistsAsync(fileName) == ExistenceCheckResult.NotFound
            ? await _fileSystem.LocalStorage.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting)
            : await _fileSystem.LocalStorage.GetFileAsync(fileName);

         // The caller owns the returned stream and must dispose it.
         return await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite);
      }

      /// <summary>
      /// Deletes the file if present else no action will be done and returns without errors
      /// </summary>
      /// <param name="filePath">File's path</param>
      public static async Task DeleteFileAsync(string filePath)
      {
         IFile file = await _fileSystem.GetFileFromPathAsync(filePath);

         // A null file means the path did not resolve, so nothing is deleted and no error is
         // raised.
         if (file != null)
            await file.DeleteAsync();
      }

      /// <summary>
      /// Gets the file path
      /// </summary>
      /// <param name="fileName">filename</param>
      /// <returns>the file path</returns>
      public static string GetFilePath(string fileName)
      {
         // Builds the path only; the file itself is not checked or created.
         return Path.Combine(_fileSystem.LocalStorage.Path, fileName);
      }

      /// <summary>
      /// Gets whether the file exists.
      /// </summary>
      /// <param name="fileName">filename</param>
      /// <returns>true, if file is exists otherwise false</returns>
      public static async Task<bool> IsExistsAsync(string fileName)
      {
         return await _fileSystem.LocalStorage.CheckExistsAsync(fileName) !=
            ExistenceCheckResult.NotFound;
      }
   }
}
