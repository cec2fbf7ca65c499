/*
 * Lists the horizontal and vertical orientations for a progress bar.
 */
namespace WELLATO.XForms.Controls {
	public enum ProgressBarOrientation
    {
        Horizontal,
        Vertical
    }
}
