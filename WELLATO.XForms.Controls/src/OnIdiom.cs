/*
 * Holds one value per device idiom and converts implicitly to T, returning Tablet or Phone for the
 * running device and throwing NotSupportedException for any other idiom.
 */
using System;
using Xamarin.Forms;

namespace WELLATO.XForms.Controls
{
	public class OnIdiom<T>
	{
		public T Phone { set; get; }

		public T Tablet { set; get; }

		public static implicit operator T(OnIdiom<T> onIdiom)
		{
			if (Device.Idiom == TargetIdiom.Tablet)
			{
				return onIdiom.Tablet;
			}
			else if (Device.Idiom == TargetIdiom.Phone)
			{
				return onIdiom.Phone;
			}
			else
			{
				throw new NotSupportedException();
			}
		}
	}
}
