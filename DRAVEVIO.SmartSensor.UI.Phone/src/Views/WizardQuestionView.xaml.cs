/*
 * Shows one wizard question that slides in from the right and reacts to the user's answer. Sizing
 * parks the view off-screen and then animates it in after a short pause. Confirm and decline taps
 * both follow the same order: slide out to the left, run the bound command, then slide back in
 * from the right. The commands and the state come in through one-way bindable properties.
 */
using System;

using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DRAVEVIO.SmartSensor.Logic.Model;

using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WizardQuestionView :  WELLATO.XForms.Controls.ContentControl
	{
		public static readonly BindableProperty ConfirmCommandProperty = BindableProperty.Create("ConfirmCommand", typeof(System.Windows.Input.ICommand), typeof(WizardQuestionView), null, Xamarin.Forms.BindingMode.OneWay);
		public static readonly BindableProperty DeclineCommandProperty = BindableProperty.Create("DeclineCommand", typeof(System.Windows.Input.ICommand), typeof(WizardQuestionView), null, Xamarin.Forms.BindingMode.OneWay);
		public static readonly BindableProperty StateProperty = BindableProperty.Create("State", typeof(JoinOrganizationWizardState), typeof(WizardQuestionView), JoinOrganizationWizardState.None, Xamarin.Forms.BindingMode.OneWay);

		public WizardQuestionView ()
		{
			InitializeComponent ();
		}

		protected override async void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);

			// Parks the view two widths to the right so it starts out of sight; a width of 360
			// puts it at 720. Each size allocation parks and animates it again.
			this.TranslationX = width * 2;

			await Task.Delay(500);
			await AnimateInAsync();

		}

		private async void OnCofirmTapped(object sender, EventArgs args)
		{
			await this.AnimateOutAsync();

			// The command runs while the view is off-screen, so the content it changes is swapped
			// in unseen before the slide-in.
			this.ConfirmCommand.Execute(null);

			await this.AnimateInAsync();
		}

		private async void OnDeclineTapped(object sender, EventArgs args)
		{
			await this.AnimateOutAsync();

			this.DeclineCommand.Execute(null);

			await this.AnimateInAsync();
		}

		private async Task AnimateInAsync()
		{
			// Returns to the natural position over 400 ms with a spring easing.
			await this.TranslateTo(0, 0, 400, Easing.SpringOut);

		}

		private async Task AnimateOutAsync()
		{
			await this.TranslateTo(-this.Width, 0, 200, Xamarin.Forms.Easing.Linear);

			// Jumps from the left edge to the right, so the next slide-in enters from the right
			// again.
			this.TranslationX = this.Width * 2;

		}

		public System.Windows.Input.ICommand ConfirmCommand
		{
			get { return this.GetValue(WizardQuestionView.ConfirmCommandProperty) as System.Windows.Input.ICommand; }
			set { this.SetValue(WizardQuestionView.ConfirmCommandProperty, value); }
		}

		public System.Windows.Input.ICommand DeclineCommand
		{
			get { return this.GetValue(WizardQuestionView.DeclineCommandProperty) as System.Windows.Input.ICommand; }
			set { this.SetValue(WizardQuestionView.DeclineCommandProperty, value); }
		}

		public JoinOrganizationWizardState State
		{
			get { return (JoinOrganizationWizardState)this.GetValue(WizardQuestionView.StateProperty); }
			set { this.SetValue(WizardQuestionView.StateProperty, value); }
		}
	}
}
