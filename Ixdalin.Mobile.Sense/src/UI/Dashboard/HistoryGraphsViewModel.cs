/*
 * Loads a device's day and week sensor history in the background and turns the chosen range into
 * per-sensor graph models for the dashboard's history view. StartLoadHistoryDayData and
 * StartLoadHistoryWeekData are expected to run first, with CurrentDevice set. They store the
 * running task and, on success, cache the result with every point time converted to local time.
 * The day and week commands reuse that cache or await the stored task, then rebuild
 * HistoryGraphsData, the current time and the slider times from it. If no data arrives, the
 * commands show the empty state.
 */
using System.Windows.Input;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Enums;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Models;
using Ixdalin.Mobile.Sense.UI.Base;
using Ixdalin.Mobile.Sense.UI.Settings;

namespace Ixdalin.Mobile.Sense.UI.Dashboard;

public class HistoryGraphsViewModel : BaseViewModel
{
    #region Fields

    /// <summary>
    /// Created up front because CreateHistoryGraphs fills this collection in place with ReplaceWith
    /// and does not assign a new one.
    /// </summary>
    private CustomIxdalinObservableCollection<GraphDataModel> _historyGraphsData = new ();
    private DeviceGraphData _dayHistoryData;
    private DeviceGraphData _weekHistoryData;
    /// <summary>
    /// Set only by the Start methods. A faulted task stays stored here, so after a failure each
    /// later open shows the empty state until the matching Start method runs again.
    /// </summary>
    private Task _dayGraphTask;
    private Task _weekGraphTask;

    private IDevice _currentDevice;
    private DateTime _historyGraphsCurrentTime;
    private bool _showHistory;
    private bool _showDayHistory;
    private List<DateTime> _historyGraphSliderDateTimes;
    /// <summary>
    /// Callback set by the owner to receive the day load's sensor infos. It is called with null
    /// when the day load fails.
    /// </summary>
    private Action<List<SensorInfo>> _setSensorInfos;

    #endregion

    #region Constructors

    public HistoryGraphsViewModel(IBaseViewModelDependencyContainer dependencyContainer)
        : base(dependencyContainer)
    {
        CommandHistory = new LockedAsyncCommand(OnHistoryAsync);
        CommandCloseHistory = new LockedCommand(OnCloseHistory);
        CommandHistoryDay = new LockedAsyncCommand(OnHistoryDayAsync);
        CommandHistoryWeek = new LockedAsyncCommand(OnHistoryWeekAsync);
    }

    #endregion

    #region Public Properties

    public string TxtHistoryDay => I18NManager.Translate("dashboard_history_day");

    public string TxtHistoryWeek => I18NManager.Translate("dashboard_history_week");

    public ICommand CommandHistory { get; }

    public ICommand CommandCloseHistory { get; }
    
    public ICommand CommandHistoryDay { get; }
    
    public ICommand CommandHistoryWeek { get; }

    public IDevice CurrentDevice
    {
        get => _currentDevice;
        set => SetProperty(ref _currentDevice, value);
    }

    public CustomIxdalinObservableCollection<GraphDataModel> HistoryGraphsData
    {
        get => _historyGraphsData;
        set => SetProperty(ref _historyGraphsData, value);
    }

    public DateTime HistoryGraphsCurrentTime
    {
        get => _historyGraphsCurrentTime;
        set => SetProperty(ref _historyGraphsCurrentTime, value);
    }

    public bool ShowHistory
    {
        get => _showHistory;
        set => SetProperty(ref _showHistory, value);
    }
    
    public bool ShowDayHistory
    {
        get => _showDayHistory;
        set => SetProperty(ref _showDayHistory, value);
    }

    public List<DateTime> HistoryGraphSliderDateTimes
    {
        get => _historyGraphSliderDateTimes;
        set => SetProperty(ref _historyGraphSliderDateTimes, value);
    }

