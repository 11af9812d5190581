using Microsoft.Maui.Graphics;
using Prism.Events;

namespace Ixdalin.Mobile.Core.Ui.UI;

/// <summary>
/// Carries the new top colour of a gradient page's background, so the navigation bar can follow
/// it.
/// </summary>
public class GradientBackgroundChangedEvent : PubSubEvent<Color>
{
}
