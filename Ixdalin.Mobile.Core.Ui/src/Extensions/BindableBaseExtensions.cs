/*
 * Subscribes or unsubscribes a PropertyChanged handler on a Prism BindableBase and does nothing
 * when the object is null, so callers need no null check of their own.
 */
using System.ComponentModel;
using Prism.Mvvm;

namespace Ixdalin.Mobile.Core.Ui.Extensions;

public static class BindableBaseExtensions
{
    public static void AddPropertyChanged(this BindableBase obj, PropertyChangedEventHandler eventHandler)
    {
        if (obj is not null)
            obj.PropertyChanged += eventHandler;
    }

    public static void RemovePropertyChanged(this BindableBase obj, PropertyChangedEventHandler eventHandler)
    {
        if (obj is not null)
            obj.PropertyChanged -= eventHandler;
    }
}
