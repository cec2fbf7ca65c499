/*
 * Lists the two outline shapes a border can take.
 */
namespace WELLATO.XForms.Controls {
	public enum BorderShape
    {
        Rectangle,
        Circle
    }
}
