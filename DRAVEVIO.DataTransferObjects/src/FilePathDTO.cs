namespace DRAVEVIO.DataTransferObjects
{
    /// <summary>
    /// Class for database/test server file paths
    /// </summary>
    public class FilePathDTO
    {
        /// <summary>
        /// Relative path location of the file
        /// </summary>
        public string relativePath { get; set; }

        /// <summary>
        /// Absolute path location of the file
        /// </summary>
        public string absolutePath { get; set; }

        /// <summary>
        /// Name of the file
        /// </summary>
        public string fileName { get; set; }
    }
}
