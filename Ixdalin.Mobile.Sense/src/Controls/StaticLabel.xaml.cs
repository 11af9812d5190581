/*
 * A Label subclass that only loads its compiled XAML through InitializeComponent and adds no code
 * of its own.
 */
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class StaticLabel : Label
{
    public StaticLabel()
    {
        InitializeComponent();
    }
}
