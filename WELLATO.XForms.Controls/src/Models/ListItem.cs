/*
 * Base class for bindable list entries. Its TappedCommand runs the OnTapped hook, which subclasses
 * can override.
 */
using Xamarin.Forms;

namespace WELLATO.XForms.Controls.Models
{
    public abstract class ListItem : NotifyPropertyChanged
    {
        public ListItem()
        {
            TappedCommand = new Command(OnTapped);
        }

        protected virtual void OnTapped() 
        {
            
        }

        /// <summary>
        /// Has a public setter, so assigning a new command replaces the call to OnTapped.
        /// </summary>
        public Command TappedCommand {
            get;set;
        }
    }
}
