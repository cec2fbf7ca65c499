/*
 * Popup placement choices: on screen at center or bottom, or below an element, optionally left- or
 * right-aligned.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone
{
    enum PopupPosition
    {
        Center,
        Bottom,
    }

    enum PopupRelativePosition
    {
        Below,
        BelowAndLeftAligned,
        BelowAndRightAligned,
    }
}
