/*
 * Base page for the setup screens: it paints the blue gradient, hides the keyboard on taps, adds a
 * skip toolbar item from the view model, and re-checks the connection when the app window resumes.
 * The resume handler is attached in OnAppearing and detached in OnDisappearing, so it runs only
 * while the page is shown.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Ixdalin.Mobile.Core.Ui.UI;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.UI.Base;

namespace Ixdalin.Mobile.Sense.UI.Setup;

public partial class SetupBasePage : GradientContentPage
{
	public override Color GradientTopColor => SenseColors.GradientBlueTop;
	public override Color GradientBottomColor => SenseColors.GradientBlueBottom;

	public SetupBasePage()
	{
		HideSoftInputOnTapped = true;
	}

	protected override void OnBindingContextChanged()
	{
		base.OnBindingContextChanged();
		// The view model may be set before or after the page appears, so the toolbar is rebuilt on
		// both events.
		UpdateToolbarItems();
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();
		UpdateToolbarItems();
		AddWindowListeners();
	}

	protected override void OnDisappearing()
	{
		base.OnDisappearing();
		RemoveWindowListeners();
	}

	protected override bool OnBackButtonPressed()
	{
		// Returning true marks the press as handled, so the hardware back button is blocked on
		// pages that hide their back button.
		return !NavigationPage.GetHasBackButton(this);
	}

	protected virtual void UpdateToolbarItems()
	{
		// When the skip button is hidden, existing toolbar items are left as they are.
		if (BindingContext is SetupBaseViewModel viewModel && viewModel.ShowSkipButton)
		{
			ToolbarItems.Clear();
			ToolbarItems.Add(new ToolbarItem
			{
				Text = viewModel.TxtSkip,
				Command = viewModel.CommandSkip
			});
		}
	}

	private void AddWindowListeners()
	{
		if (BindingContext is BaseSetupConfigurationViewModel viewModel && Window is not null)
		{
			Window.Resumed += Window_Resumed;
		}
	}

	private void RemoveWindowListeners()
	{
		if (BindingContext is BaseSetupConfigurationViewModel viewModel && Window is not null)
		{
			Window.Resumed -= Window_Resumed;
		}
	}

	private void Window_Resumed(object sender, EventArgs e)
	{
		if (BindingContext is BaseSetupConfigurationViewModel viewModel)
		{
			// The returned task is not awaited, so the resume event returns before the check
			// finishes.
			viewModel.CheckConnectionAsync(true);
		}
	}
}
