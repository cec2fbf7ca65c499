/*
 * Chooses whether the picture use case takes a photo or picks one.
 */
namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class TakeOrPickPictureParameters
    {
        public TakeOrPickRequestType RequestType { get; set; }
    }
}
