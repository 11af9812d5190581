/*
 * Code-behind for the registration page that scrolls so the city suggestion list under the address
 * block's zip and city entries stays above the on-screen keyboard. While the page is shown,
 * ShowCities changes and keyboard height updates both lead to ScrollToCities. That method scrolls
 * only when the list is shown, one of those entries has focus and the computed offset is positive.
 */
using System.ComponentModel;
using Prism.Ioc;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Core.Ui.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Controls;
using Ixdalin.Mobile.Sense.UI.Base;

namespace Ixdalin.Mobile.Sense.UI.Onboarding;

public partial class RegisterPage
{
    private const int CitiesListMargin = 16;
    private const int CityCellHeight = 34;
    /// <summary>
    /// Last height reported by the keyboard manager; zero until the first report.
    /// </summary>
    private float _keyboardHeight;

    public RegisterPage()
    {
        InitializeComponent();

        NavigationPage.SetBackButtonTitle(this, string.Empty);

        HideSoftInputOnTapped = true;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        if (BindingContext is RegisterViewModel viewModel)
        {
            // Removed again in OnDisappearing, so a hidden page does not react to view model
            // changes.
            viewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        IKeyboardManager keyboardManager = (IKeyboardManager)ContainerLocator.Container.Resolve(typeof(IKeyboardManager));
        // Assignment replaces any handler set earlier, and nothing clears it when the page
        // disappears.
        keyboardManager.KeyboardHeightChanged = (height) => OnKeyboardHeightChanged(height);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        if (BindingContext is RegisterViewModel viewModel)
        {
            viewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }
    }

    private void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(RegisterViewModel.ShowCities))
        {
            // Scrolls only once a keyboard height above zero has been reported.
            if (_keyboardHeight > 0)
            {
                ScrollToCities();
            }
        }
    }

    private void OnKeyboardHeightChanged(float keyboardHeight)
    {
        // Stored first because ScrollToCities reads it.
        _keyboardHeight = keyboardHeight;
        ScrollToCities();
    }

    private void ScrollToCities()
    {
        if (BindingContext != null)
        {
            if (BindingContext is RegisterViewModel viewModel && viewModel.ShowCities)
            {
                if (ItemsRegisterProfessionalContainer.Children.FirstOrDefault(x => x is CompanyAddressDetails) is ContentView addressDetail)
                {
                    View? zipCodeEntry = addressDetail.FindByName<View>("ZipCodeEntry");
                    View? cityEntry = addressDetail.FindByName<View>("CityEntry");

                    if (zipCodeEntry != null && cityEntry != null)
                    {
                        Entry? zipEntry = zipCodeEntry.FindByName<Entry>("EntryView");
                        Entry? cityEntryView = cityEntry.FindByName<Entry>("EntryView");

                        if ((zipEntry != null && zipEntry.IsFocused) || (cityEntryView != null && cityEntryView.IsFocused))
                        {
                            // Example: the target is 34*4 + 32 = 168 below the address block's
                            // top. With Frame.Y 600, ScrollY 100 and keyboard 300, the offset is
                            // 600 + 168 - 400 = 368, so the page scrolls to 468. A zero or
                            // negative offset leaves it in place.
                            const int entryExtraPadding = 32;
                            const int citiesListMarginTop = CityCellHeight * 4;
                            double desiredScrollTop = addressDetail.Frame.Y + citiesListMarginTop + entryExtraPadding - (Scroll.ScrollY + _keyboardHeight);
                            if (desiredScrollTop > 0)
                            {
                                Scroll.ScrollToAsync(0, Scroll.ScrollY + desiredScrollTop, true);
                            }
                        }
                    }
                }
            }
        }
    }
}
