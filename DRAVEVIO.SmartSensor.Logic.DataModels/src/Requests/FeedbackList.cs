namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    /// <summary>
    /// Body of the older feedback upload (IFeedbackApi). Nothing reads or writes its
    /// members, so it declares none.
    /// </summary>
    public class FeedbackList
    {
    }
}
