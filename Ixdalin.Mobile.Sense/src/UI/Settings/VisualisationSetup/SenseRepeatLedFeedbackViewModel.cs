/*
 * Shows a settings page for how LED feedback repeats, with three choices: no repeating, always on,
 * or a slider from 5 to 60 in steps of 5. Initialize reads a DisplayTime from the navigation
 * parameters, maps it to a mode to mark the selected cell, and builds the cells. It must run
 * before the page lifecycle callbacks or any command, because those dereference the cells. Each
 * user choice publishes a RepeatLedFeedbackChangedEvent carrying a DisplayTime from
 * DisplayTimeMapper, then moves the selection mark. While the page is visible, slider drags block
 * list scrolling.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Graphics;
using Prism.AppModel;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Extensions;
using Ixdalin.Mobile.Sense.Controls;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Events;
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Mappers;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sense.UI.Settings.VisualisationSetup
{
	internal class SenseRepeatLedFeedbackViewModel : SettingsBaseViewModel, IInitialize, IPageLifecycleAware
	{
		private readonly IEventAggregator _eventAggregator;

		/// <summary>
		/// Slider bounds and step; the middle value is the starting position when the stored time
		/// is missing or not positive.
		/// </summary>
		private const int TimeIntervalMinimum = 5;
		private const int TimeIntervalMiddle  = 30;
		private const int TimeIntervalMaximum = 60;
		private const int TimeIntervalStep    = 5;

		private DisplayTime? _displayTime;

		/// <summary>
		/// Created in Initialize and null before it, which is why later members use the
		/// null-forgiving operator.
		/// </summary>
		private GroupedListButtonCell? _alwaysOnButtonCell;
		private GroupedListButtonCell? _alwaysOffButtonCell;
		private HorizontalSliderCell?  _timeIntervalSliderCell;

		public SenseRepeatLedFeedbackViewModel(ISettingsBaseViewModelDependencyContainer dependencyContainer, IEventAggregator eventAggregator) : base(dependencyContainer)
		{
			_eventAggregator = eventAggregator;

			CommandAlwaysOff              = new LockedCommand(OnAlwaysOff);
			// Passes false, so tapping this cell publishes and selects without showing the info
			// alert.
			CommandAlwaysOn               = new LockedCommand(() => OnAlwaysOn(false));
			// The parameter is nullable, so a null value can reach the handler, which ignores it.
			CommandTimeIntervalValueChanged = new DelegateCommand<int?>(OnTimeIntervalValueChanged);
		}

		public ICommand CommandAlwaysOff { get; }

		public ICommand CommandAlwaysOn { get; }

		public ICommand CommandTimeIntervalValueChanged { get; }

		public string TxtTitle           => I18NManager.Translate("settings_visualisation_repeat_led_feedback");
		public string TtNoRepeating      => I18NManager.Translate("settings_visualisation_repeat_led_feedback_no_repeating");
		public string TxtAlwaysOn        => I18NManager.Translate("settings_visualisation_repeat_led_feedback_always_on");
		public string TxtTimeInterval    => I18NManager.Translate("settings_visualisation_repeat_led_feedback_time_interval");
		public string TxtTimeIntervalMin => I18NManager.Translate("settings_visualisation_repeat_led_feedback_min");

		public string TxtAlwaysOnInfoTitle   => I18NManager.Translate("settings_visualisation_repeat_led_feedback_always_on_info_title");
		public string TxtAlwaysOnInfoMessage => I18NManager.Translate("settings_visualisation_repeat_led_feedback_always_on_info_message");

		public void OnAppearing()
		{
			// Paired with the removal in OnDisappearing, so the slider handler is attached only
			// while the page is shown.
			_timeIntervalSliderCell!.AddPropertyChanged(SliderOnPropertyChanged);
		}

		public void OnDisappearing()
		{
			_timeIntervalSliderCell!.RemovePropertyChanged(SliderOnPropertyChanged);
		}

		public void Initialize(INavigationParameters parameters)
		{
			_displayTime = parameters.GetValue<DisplayTime>(Constants.NavigationUrlParameters.LedFeedbackSettingsDisplayTime);
			
			var repeatLedFeedback = DisplayTimeMapper.ToRepeatLedFeedbackEnum(_displayTime);

			_alwaysOffButtonCell = new GroupedListButtonCell
			{
				Title          = TtNoRepeating,
				ShowRightArrow = false,
				IsSelected     = repeatLedFeedback == RepeatLedFeedbackEnum.AlwaysOff,
				CommandOnClick = CommandAlwaysOff
			};

			_alwaysOnButtonCell = new GroupedListButtonCell
			{
				Title          = TxtAlwaysOn,
				ShowRightArrow = false,
				IsSelected     = repeatLedFeedback == RepeatLedFeedbackEnum.AlwaysOn,
				CommandOnClick = CommandAlwaysOn
			};

			var timeInterval = _displayTime?.Time;

			// For example, a Time of null or 0 starts the slider at 30, while a Time of 15 is
			// kept.
			if (timeInterval == null || timeInterval <= 0)
			{
				timeInterval = TimeIntervalMiddle;
			}

			_timeIntervalSliderCell = new HorizontalSliderCell
			{
				Title           = TxtTimeInterval,
				LeftIconSource  = "\uE95E",
				MinValue        = TimeIntervalMinimum,
				MaxValue        = TimeIntervalMaximum,
				Step            = TimeIntervalStep,
				Value           = timeInterval,
				RightText       = $"{{0}} {TxtTimeIntervalMin}",
				BackgroundColor = Colors.White,
				CommandValueChanged = CommandTimeIntervalValueChanged,
				IsSelected          = repeatLedFeedback == RepeatLedFeedbackEnum.TimeInterval
			};

			// All three cells go into one group, with null passed as the group's second argument.
			Items.ReplaceWith(CreateCellsGroup(new List<BaseCell>
			{
				_alwaysOffButtonCell,
				_alwaysOnButtonCell,
				_timeIntervalSliderCell
			}, null));
		}

		private void OnAlwaysOff()
		{
			// The event goes out first and the selection mark follows, the same order used by the
			// other two handlers.
			_eventAggregator.GetEvent<RepeatLedFeedbackChangedEvent>().Publish(DisplayTimeMapper.ToDisplayTime(RepeatLedFeedbackEnum.AlwaysOff));

			UpdateSelection(RepeatLedFeedbackEnum.AlwaysOff);
		}

		private void OnAlwaysOn(bool showAlert)
		{
			// The whole body is queued on the main thread because it shows a dialog and changes
			// bound cells. When the alert is shown, publishing waits until it is dismissed.
			MainThread.BeginInvokeOnMainThread(async () =>
			{
				if (showAlert)
				{
					await PageDialogService.DisplayAlertAsync(TxtAlwaysOnInfoTitle, TxtAlwaysOnInfoMessage, TxtOk);
				}

				_eventAggregator.GetEvent<RepeatLedFeedbackChangedEvent>().Publish(DisplayTimeMapper.ToDisplayTime(RepeatLedFeedbackEnum.AlwaysOn));

				UpdateSelection(RepeatLedFeedbackEnum.AlwaysOn);
			});
		}

		private void OnTimeIntervalValueChanged(int? time)
		{
			// A null value publishes nothing and leaves the current selection as it was.
			if (time == null)
			{
				return;
			}

			_eventAggregator.GetEvent<RepeatLedFeedbackChangedEvent>()
			                .Publish(DisplayTimeMapper.ToDisplayTime(RepeatLedFeedbackEnum.TimeInterval, time));

			UpdateSelection(RepeatLedFeedbackEnum.TimeInterval);
		}

		private void UpdateSelection(RepeatLedFeedbackEnum repeatLedFeedback)
		{
			// Clearing all three flags before setting one keeps at most one cell marked as
			// selected.
			_alwaysOffButtonCell!.IsSelected    = false;
			_alwaysOnButtonCell!.IsSelected     = false;
			_timeIntervalSliderCell!.IsSelected = false;

			switch (repeatLedFeedback)
			{
				case RepeatLedFeedbackEnum.AlwaysOff:
					_alwaysOffButtonCell.IsSelected = true;
				break;
				case RepeatLedFeedbackEnum.AlwaysOn:
					_alwaysOnButtonCell.IsSelected = true;
				break;
				case RepeatLedFeedbackEnum.TimeInterval:
					_timeIntervalSliderCell.IsSelected = true;
				break;
			}
		}

		private void SliderOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			// Only IsMoving changes from this slider cell matter. Inverting the flag blocks page
			// scrolling while the thumb is dragged and restores it when the thumb is released.
			if (e.PropertyName.Equals(HorizontalSlider.IsMovingProperty.PropertyName) && sender == _timeIntervalSliderCell)
			{
				IsScrollingAllowed = !_timeIntervalSliderCell!.IsMoving;
			}
		}
	}
}
