/*
 * Builds the login screen in code, with no XAML. It first fills the page's own resource dictionary
 * with label and button styles, then stacks a logo, titles, a username row, a password row, a
 * login button and three links inside a scroll view. The two entries bind two-way to Username and
 * Password on the binding context, and the links bind to commands there. Focus, completion and tap
 * events go to handlers elsewhere in this partial class.
 */
using Xamarin.Forms;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.UI.Phone.Markups;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using Controls = WELLATO.XForms.Controls;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages {
	public partial class LoginPage : PageBase, ILoginPage, IPage {
		private Grid userNameContainer;
		private Controls.Entry userName;
		private Controls.ContentControl userNameClose;
		/// <summary>
		/// Shares grid column 2 with userNameClose, so the two overlap in one cell; both start
		/// hidden.
		/// </summary>
		private Controls.Image userErrorImage;
		private Grid passwordContainer;
		private Controls.Entry password;
		private Controls.ContentControl passwordClose;
		private Controls.ContentControl showPasswordImage;
		/// <summary>
		/// Shares column 3 with showPasswordImage and starts hidden, while the eye icon starts
		/// visible.
		/// </summary>
		private Controls.Image passErrorImage;
		private ScrollView scroll;

		/// <summary>
		/// Resources is set before any styling so GetResource finds page keys such as
		/// AppTitleStyle. In the username row, the star column gets 400 minus two 34-unit icon
		/// columns and two 2-unit gaps, which is 328 units; the password row's extra column leaves
		/// 292.
		/// </summary>
		private void InitializeComponent() {
			var resources = new ResourceDictionary();
			Resources = resources;

			var iconGridLength = new GridLength(34);
			var loginPagePadding = new Thickness(17, 0, 17, 0);
			resources.Add("IconGridLength", iconGridLength);
			resources.Add("LoginPagePadding", loginPagePadding);

			resources.Add("ErrorMessageTextStyle", new Style(typeof(Label)) {
				Setters = {
					new Setter { Property = Label.TextColorProperty, Value = Color.White },
					new Setter { Property = Label.FontSizeProperty, Value = 15d }
				}
			});

			resources.Add("LoginTextSyle", new Style(typeof(Controls.Label)) {
				Setters = {
					new Setter { Property = Label.FontSizeProperty, Value = 15d },
					new Setter { Property = Label.TextColorProperty, Value = GetResource("LightTextColor") },
					new Setter { Property = Label.FontFamilyProperty, Value = GetResource("MediumFont") },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center }
				}
			});

			resources.Add("ForgotPasswordTextSyle", new Style(typeof(Controls.Label)) {
				Setters = {
					new Setter { Property = Label.FontSizeProperty, Value = 13d },
					new Setter { Property = Label.TextColorProperty, Value = GetResource("Black") },
					new Setter { Property = Label.FontFamilyProperty, Value = GetResource("RegularFont") },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center }
				}
			});

			resources.Add("SignUpTextSyle", new Style(typeof(Controls.Label)) {
				Setters = {
					new Setter { Property = Label.FontSizeProperty, Value = 15d },
					new Setter { Property = Label.TextColorProperty, Value = GetResource("AppRedColor") },
					new Setter { Property = Label.FontFamilyProperty, Value = GetResource("RegularFont") },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center }
				}
			});

			resources.Add("AppTitleStyle", new Style(typeof(Label)) {
				Setters = {
					new Setter { Property = Label.TextColorProperty, Value = GetResource("DarkTextColor") },
					new Setter { Property = Label.FontSizeProperty, Value = 20d },
					new Setter { Property = Label.FontFamilyProperty, Value = GetResource("RegularFont") }
				}
			});

			resources.Add("GiveFeedbackTextSyle", new Style(typeof(Controls.Label)) {
				Setters = {
					new Setter { Property = Label.FontSizeProperty, Value = 13d },
					new Setter { Property = Label.TextColorProperty, Value = GetResource("GrayTextColor") },
					new Setter { Property = Label.FontFamilyProperty, Value = GetResource("RegularFont") },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center }
				}
			});

			resources.Add("LoginButtonStyle", new Style(typeof(Controls.ContentControl)) {
				Setters = {
					new Setter { Property = Controls.ContentControl.FillColorProperty, Value = GetResource("AppRedColor") },
					new Setter { Property = Controls.ContentControl.ClickedColorProperty, Value = GetResource("RedClickColor") }
				}
			});

			resources.Add("ApplicationNameTextStyle", new Style(typeof(Label)) {
				Setters = {
					new Setter { Property = Label.FontSizeProperty, Value = new OnIdiom<double> { Phone = 10d, Tablet = 13d } },
					new Setter { Property = Label.TextColorProperty, Value = GetResource("DarkTextColor") },
					new Setter { Property = Label.FontFamilyProperty, Value = GetResource("RegularFont") }
				}
			});

			NavigationPage.SetHasNavigationBar(this, false);
			BackgroundColor = (Color)GetResource("AppBackground");

			var stack = new StackLayout {
				Padding = loginPagePadding,
				VerticalOptions = LayoutOptions.Center,
				Spacing = 0
			};

			stack.Children.Add(new Controls.Image {
				Source = "Dravevio_logo.png",
				WidthRequest = 100,
				HeightRequest = 100,
				HorizontalOptions = LayoutOptions.Center,
				AutomationId = "LogoImage"
			});

			stack.Children.Add(new Controls.Label {
				Text = Localize("AppName"),
				Style = (Style)GetResource("AppTitleStyle"),
				Margin = new Thickness(0, 35, 0, 0),
				HorizontalOptions = LayoutOptions.Center,
				AutomationId = "AppNameLabel"
			});

			var applicationNameLabel = new Controls.Label {
				Style = (Style)GetResource("ApplicationNameTextStyle"),
				AutomationId = "ApplicationNameLabel",
				HorizontalOptions = LayoutOptions.Center,
				Margin = new Thickness(0, 15, 0, 0)
			};
			applicationNameLabel.SetBinding(Label.TextProperty, new Binding("ApplicationName"));
			stack.Children.Add(applicationNameLabel);

			userNameContainer = new Grid {
				Margin = new Thickness(0, 57, 0, 0),
				WidthRequest = 400,
				HeightRequest = 40,
				HorizontalOptions = LayoutOptions.Center,
				ColumnSpacing = 2,
				ColumnDefinitions = {
					new ColumnDefinition { Width = iconGridLength },
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = iconGridLength }
				}
			};

			var userImage = new Controls.Image {
				Source = "user.png",
				Margin = new Thickness(17, 0, 0, 0),
				AutomationId = "UsernameImage"
			};
			Grid.SetColumn(userImage, 0);
			userNameContainer.Children.Add(userImage);

			userName = new Controls.Entry {
				Keyboard = Keyboard.Email,
				Placeholder = Localize("Placeholder_Username"),
				Style = (Style)GetResource("EntryTextStyle"),
				AutomationId = "UsernameEntry"
			};
			Grid.SetColumn(userName, 1);
			userName.SetBinding(Entry.TextProperty, new Binding("Username", BindingMode.TwoWay));
			userName.Unfocused += OnUsernameUnfocused;
			userName.Focused += OnUsernameFocused;
			userName.Completed += OnUserNameCompleted;
			userName.SetValue(Controls.Entry.ReturnKeyTypeProperty, Controls.Entry.ReturnKeyTypes.Next);
			userNameContainer.Children.Add(userName);

			userNameClose = new Controls.ContentControl {
				IsVisible = false,
				Content = new Controls.Image {
					Source = "close_gray.png",
					HeightRequest = 15,
					WidthRequest = 15,
					Margin = new Thickness(0, 0, 13, 0),
					HorizontalOptions = LayoutOptions.End,
					VerticalOptions = LayoutOptions.Center,
					AutomationId = "DeleteUsernameImage"
				}
			};
			Grid.SetColumn(userNameClose, 2);
			userNameClose.Tapped += OnNameCloseTapped;
			userNameContainer.Children.Add(userNameClose);

			userErrorImage = new Controls.Image {
				HeightRequest = 13,
				WidthRequest = 13,
				Margin = new Thickness(0, 0, 10, 0),
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				Source = "error_red.png",
				IsVisible = false,
				AutomationId = "WrongUsernameImage"
			};
			Grid.SetColumn(userErrorImage, 2);
			userNameContainer.Children.Add(userErrorImage);

			stack.Children.Add(userNameContainer);
			stack.Children.Add(CreateUnderline());

			passwordContainer = new Grid {
				Margin = new Thickness(0, 10, 0, 0),
				WidthRequest = 400,
				HeightRequest = 40,
				HorizontalOptions = LayoutOptions.Center,
				ColumnSpacing = 2,
				ColumnDefinitions = {
					new ColumnDefinition { Width = iconGridLength },
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = iconGridLength },
					new ColumnDefinition { Width = iconGridLength }
				}
			};

			var passwordImage = new Controls.Image {
				Source = "password.png",
				Margin = new Thickness(17, 0, 0, 0),
				AutomationId = "PasswordImage"
			};
			Grid.SetColumn(passwordImage, 0);
			passwordContainer.Children.Add(passwordImage);

			password = new Controls.Entry {
				Placeholder = Localize("Placeholder_Password"),
				IsPassword = true,
				Style = (Style)GetResource("EntryTextStyle"),
				AutomationId = "PasswordEntry"
			};
			Grid.SetColumn(password, 1);
			password.SetBinding(Entry.TextProperty, new Binding("Password", BindingMode.TwoWay));
			password.Unfocused += OnPasswordUnfocused;
			password.Focused += OnPasswordFocused;
			password.Completed += OnPasswordCompleted;
			password.SetValue(Controls.Entry.ReturnKeyTypeProperty, Controls.Entry.ReturnKeyTypes.Done);
			passwordContainer.Children.Add(password);

			passwordClose = new Controls.ContentControl {
				IsVisible = false,
				Content = new Controls.Image {
					Source = "close_gray.png",
					HeightRequest = 15,
					WidthRequest = 15,
					HorizontalOptions = LayoutOptions.End,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(0, 0, 13, 0),
					AutomationId = "DeletePasswordImage"
				}
			};
			Grid.SetColumn(passwordClose, 2);
			passwordClose.Tapped += OnPassCloseTapped;
			passwordContainer.Children.Add(passwordClose);

			showPasswordImage = new Controls.ContentControl {
				Content = new Controls.Image {
					Source = "eye.png",
					HeightRequest = 14,
					WidthRequest = 20,
					HorizontalOptions = LayoutOptions.End,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(0, 0, 11, 0),
					AutomationId = "ShowPasswordImage"
				}
			};
			Grid.SetColumn(showPasswordImage, 3);
			showPasswordImage.Tapped += OnShowPasswordTapped;
			passwordContainer.Children.Add(showPasswordImage);

			passErrorImage = new Controls.Image {
				HeightRequest = 13,
				WidthRequest = 13,
				Margin = new Thickness(0, 0, 16, 0),
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				Source = "error_red.png",
				IsVisible = false,
				AutomationId = "WrongPasswordImage"
			};
			Grid.SetColumn(passErrorImage, 3);
			passwordContainer.Children.Add(passErrorImage);

			stack.Children.Add(passwordContainer);
			stack.Children.Add(CreateUnderline());

			var loginButton = new Controls.ContentControl {
				Style = (Style)GetResource("LoginButtonStyle"),
				WidthRequest = 400,
				HeightRequest = 40,
				Margin = new Thickness(0, 33, 0, 0),
				HorizontalOptions = LayoutOptions.Center,
				AutomationId = "LoginButton",
				Content = new Controls.Label {
					Text = Localize("Text_Login"),
					Style = (Style)GetResource("LoginTextSyle")
				}
			};
			SetBorderRadius(loginButton, "2");
			loginButton.Tapped += OnLoginClicked;
			stack.Children.Add(loginButton);

			stack.Children.Add(CreateLink("Commands[SignUp]", "Text_SignUp", "SignUpTextSyle", "SignUpLabel"));
			stack.Children.Add(CreateLink("Commands[ForgotPassword]", "Text_ForgotPassword", "ForgotPasswordTextSyle", "ForgotPasswordLabel"));
			stack.Children.Add(CreateLink("Commands[GiveFeedback]", "Text_GiveFeedback", "GiveFeedbackTextSyle", "FeedbackLabel"));

			var grid = new Grid { Padding = new Thickness(0) };
			grid.Children.Add(stack);

			scroll = new ScrollView { Content = grid };
			Content = scroll;
		}

		private Grid CreateUnderline() {
			// A strip 4 units tall: a 3-unit line row above a 1-unit shadow row, 400 wide to match
			// the fields.
			var underline = new Grid {
				WidthRequest = 400,
				HeightRequest = 4,
				Margin = new Thickness(0),
				HorizontalOptions = LayoutOptions.Center,
				RowSpacing = 0,
				RowDefinitions = {
					new RowDefinition { Height = new GridLength(3) },
					new RowDefinition { Height = new GridLength(1) }
				}
			};

			var line = new BoxView { Color = (Color)GetResource("LightContentBackgroundColor") };
			Grid.SetRow(line, 0);
			underline.Children.Add(line);

			var shadow = new BoxView { Color = (Color)GetResource("ShadowColor") };
			Grid.SetRow(shadow, 1);
			underline.Children.Add(shadow);

			return underline;
		}

		/// <summary>
		/// Tapping runs the command that commandPath resolves on the binding context; for example,
		/// "Commands[SignUp]" indexes its Commands property.
		/// </summary>
		private Controls.ContentControl CreateLink(string commandPath, string textKey, string styleKey, string automationId) {
			var link = new Controls.ContentControl {
				HorizontalOptions = LayoutOptions.Center,
				Margin = new Thickness(0, 27, 0, 0),
				Content = new Controls.Label {
					Text = Localize(textKey),
					Style = (Style)GetResource(styleKey),
					AutomationId = automationId
				}
			};
			SetBorderRadius(link, "2");
			link.SetBinding(Controls.ContentControl.TappedCommandProperty, new Binding(commandPath));
			return link;
		}

		private static void SetBorderRadius(Controls.ContentControl control, string radius) {
			// The radius string goes through the library's converter, the same path a XAML
			// attribute value takes.
			control.SetValue(Controls.ContentControl.BorderRadiusProperty, new Controls.CornerRadiusTypeConverter().ConvertFromInvariantString(radius));
		}

		private static string Localize(string key) {
			// Uses the same lookup as the XAML markup extension, so text built in code matches
			// XAML. Passing null works because ProvideValue ignores the provider.
			return (string)new Lgg { Text = key }.ProvideValue(null);
		}

		private object GetResource(string key) {
			object value;
			// Page resources are checked first, so a local key shadows an application-wide one.
			// Keys not added here, like EntryTextStyle, must exist in the application dictionary.
			if (Resources != null && Resources.TryGetValue(key, out value)) {
				return value;
			}
			return Application.Current.Resources[key];
		}
	}
}
