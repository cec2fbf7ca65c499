namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    /// <summary>
    /// One pending feedback of the older feedback endpoint (IFeedbackApi). Nothing reads or writes its
    /// members, so it declares none.
    /// </summary>
    public class Feedback
    {
    }
}
