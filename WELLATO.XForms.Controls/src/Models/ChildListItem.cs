/*
 * List entry for a child row, with an IsShown flag that can be bound.
 */
namespace WELLATO.XForms.Controls.Models
{
    public abstract class ChildListItem : ListItem
    {
        bool _isShown;
        public bool IsShown
        {
            get
            {
                return _isShown;
            }
            set
            {
                // Calls OnPropertyChanged on every assignment, even when the value is unchanged.
                _isShown = value;
                OnPropertyChanged("IsShown");
            }
        }
    }
}
