/*
 * Lists the two page orientations, portrait and landscape.
 */
using Xamarin.Forms;

namespace WELLATO.XForms.Controls
{
    public enum PageOrientation
    {
        Portrait, 
        Landscape
    }
}
