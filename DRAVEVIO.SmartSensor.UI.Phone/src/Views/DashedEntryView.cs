/*
 * Subclasses the Entry in this namespace, so it inherits that class's numeric text filtering and
 * adds nothing of its own.
 */
namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    public class DashedEntryView : Entry
    {
        public DashedEntryView()
        {
        }
    }
}
