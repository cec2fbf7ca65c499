/*
 * Power train creation payload that carries only the base fields.
 */
namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public class PowerTrainAddRequestDTO : PowerTrainBaseDTO
    {

    }
}
