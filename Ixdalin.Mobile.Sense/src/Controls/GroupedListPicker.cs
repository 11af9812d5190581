/*
 * A Picker subclass that adds no behavior; its constructor is empty.
 */
namespace Ixdalin.Mobile.Sense.Controls;

public class GroupedListPicker : Picker
{
    public GroupedListPicker()
    {
    }
}
