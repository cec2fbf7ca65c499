/*
 * Contract for scrollable content that reports its scrolling and exposes a refresh state and a
 * header object.
 */
using System;
using Xamarin.Forms;

namespace WELLATO.XForms.Controls.Contracts {
public interface ICoordinatableView {
	event EventHandler<ScrolledEventArgs> Scrolled;
    bool IsRefreshing {get;set;}
    object Header {get;set;}
}
}
