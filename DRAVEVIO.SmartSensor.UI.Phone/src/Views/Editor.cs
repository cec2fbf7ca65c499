/*
 * Extends the WELLATO Editor with a bindable UseDoneReturnKey flag that defaults to false; nothing
 * in this class reads the flag, it only stores it.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    public class Editor : WELLATO.XForms.Controls.Editor
    {
        public static readonly BindableProperty UseDoneReturnKeyProperty = 
            BindableProperty.Create(nameof(UseDoneReturnKey),
                typeof(bool),
                typeof(Editor),
                false);

        public bool UseDoneReturnKey
        {
            get { return (bool)GetValue(UseDoneReturnKeyProperty); }
            set { SetValue(UseDoneReturnKeyProperty, value); }
        }
    }
}
