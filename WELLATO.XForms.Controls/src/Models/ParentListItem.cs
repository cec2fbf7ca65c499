/*
 * Models a list entry with child items, whose expansion state follows its children.
 */
using System.Collections.Generic;
using System.Linq;

namespace WELLATO.XForms.Controls.Models
{
    public abstract class ParentListItem : ListItem
    {
        bool _isExpanded;
        bool _hasChild;

        /// <summary>
        /// Runs on every Children assignment. It raises Children, then sets HasChild to true only
        /// for a sequence that is neither null nor empty. It then sets IsExpanded to match, so a
        /// null or empty list leaves the item collapsed. Any earlier manual expand or collapse is
        /// overwritten.
        /// </summary>
        private void OnSubListItemsChanged()
        {
            OnPropertyChanged("Children");
            this.HasChild = _children != null && _children.Any();
            this.IsExpanded = HasChild;
        }

        private IEnumerable<ChildListItem> _children;
        public IEnumerable<ChildListItem> Children
        {
            get
            {
                return _children;
            }
            set
            {
                _children = value;
                OnSubListItemsChanged();
            }
        }

        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                _isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }
        public bool HasChild
        {
            get
            {
                return _hasChild;
            }
            private set
            {
                _hasChild = value;
                OnPropertyChanged("HasChild");
            }
        }
    }
}
