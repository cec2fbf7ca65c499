/*
 * Builds, in code, the list cell that shows one sensor parameter on the asset dashboard: a grid
 * with the parameter name, its converted value, a detail icon button and a "show more" link.
 * LoadDataTemplate creates the ViewCell and its own name scope, lays out the controls and wires
 * their bindings, pulling styles, converters and spacing through FindResource. FindResource and
 * FindByName both walk parentValues in order and return the first match. FindResource then falls
 * back to the application's resources, and both throw InvalidOperationException when nothing is
 * found. The detail commands are bound with root as their source, so they come from root's
 * BindingContext rather than from the cell's item.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Markups;
using DRAVEVIO.SmartSensor.UI.Phone.Views;
using WELLATO.XForms.Controls;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Label = WELLATO.XForms.Controls.Label;
using Image = WELLATO.XForms.Controls.Image;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    public partial class AssetDashboardPage : Base.PageBase, Logic.Contracts.Views.IAssetDashboardPage
    {
        private sealed partial class SensorSlideTemplate
        {
            internal sealed partial class SensorParameterItemTemplate
            {
                /// <summary>
                /// Returns a new ViewCell on each call. The bindings below read Name, Value and
                /// Detail from the cell's BindingContext.
                /// </summary>
                internal object LoadDataTemplate()
                {
                    var viewCell = new ViewCell();
                    // Giving the cell its own name scope keeps the "dataField" name registered
                    // below local to this cell, so every row built from the template can register
                    // it without clashing.
                    var nameScope = new NameScope();
                    NameScope.SetNameScope(viewCell, nameScope);

                    var dataField = new Grid();
                    ((INameScope)nameScope).RegisterName("dataField", dataField);
                    // Keeps any StyleId already present and otherwise uses the registered name.
                    if (dataField.StyleId == null)
                    {
                        dataField.StyleId = "dataField";
                    }
                    dataField.BackgroundColor = Color.White;
                    dataField.RowSpacing = 0d;
                    // The cast unboxes, so the DataFieldSpacing resource must be stored as a
                    // double or this throws InvalidCastException.
                    dataField.ColumnSpacing = (double)FindResource("DataFieldSpacing");
                    dataField.AutomationId = "SensorParam";
                    // Row 0 takes the remaining height for the name and value, and row 1 sizes
                    // itself to the show-more link beneath them.
                    dataField.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    dataField.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    // No row or column is set, so the title sits in row 0, column 0, to the left
                    // of the value.
                    var titleLabel = new MultiLineLabel();
                    titleLabel.SetBinding(Label.TextProperty, "Name");
                    titleLabel.Style = (Style)FindResource("DataFieldTitleSingleLine");
                    titleLabel.HorizontalTextAlignment = TextAlignment.End;
                    titleLabel.VerticalTextAlignment = TextAlignment.Center;
                    // The text may wrap to at most two lines. The value label below uses the same
                    // limit.
                    titleLabel.SetValue(MultiLineLabel.MaxLinesProperty, 2);
                    titleLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                    titleLabel.VerticalOptions = LayoutOptions.Center;
                    titleLabel.AutomationId = "SensorParamTitle";
                    dataField.Children.Add(titleLabel);

                    var valueLayout = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        WidthRequest = 1d,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Center,
                        Spacing = 9d
                    };
                    // Column 1 of row 0 puts the value and the detail icon beside the title.
                    Grid.SetColumn(valueLayout, 1);

                    var valueLabel = new MultiLineLabel();
                    // The converter receives the dataField grid itself as its parameter, alongside
                    // the bound Value.
                    valueLabel.SetBinding(Label.TextProperty, new Binding(
                        "Value",
                        converter: (IValueConverter)FindResource("DataFieldValueConverter"),
                        converterParameter: dataField));
                    valueLabel.VerticalOptions = LayoutOptions.Center;
                    valueLabel.VerticalTextAlignment = TextAlignment.Center;
                    valueLabel.SetValue(MultiLineLabel.MaxLinesProperty, 2);
                    valueLabel.Style = (Style)FindResource("DataFieldValueSingleLine");
                    valueLabel.AutomationId = "SensorParamText";
                    valueLayout.Children.Add(valueLabel);

                    var detailButton = new ButtonView();
                    // Visibility follows Detail through the IsInitialized converter. The same
                    // binding is repeated on the show-more button and on its label, so all three
                    // appear or hide together.
                    detailButton.SetBinding(VisualElement.IsVisibleProperty, new Binding(
                        "Detail",
                        converter: (IValueConverter)FindResource("IsInitialized")));
                    // The command is looked up in root's BindingContext rather than in the cell's
                    // item, while the parameter passed on tap is the item's Detail. The show-more
                    // button below uses the same pair, so both controls open the same detail.
                    detailButton.SetBinding(ButtonView.TappedCommandProperty, new Binding(
                        "BindingContext.Commands[ShowSensorItemDetail]",
                        source: root));
                    detailButton.SetBinding(ButtonView.TappedCommandParameterProperty, "Detail");
                    detailButton.AutomationId = "SensorItemDetailButton";
                    detailButton.Content = new Image
                    {
                        Source = "power_saving",
                        HeightRequest = 13.7,
                        Margin = new Thickness(13d, 0d),
                        VerticalOptions = LayoutOptions.Center
                    };
                    valueLayout.Children.Add(detailButton);
                    dataField.Children.Add(valueLayout);

                    var showMoreButton = new ButtonView();
                    // Row 1, column 1 places the link under the value, aligned to the column's
                    // start.
                    Grid.SetRow(showMoreButton, 1);
                    Grid.SetColumn(showMoreButton, 1);
                    showMoreButton.SetBinding(VisualElement.IsVisibleProperty, new Binding(
                        "Detail",
                        converter: (IValueConverter)FindResource("IsInitialized")));
                    showMoreButton.SetBinding(ButtonView.TappedCommandProperty, new Binding(
                        "BindingContext.Commands[ShowSensorItemDetail]",
                        source: root));
                    showMoreButton.SetBinding(ButtonView.TappedCommandParameterProperty, "Detail");
                    showMoreButton.HorizontalOptions = LayoutOptions.Start;
                    showMoreButton.AutomationId = "SensorItemShowMoreButton";

                    var showMoreLabel = new Label();
                    // The text is resolved once, when the cell is built, by calling ProvideValue
                    // directly with no service provider; as a plain string assignment it does not
                    // follow later changes.
                    showMoreLabel.Text = (string)new Lgg { Text = "Text_ShowMore" }.ProvideValue(null);
                    showMoreLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(
                        "Detail",
                        converter: (IValueConverter)FindResource("IsInitialized")));
                    showMoreLabel.Style = (Style)FindResource("DataFieldDetailLabelStyle");
                    showMoreButton.Content = showMoreLabel;
                    dataField.Children.Add(showMoreButton);

                    viewCell.View = dataField;
                    return viewCell;
                }

                /// <summary>
                /// Looks the key up in each parent's own Resources, in the order parentValues
                /// yields them, so an earlier parent's entry wins. It then tries the application's
                /// resources. Parents that are not VisualElements or that have no Resources are
                /// skipped.
                /// </summary>
                private object FindResource(string key)
                {
                    foreach (var parent in parentValues)
                    {
                        var element = parent as VisualElement;
                        object resource;
                        if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out resource))
                        {
                            return resource;
                        }
                    }

                    object applicationResource;
                    if (Application.Current != null && Application.Current.Resources != null
                        && Application.Current.Resources.TryGetValue(key, out applicationResource))
                    {
                        return applicationResource;
                    }

                    // A missing key throws here, so every key requested by LoadDataTemplate must
                    // exist in a parent or in the application.
                    throw new InvalidOperationException("StaticResource not found for key " + key);
                }

                /// <summary>
                /// Walks parentValues the same way, asking each bindable object's name scope for
                /// the name. Objects that are not bindable or that have no scope are skipped, and
                /// the first non-null hit is returned.
                /// </summary>
                private object FindByName(string name)
                {
                    foreach (var parent in parentValues)
                    {
                        var bindable = parent as BindableObject;
                        if (bindable == null)
                        {
                            continue;
                        }

                        var scope = NameScope.GetNameScope(bindable);
                        if (scope == null)
                        {
                            continue;
                        }

                        var found = scope.FindByName(name);
                        if (found != null)
                        {
                            return found;
                        }
                    }

                    throw new InvalidOperationException("Can not find the object referenced by " + name);
                }
            }
        }
    }
}
