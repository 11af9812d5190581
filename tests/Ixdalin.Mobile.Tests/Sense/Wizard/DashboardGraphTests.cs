/*
 * Sets GraphView's data twice and inspects a snapshot of each repaint: airflow entries must draw
 * something, and an empty entry list must leave a blank surface.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sense.Controls;
using Ixdalin.Mobile.Sense.UI.Dashboard;
using SkiaSharp;
using SkiaSharp.Views.Maui.Controls;

namespace Ixdalin.Mobile.Tests.Sense.Wizard;

/// <summary>The dashboard's chart painting in the running app (its container gives the chart its managers).</summary>
[Collection("Sense wizard")]
public class DashboardGraphTests
{
    [Fact]
    public async Task TheVentilationChartPaintsBeforeItsRangesArrive_AndAChartWithoutEntriesClearsTheLastOne()
    {
        // Awaiting the shared stack resumes on the phone's main thread, where the view is then
        // built.
        await WizardStack.GetAsync();
        var graph = new GraphView();
        var canvas = (SKCanvasView)((Grid)graph.Content).Children[0];
        SKBitmap? painted = null;
        // Each paint replaces the snapshot, so the asserts always see the latest frame.
        canvas.PaintSurface += (_, e) => painted = SKBitmap.FromImage(e.Surface.Snapshot());
#pragma warning disable CS0618 // no platform lays the view out here
        // Both views get a 360×240 size by hand, which needs the obsolete Layout call.
        graph.Layout(new Rect(0, 0, 360, 240));
        canvas.Layout(new Rect(0, 0, 360, 240));
#pragma warning restore CS0618

        // A Waves dashboard binds its ventilation chart before the airflow ranges are known.
        var hours = Enumerable.Range(0, 24).Select(h => new DeviceGraphDataPoint { DateTime = DateTime.Today.AddHours(h), Value = 30 + h }).ToList();
        graph.GraphData = new GraphDataModel { SensorType = SensorType.Airflow, Name = "Ventilation", DeviceType = DeviceType.Waves, Entries = hours, CurrentValue = 50 };
        Assert.Contains(painted!.Pixels, p => p.Alpha != 0);

        graph.GraphData = new GraphDataModel { SensorType = SensorType.Airflow, Name = "Ventilation", DeviceType = DeviceType.Waves, Entries = [] };
        // Every pixel transparent: the earlier chart was cleared.
        Assert.DoesNotContain(painted!.Pixels, p => p.Alpha != 0);
    }
}
