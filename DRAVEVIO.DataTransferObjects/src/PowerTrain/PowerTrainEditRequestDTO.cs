/*
 * Power train edit request that adds a disabled flag.
 */
namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public class PowerTrainEditRequestDTO : PowerTrainBaseDTO
    {
        public bool disabled { get; set; }
    }
}