    public Action<List<SensorInfo>> SetSensorInfos
    {
        get => _setSensorInfos;
        set => SetProperty(ref _setSensorInfos, value);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Starts the load without awaiting it, so the view can show while data arrives.
    /// OnHistoryDayAsync picks up the result later through _dayGraphTask.
    /// </summary>
    public void StartLoadHistoryDayData()
    {
        _dayGraphTask = LoadHistoryDayDataAsync();
    }
    public void StartLoadHistoryWeekData()
    {
        _weekGraphTask = LoadHistoryWeekDataAsync();
    }

    #endregion

    #region Private Methods

    private async Task LoadHistoryDayDataAsync()
    {
        // Reads CurrentDevice, so it must be set before StartLoadHistoryDayData runs.
        var dayGraphData = await CurrentDevice.DashboardManager.GetDayOrWeekGraphDataAsync(DayWeekOption.Day);
        if (dayGraphData.IsSuccess && dayGraphData.Result != null)
        {
            _dayHistoryData = dayGraphData.Result;

            // convert all DateTime to local time
            _dayHistoryData.Data.ForEach(x => x.Item2?.Values.ForEach(a => a.DateTime = a.DateTime.ToLocalTime()));

            // When the result has no SensorInfo, the ?. makes the argument null, the same value a
            // failed load passes.
            SetSensorInfos?.Invoke(dayGraphData.Result.SensorInfo?.Select(x => x.Item2).ToList());
        }
        else
        {
            _dayHistoryData = null;
            SetSensorInfos?.Invoke(null);
        }
    }

    /// <summary>
    /// Mirrors the day load but never calls SetSensorInfos. In this class the published sensor
    /// infos therefore come only from the day data.
    /// </summary>
    private async Task LoadHistoryWeekDataAsync()
    {
        var weekGraphData = await CurrentDevice.DashboardManager.GetDayOrWeekGraphDataAsync(DayWeekOption.Week);
        if (weekGraphData.IsSuccess && weekGraphData.Result != null)
        {
            _weekHistoryData = weekGraphData.Result;

            // convert all DateTime to local time
            _weekHistoryData.Data.ForEach(x => x.Item2?.Values.ForEach(a => a.DateTime = a.DateTime.ToLocalTime()));
        }
        else
        {
            _weekHistoryData = null;
        }
    }

    private async Task OnHistoryAsync()
    {
        await OnHistoryDayAsync();
        // Set only after the day graphs are built, so the panel opens with data or the empty state
        // already in place.
        ShowHistory = true;
    }

    private void OnCloseHistory()
    {
        ShowHistory = false;
    }

    private async Task OnHistoryDayAsync()
    {
        // A failed load is shown as the empty state, so the busy flag is always reset.
        IsBusy = true;

        if (_dayHistoryData == null && _dayGraphTask != null)
        {
            // Waits for the background day load when no data is cached yet; skipped if
            // StartLoadHistoryDayData was never called.
            try
            {
                // Awaiting a task that has already faulted rethrows its exception, and the catch
                // turns that into the empty state.
                await _dayGraphTask;
            }
            catch (Exception)
            {
                _dayHistoryData = null;
            }
        }

        ShowDayHistory = true;
        CreateHistoryGraphs(_dayHistoryData);

        IsBusy = false;
    }

    private async Task OnHistoryWeekAsync()
    {
        IsBusy = true;

        if (_weekHistoryData == null && _weekGraphTask != null)
        {
            // Same wait for the week load; skipped if StartLoadHistoryWeekData was never called.
            try
            {
                await _weekGraphTask;
            }
            catch (Exception)
            {
                _weekHistoryData = null;
            }
        }

        // False marks week mode. This flag is the only thing that tells the view which range is on
        // screen.
        ShowDayHistory = false;
        CreateHistoryGraphs(_weekHistoryData);

        IsBusy = false;
    }

    private void CreateHistoryGraphs(DeviceGraphData graphData)
    {
        // A null result, a null Data list and an empty Data list all lead to the empty branch.
        if (graphData?.Data != null && graphData.Data.Any())
        {
            var devicesData = new List<GraphDataModel>();
            foreach (var graphDetails in graphData.Data)
            {
                devicesData.Add(CreateGraphData(graphData, graphDetails.Item1));
            }

            HistoryGraphsData.ReplaceWith(devicesData);
            // Current time and slider come from the first series only. For example, if its points
            // are at 10:00, 10:15 and 10:30, the slider gets those three times and the current
            // time is 10:30.
            var firstValues = graphData.Data.First().Item2?.Values;
            HistoryGraphsCurrentTime = firstValues != null && firstValues.Any()
                ? firstValues.Last().DateTime
                : DateTime.UtcNow.ToLocalTime();
            HistoryGraphSliderDateTimes = firstValues?.Select(x => x.DateTime).ToList() ?? new List<DateTime>();
        }
        else
        {
            HistoryGraphsData?.Clear();
            HistoryGraphsCurrentTime = DateTime.UtcNow.ToLocalTime();
            // Clears the existing list in place instead of assigning a new one, so no property
            // change is raised for the slider times.
            HistoryGraphSliderDateTimes?.Clear();
        }
    }

    private GraphDataModel CreateGraphData(DeviceGraphData graphData, SensorType sensorType)
    {
        // get the sensor info
        SensorInfo sensorInfo = null;
        if (graphData.SensorInfo != null)
        {
            // First throws InvalidOperationException when SensorInfo is non-null but has no entry
            // for this type. A non-null SensorInfo list must therefore cover every sensor type in
            // Data.
            sensorInfo = graphData.SensorInfo.First(x => x.Item1 == sensorType).Item2;
        }

        return new GraphDataModel
        {
            SensorType = sensorType,
            Name = sensorInfo?.Name,
            Description = sensorInfo?.Description,
            SensorInfo = sensorInfo,
            Entries = graphData.Data.First(x => x.Item1 == sensorType).Item2?.Values,
            DeviceType = CurrentDevice.Device.DeviceType
        };
    }

    #endregion
}
