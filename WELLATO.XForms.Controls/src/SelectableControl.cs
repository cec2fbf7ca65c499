/*
 * Adds selection to a tappable content control. A tap selects the control or, depending on
 * AllowNoSelection and its siblings, deselects it, and each IsSelected change notifies a command
 * and an event. Siblings are found in the parent layout or in the enclosing items view, and must
 * share SelectionMode and GroupName. In Single mode, selecting one control deselects its
 * selectable siblings, which then run their own change handling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace WELLATO.XForms.Controls
{
	public class SelectableControl : ContentControl
	{
		#region Constructor

		public SelectableControl()
		{
			SetTapEnable();
		}

		#endregion

		#region Protected methods

		protected override void OnTapped()
		{
			if (IsSelectable)
			{
				// An unselected or null state is always selected on tap. A selected control is
				// deselected when AllowNoSelection is true; otherwise it is deselected only when a
				// sibling is also selected, so with AllowNoSelection false the last selected
				// control in a group stays selected when tapped again.
				if (!IsSelected.HasValue || !IsSelected.Value)
				{
					IsSelected = true;
				}
				else if (AllowNoSelection)
				{
					IsSelected = false;
				}
				else if (CheckIfIsThereAnotherSelected())
				{
					IsSelected = false;
				}

				// The base tap handling runs only for selectable controls, after IsSelected has
				// been updated.
				base.OnTapped();
			}
		}

		protected virtual void OnIsSelectedChanged()
		{
			// Only a change to true in Single mode clears the siblings. Their own changes to false
			// do not cascade any further.
			if (IsSelected.HasValue && IsSelected.Value && SelectionMode == SelectionMode.Single)
			{
				CollapseSiblings();
			}

			if (SelectedChangedCommand != null)
			{
				// The command receives the nullable value, while SelectedChanged receives false in
				// place of null.
				if (SelectedChangedCommand.CanExecute(IsSelected))
				{
					SelectedChangedCommand.Execute(IsSelected);
				}
			}

			if (SelectedChanged != null)
			{
				SelectedChanged(IsSelected.GetValueOrDefault());
			}
		}

		#endregion

		#region Private methods

		private void CollapseSiblings()
		{
			var siblings = GetSiblings();

			foreach (var sibling in siblings)
			{
				// Siblings that are not selectable keep their state.
				if (sibling.IsSelectable)
				{
					sibling.IsSelected = false;
				}
			}
		}

		private bool CheckIfIsThereAnotherSelected()
		{
			var siblings = GetSiblings();

			return siblings.Any(p => p.IsSelected.HasValue && p.IsSelected.Value);
		}

		/// <summary>
		/// Siblings are the SelectableControls in the parent layout, or in the enclosing items view
		/// when hosted in a ViewCell that is in one (a cell gets its binding context before its
		/// parent). Any other parent yields an empty sequence, never null.
		/// </summary>
		private IEnumerable<SelectableControl> GetSiblings()
		{
			IEnumerable<SelectableControl> siblings = null;
			if (Parent is Xamarin.Forms.Layout<Xamarin.Forms.View>)
			{
				siblings = (Parent as Xamarin.Forms.Layout<Xamarin.Forms.View>).Children.OfType<SelectableControl>();
			}
			else if (Parent is Xamarin.Forms.ViewCell && Parent.Parent is Xamarin.Forms.ItemsView<Xamarin.Forms.Cell>)
			{
				siblings = GetSiblingsFromItemsView(Parent.Parent as Xamarin.Forms.ItemsView<Xamarin.Forms.Cell>);
			}

			if (siblings == null)
			{
				return new List<SelectableControl>();
			}

			// Two controls with no GroupName match each other, just as two controls with the same
			// name do.
			return siblings.Where(c => c != this && c.SelectionMode == SelectionMode && c.GroupName == GroupName);
		}

		private IEnumerable<SelectableControl> GetSiblingsFromItemsView(Xamarin.Forms.ItemsView<Xamarin.Forms.Cell> itemsView)
		{
			// Hacky but :
			// since TemplatedItems is a protected array we cannot retrieve it easily, we have to use reflection.
			var property = itemsView.GetType().GetRuntimeProperties().FirstOrDefault(info => info.Name == "TemplatedItems");
			// The property is looked up by name at runtime. If it is absent, or its value is not a
			// templated cell list, null is returned and GetSiblings turns that into an empty list.
			if (property != null)
			{
				var value = property.GetValue(itemsView) as Xamarin.Forms.ITemplatedItemsList<Xamarin.Forms.Cell>;
				if (value == null)
				{
					return null;
				}

				// Only ViewCells whose View is a SelectableControl count as siblings.
				return value.OfType<Xamarin.Forms.ViewCell>().Select(p => p.View).OfType<SelectableControl>();
			}

			return null;
		}

		#endregion

		#region Public Events

		public delegate void SelectedEventHandler(bool isSelected);

		public event SelectedEventHandler SelectedChanged;

		#endregion

		#region Public Properties

		public SelectionMode SelectionMode
		{
			get { return (SelectionMode)GetValue(SelectionModeProperty); }
			set { SetValue(SelectionModeProperty, value); }
		}

		public bool? IsSelected
		{
			get { return (bool?)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		public bool IsSelectable
		{
			get { return (bool)GetValue(IsSelectableProperty); }
			set { SetValue(IsSelectableProperty, value); }
		}

		public bool AllowNoSelection
		{
			get { return (bool)GetValue(AllowNoSelectionProperty); }
			set { SetValue(AllowNoSelectionProperty, value); }
		}

		public System.Windows.Input.ICommand SelectedChangedCommand
		{
			get { return GetValue(SelectedChangedCommandProperty) as System.Windows.Input.ICommand; }
			set { SetValue(SelectedChangedCommandProperty, value); }
		}

		public string GroupName
		{
			get { return GetValue(GroupNameProperty) as string; }
			set { SetValue(GroupNameProperty, value); }
		}

		#endregion

		#region Bindable properties

		/// <summary>
		/// Each change of IsSelected, whether made by a tap, a binding or CollapseSiblings, runs
		/// OnIsSelectedChanged. The default value is null, not false.
		/// </summary>
		public static readonly Xamarin.Forms.BindableProperty IsSelectedProperty =
				Xamarin.Forms.BindableProperty.Create("IsSelected", typeof(bool?), typeof(SelectableControl), default(bool?), propertyChanged: (bindable, newValue, oldValue) => (bindable as SelectableControl).OnIsSelectedChanged(), defaultBindingMode: Xamarin.Forms.BindingMode.OneWay);
		
		public static readonly Xamarin.Forms.BindableProperty IsSelectableProperty =
				Xamarin.Forms.BindableProperty.Create("IsSelectable", typeof(bool), typeof(SelectableControl), true);
		
		/// <summary>
		/// AllowNoSelection defaults to true and SelectionMode to Multiple, so by default a tap
		/// simply toggles the selection.
		/// </summary>
		public static readonly Xamarin.Forms.BindableProperty AllowNoSelectionProperty =
				Xamarin.Forms.BindableProperty.Create("AllowNoSelection", typeof(bool), typeof(SelectableControl), true);
		
		public static readonly Xamarin.Forms.BindableProperty SelectionModeProperty =
				Xamarin.Forms.BindableProperty.Create("SelectionMode", typeof(SelectionMode), typeof(SelectableControl), SelectionMode.Multiple);
		
		public static readonly Xamarin.Forms.BindableProperty SelectedChangedCommandProperty =
				Xamarin.Forms.BindableProperty.Create("SelectedChangedCommand", typeof(System.Windows.Input.ICommand), typeof(SelectableControl), default(System.Windows.Input.ICommand));

		public static readonly Xamarin.Forms.BindableProperty GroupNameProperty =
				Xamarin.Forms.BindableProperty.Create("GroupName", typeof(string), typeof(SelectableControl), default(string));

		#endregion
	}
}
