/*
 * Lists the four ways a bearing designation can be given: type, dimension, diameter or size.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    public enum BearingDesignationType
    {
        BearingType,
        Dimension,
        Diameter,
        Size
    }
}
