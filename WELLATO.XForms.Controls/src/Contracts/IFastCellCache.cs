/*
 * Contract for a cache that can discard all of its cached cells in one call.
 */
namespace WELLATO.XForms.Controls.Contracts {
	public interface IFastCellCache
    {
        void FlushAllCaches();
    }
}
