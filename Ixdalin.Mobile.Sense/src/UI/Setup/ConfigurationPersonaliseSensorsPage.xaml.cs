/*
 * Runs a setup page that animates floating dots while it is on screen and follows its view model's
 * changes. When the view model reports "Items", the items scroll view jumps down. Handler
 * subscription and animation are started on appearing and undone on disappearing.
 */
using Microsoft.Maui.Controls.Xaml;
using Ixdalin.Mobile.Sense.Controls;
using Ixdalin.Mobile.Sense.Utils;

namespace Ixdalin.Mobile.Sense.UI.Setup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigurationPersonaliseSensorsPage : SetupBasePage
    {
        public ConfigurationPersonaliseSensorsPage()
        {
            InitializeComponent();
        }
		/// <summary>
		/// On appearing
		/// </summary>
		protected override void OnAppearing()
        {
            base.OnAppearing();
            FloatingDotsView.StartDotsAnimation();
			// Subscribes only when the binding context is a
			// ConfigurationPersonaliseSensorsViewModel; any other context gets no scroll updates.
			ConfigurationPersonaliseSensorsViewModel? bindingContext = BindingContext as ConfigurationPersonaliseSensorsViewModel;
			if (bindingContext != null)
			{
				bindingContext.PropertyChanged += ConfigurationPersonaliseSensorsPage_PropertyChanged;
			}
		}

		/// <summary>
		/// On disappearing
		/// </summary>
		protected override void OnDisappearing()
        {
            base.OnDisappearing();
			FloatingDotsView.StopDotsAnimation();
            ConfigurationPersonaliseSensorsViewModel? bindingContext = BindingContext as ConfigurationPersonaliseSensorsViewModel;
            if (bindingContext != null)
            {
                // Pairs with the attach in OnAppearing, so repeated appear/disappear cycles don't
                // stack handlers.
                bindingContext.PropertyChanged -= ConfigurationPersonaliseSensorsPage_PropertyChanged;
            }
        }

        private async void ConfigurationPersonaliseSensorsPage_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (BindingContext != null)
			{
				if (e.PropertyName.Equals("Items"))
				{
					// Scrolls without animation to a vertical offset equal to the view's own
					// height; a 600-unit-tall view moves to y = 600.
					await ItemsScrollView.ScrollToAsync(0, ItemsScrollView.Height, false);
				}
			}
		}
	}
}
