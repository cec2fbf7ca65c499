/*
 * Contract for reporting the device idiom the app is running on.
 */
using Xamarin.Forms;

namespace WELLATO.XForms.Controls.Contracts {
	public interface IIdiomManager
    {
        TargetIdiom GetTargetIdiom();
    }
}
