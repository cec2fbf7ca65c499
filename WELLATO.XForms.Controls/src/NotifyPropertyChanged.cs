/*
 * Base class implementing INotifyPropertyChanged. Its OnPropertyChanged raises PropertyChanged
 * with the given name whenever a handler is attached.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace WELLATO.XForms.Controls
{
	public class NotifyPropertyChanged : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string name)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}
	}
}
