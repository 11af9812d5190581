/*
 * Wraps a Button declared in its XAML and exposes a bindable ButtonStyle property, whose change
 * callback copies each newly assigned style onto that inner button.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ButtonViewCell : ContentView
    {
        public static readonly BindableProperty ButtonStyleProperty = BindableProperty.Create(
            propertyName: nameof(ButtonStyle),
            returnType: typeof(Style),
            declaringType: typeof(ButtonViewCell),
            defaultValue: default(Style),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var buttonView = bindable as ButtonViewCell;
                var style = newValue as Style;
                // A null new value is skipped, so the button keeps whatever style it last
                // received.
                if (buttonView is not null && style is not null)
                {
                    buttonView.Button.Style = style;
                }
            }); 

        public ButtonViewCell()
        {
            // Builds the XAML tree, including the Button that the style callback writes to.
            InitializeComponent();
        }

        public Style ButtonStyle
        {
            get => (Style)GetValue(ButtonStyleProperty);
            set => SetValue(ButtonStyleProperty, value);
        }
    }
}
