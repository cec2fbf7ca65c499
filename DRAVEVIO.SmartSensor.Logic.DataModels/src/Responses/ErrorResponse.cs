/*
 * Carries a single error message as text.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    public class ErrorResponse
    {
        public string Message { get; set; }
    }
}
