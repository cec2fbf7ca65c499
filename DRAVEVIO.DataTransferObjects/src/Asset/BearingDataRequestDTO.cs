/*
 * Carries bearing data file content as a string, with a flag saying whether that content has
 * headers.
 */
namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class BearingDataRequestDTO : BaseDTO
    {
        public string fileContent { get; set; }

        public bool hasHeaders { get; set; }
    }
}
