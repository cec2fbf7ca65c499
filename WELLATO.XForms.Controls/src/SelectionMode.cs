/*
 * Lists whether selection allows multiple items or a single one.
 */
using System;

namespace WELLATO.XForms.Controls {
	public enum SelectionMode
    {
        Multiple,
        Single
    }
}
