namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// Whether a newer app version is out, and where to get it.
    /// </summary>
    public class ApplicationUpdateResponseDTO : BaseDTO
    {
        public bool hasUpdate { get; set; }

        public string applicationUrl { get; set; }
    }
}
