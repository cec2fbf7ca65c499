/*
 * Chooses between taking a new picture and picking an existing one.
 */
namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public enum TakeOrPickRequestType
    {
        TakePicture,
        PickPicture
    }
}
