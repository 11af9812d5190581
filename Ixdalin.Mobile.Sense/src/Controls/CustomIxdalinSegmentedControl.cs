/*
 * Builds a row of equally wide, tappable segments from a bindable list of titles and tracks which
 * one is active through a bindable index. Assigning SegmentsTitles clears the grid, creates one
 * item per title with its position as Index, and gives every item the same CommandSelectSegment. A
 * tap runs that command, which writes ActiveSegmentIndex, whose change callback calls
 * SetActiveSegment to move the active flag and recompute separators. The title rebuild reads the
 * current ActiveSegmentIndex, so that index must already fall inside the new list of titles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Microsoft;

namespace Ixdalin.Mobile.Sense.Controls;

using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Extensions;

#region Bindable Properties

public partial class CustomIxdalinSegmentedControl :Border
{
/// <summary>
/// Defaults to 0; MAUI runs the change callback only when the stored value actually differs, so
/// reassigning the current index does nothing.
/// </summary>
public static readonly BindableProperty ActiveSegmentIndexProperty =
        BindableProperty.Create(nameof(ActiveSegmentIndex),
                                typeof(int),
                                typeof(CustomIxdalinSegmentedControl),
                                propertyChanged: ActiveSegmentIndexPropertyChanged);

    /// <summary>
    /// Only a new assignment triggers a rebuild; changing the contents of the same enumerable
    /// instance does not.
    /// </summary>
    public static readonly BindableProperty SegmentsTitlesProperty =
    BindableProperty.Create(nameof(SegmentsTitles),
                            typeof(IEnumerable<string>),
                            typeof(CustomIxdalinSegmentedControl),
                            propertyChanged: SegmentsTitlesPropertyChanged);



    public int ActiveSegmentIndex
    {
        get => (int)GetValue(ActiveSegmentIndexProperty);
        set => SetValue(ActiveSegmentIndexProperty, value);
    }

    public IEnumerable<string> SegmentsTitles
    {
        get => (IEnumerable<string>)GetValue(SegmentsTitlesProperty);
        set => SetValue(SegmentsTitlesProperty, value);
    }

    /// <summary>
    /// Stays null until titles are first set, which is why SetActiveSegment checks for null or
    /// empty before touching it.
    /// </summary>
    public IEnumerable<CustomIxdalinSegmentedControlItem> Segments { get; set; }

    public ICommand CommandSelectSegment;

    public CustomIxdalinSegmentedControl()
    {
        this.InitializeComponent();
        // Created once and handed to every segment item on each rebuild, so all taps route to
        // OnSelectSegment.
        this.CommandSelectSegment = new LockedCommand<int?>(OnSelectSegment);
        // This equals the default of 0, so no change callback fires here, and Segments is still
        // null at this point anyway.
        ActiveSegmentIndex = 0;
    }

    private static void ActiveSegmentIndexPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CustomIxdalinSegmentedControl segmentedControl && newValue is int nextSegment)
        {
            segmentedControl.SetActiveSegment(nextSegment);
        }
    }

    private void OnSelectSegment(int? selectedSegmentIndex)
    {
        // A null argument is ignored and leaves the active segment unchanged.
        if(selectedSegmentIndex != null)
        {
            ActiveSegmentIndex = selectedSegmentIndex.Value;
        }
    }

    private static void SegmentsTitlesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CustomIxdalinSegmentedControl segmentedControl &&
            newValue is IEnumerable<string> titles)
        {
            var newSegments = new List<CustomIxdalinSegmentedControlItem>();
            var newColumnDefinitions = new ColumnDefinitionCollection();
            segmentedControl.SegmentsLayout.Clear();
            // The position in the titles sequence gives each item both its Index and its grid
            // column.
            for (int i = 0; i < titles.Count(); i++)
            {
                var segment = new CustomIxdalinSegmentedControlItem
                {
                    Index = i,
                    Title = titles.ElementAt(i),
                    CommandOnClick = segmentedControl.CommandSelectSegment,
                    IsActive = false
                };

                newSegments.Add(segment);
                // Every column is 1 star, so the items split the width equally; with three titles
                // each gets one third.
                newColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // Earlier items were removed from the grid above, so setting titles again
                // replaces the old cells.
                segmentedControl.SegmentsLayout.Add(segment, i, 0);
            }

            // The index must lie between 0 and count minus 1: an index of 2 with only two titles
            // makes the list indexer throw, and an empty titles list fails here too.
            newSegments[segmentedControl.ActiveSegmentIndex].IsActive = true;
            newSegments.Last().IsLast = true;

            segmentedControl.Segments = newSegments;
            segmentedControl.SegmentsLayout.ColumnDefinitions = newColumnDefinitions;
            
            // The new items start with default separator flags, so this call sets up the
            // separators for the fresh list.
            segmentedControl.SetActiveSegment(segmentedControl.ActiveSegmentIndex);
        }
    }

    /// <summary>
    /// Clears every active flag, then hides the separator on the first item, on the active item and
    /// on the item right after it. With four segments and index 1, items 0, 1 and 2 hide it and
    /// only item 3 shows one.
    /// </summary>
    private void SetActiveSegment(int activeSegmentIndex)
    {
        if (Segments.IsNullOrEmpty() == false)
        {
            foreach (var segment in Segments)
            {
                segment.IsActive = false;
                segment.ShowSeparator = true;
            }

            Segments.ElementAt(0).ShowSeparator = false;

            var activeSegment = Segments.ElementAt(activeSegmentIndex);
            activeSegment.IsActive = true;
            activeSegment.ShowSeparator = false;

            // Skips the following item when the active segment is the last one, so the lookup
            // never runs past the end.
            if (activeSegmentIndex + 1 < Segments.Count())
            {
                Segments.ElementAt(activeSegmentIndex + 1).ShowSeparator = false;
            }
        }
    }
}

#endregion
