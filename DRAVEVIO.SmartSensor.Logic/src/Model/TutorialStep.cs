/*
 * Tutorial steps, listed from detecting a sensor through measuring.
 */
namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public enum TutorialStep
    {
        DetectSelectSensor,
        ActivateSensor,
        TakeAPhoto,
        AddEditNameplate,
        Measure
    }
}
