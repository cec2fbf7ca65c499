// Stand-in for the PCLStorage package: the app's local storage folder and its files, handed on to
// System.IO. The local storage is the folder named by the environment variable DRAVEVIO_DATA_FOLDER,
// or else the folder DRAVEVIO.SmartSensor in this user's local application data folder.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum CreationCollisionOption
    {
        GenerateUniqueName,
        ReplaceExisting,
        FailIfExists,
        OpenIfExists
    }

    public enum ExistenceCheckResult
    {
        NotFound,
        FileExists,
        FolderExists
    }

    public enum FileAccess
    {
        Read,
        ReadAndWrite
    }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
        Task<IFile> GetFileFromPathAsync(string path, CancellationToken cancellationToken = default);
    }

    public interface IFolder
    {
        string Path { get; }
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default);
        Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default);
        Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default);
    }

    public interface IFile
    {
        string Path { get; }
        Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default);
        Task DeleteAsync(CancellationToken cancellationToken = default);
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new DiskFileSystem();

        /// <summary>
        /// Here and in the folder and file below, every method runs on the calling thread, ignores
        /// its cancellation token and returns an already completed task, while PCLStorage first
        /// moves off the main thread and throws once the token is cancelled.
        /// </summary>
        private class DiskFileSystem : IFileSystem
        {
            public IFolder LocalStorage { get; } = new DiskFolder(Environment.GetEnvironmentVariable("DRAVEVIO_DATA_FOLDER") ?? System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                "DRAVEVIO.SmartSensor"));

            public Task<IFile> GetFileFromPathAsync(string path, CancellationToken cancellationToken = default) =>
                Task.FromResult<IFile>(File.Exists(path) ? new DiskFile(path) : null);
        }

        private class DiskFolder : IFolder
        {
            public DiskFolder(string path)
            {
                Path = path;
                Directory.CreateDirectory(path);
            }

            public string Path { get; }

            public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default)
            {
                var path = System.IO.Path.Combine(Path, desiredName);
                if (File.Exists(path))
                {
                    switch (option)
                    {
                        case CreationCollisionOption.FailIfExists:
                            throw new IOException($"{path} exists.");
                        case CreationCollisionOption.OpenIfExists:
                            return Task.FromResult<IFile>(new DiskFile(path));
                        case CreationCollisionOption.GenerateUniqueName:
                            var name = System.IO.Path.GetFileNameWithoutExtension(desiredName);
                            var extension = System.IO.Path.GetExtension(desiredName);
                            for (var i = 2; File.Exists(path); i++)
                            {
                                path = System.IO.Path.Combine(Path, $"{name} ({i}){extension}");
                            }
                            break;
                    }
                }
                File.WriteAllBytes(path, new byte[0]);
                return Task.FromResult<IFile>(new DiskFile(path));
            }

            public Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default)
            {
                var path = System.IO.Path.Combine(Path, name);
                if (!File.Exists(path))
                {
                    throw new FileNotFoundException($"{path} does not exist.", path);
                }
                return Task.FromResult<IFile>(new DiskFile(path));
            }

            public Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default)
            {
                var path = System.IO.Path.Combine(Path, name);
                return Task.FromResult(File.Exists(path) ? ExistenceCheckResult.FileExists
                    : Directory.Exists(path) ? ExistenceCheckResult.FolderExists
                    : ExistenceCheckResult.NotFound);
            }
        }

        private class DiskFile : IFile
        {
            public DiskFile(string path) => Path = path;

            public string Path { get; }

            public Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default) =>
                Task.FromResult<Stream>(fileAccess == FileAccess.Read
                    ? new FileStream(Path, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite)
                    : new FileStream(Path, FileMode.Open, System.IO.FileAccess.ReadWrite, FileShare.ReadWrite));

            public Task DeleteAsync(CancellationToken cancellationToken = default)
            {
                File.Delete(Path);
                return Task.CompletedTask;
            }
        }
    }
}
