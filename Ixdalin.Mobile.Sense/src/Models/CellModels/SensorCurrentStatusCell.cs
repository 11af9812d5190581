/*
 * Holds the bindable state of one sensor reading, with three computed properties derived from the
 * stored ones. Setters whose values feed a computed property re-announce it when SetProperty
 * returns true: SensorStatus, Value and Unit feed ValueWithUnit, and SensorInfoStep feeds
 * SensorColorType and ShowStepLabel.
 */
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Enums;
using Ixdalin.Mobile.Sdk.IotData.Models;
using System.Windows.Input;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// The current reading of one sensor on the dashboard, coloured by the range step it falls in.
/// </summary>
public class SensorCurrentStatusCell : BaseCell
{
    private string _title;
    public string Title { get => _title; set => SetProperty(ref _title, value); }

    private string _subtitle;
    public string Subtitle { get => _subtitle; set => SetProperty(ref _subtitle, value); }

    private SensorType _sensorType;
    public SensorType SensorType { get => _sensorType; set => SetProperty(ref _sensorType, value); }

    private SensorCurrentStatus _sensorStatus;
    public SensorCurrentStatus SensorStatus
    {
        get => _sensorStatus;
        set
        {
            // ValueWithUnit is re-announced only when SetProperty reports a real change, because
            // the formatted text is taken from the status whenever one is set.
            if (SetProperty(ref _sensorStatus, value))
            {
                RaisePropertyChanged(nameof(ValueWithUnit));
            }
        }
    }

    private ICommand _commandOnClick;
    public ICommand CommandOnClick { get => _commandOnClick; set => SetProperty(ref _commandOnClick, value); }

    private SensorInfoStep _sensorInfoStep;
    public SensorInfoStep SensorInfoStep
    {
        get => _sensorInfoStep;
        set
        {
            if (SetProperty(ref _sensorInfoStep, value))
            {
                RaisePropertyChanged(nameof(SensorColorType));
                RaisePropertyChanged(nameof(ShowStepLabel));
            }
        }
    }

    private string _value;
    public string Value
    {
        get => _value;
        set
        {
            if (SetProperty(ref _value, value))
            {
                RaisePropertyChanged(nameof(ValueWithUnit));
            }
        }
    }

    private string _unit;
    public string Unit
    {
        get => _unit;
        set
        {
            if (SetProperty(ref _unit, value))
            {
                RaisePropertyChanged(nameof(ValueWithUnit));
            }
        }
    }

    /// <summary>
    /// Null whenever SensorInfoStep is null.
    /// </summary>
    public SensorColorType? SensorColorType => SensorInfoStep?.ColorType;

    /// <summary>
    /// True only when a step is set and the status has a non-empty ApLabel; a null SensorStatus
    /// gives false.
    /// </summary>
    public bool ShowStepLabel => SensorInfoStep != null && !string.IsNullOrEmpty(SensorStatus?.ApLabel);

    /// <summary>
    /// A set SensorStatus wins over Value and Unit: a status whose Value formats as 21.5 with Unit
    /// °C gives "21.5 °C". With no status, Value "40" and a null Unit give "40 ", which Trim turns
    /// into "40".
    /// </summary>
    public string ValueWithUnit => SensorStatus != null ? $"{SensorStatus.Value} {SensorStatus.Unit}".Trim() : $"{Value} {Unit}".Trim();
}
