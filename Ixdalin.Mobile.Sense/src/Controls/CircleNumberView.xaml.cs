namespace Ixdalin.Mobile.Sense.Controls
{
    /// <summary>
    /// The view of a blue (or other colored) circle with a number in it
    /// </summary>
    public partial class CircleNumberView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CircleNumberView"/> class.
        /// </summary>
        public CircleNumberView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Identifies the <see cref="NumberTextProperty"/> dependency property.
        /// </summary>
        public static readonly BindableProperty NumberTextProperty = BindableProperty.Create(
            nameof(NumberText),
            typeof(string),
            typeof(CircleNumberView),
            default(string),
            BindingMode.TwoWay,
            propertyChanged: NumberTextPropertyChanged);

        /// <summary>
        /// Gets or sets the number text.
        /// </summary>
        public string NumberText
        {
            get { return (string)GetValue(NumberTextProperty); }
            set { SetValue(NumberTextProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="NumberBackgroundColorProperty"/> dependency property.
        /// </summary>
        public static readonly BindableProperty NumberBackgroundColorProperty = BindableProperty.Create(
            nameof(NumberBackgroundColor),
            typeof(Color),
            typeof(CircleNumberView),
            default(string),
            BindingMode.TwoWay,
            propertyChanged: NumberBackgroundColorPropertyChanged);

        /// <summary>
        /// Gets or sets the number background color.
        /// </summary>
        public Color NumberBackgroundColor
        {
            get { return (Color)GetValue(NumberBackgroundColorProperty); }
            set { SetValue(NumberBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="NumberSizeProperty"/> dependency property.
        /// </summary>
        public static readonly BindableProperty NumberSizeProperty = BindableProperty.Create(
            nameof(NumberSize),
            typeof(double),
            typeof(CircleNumberView),
            default(double),
            BindingMode.TwoWay,
            propertyChanged: NumberSizePropertyChanged);

        /// <summary>
        /// Gets or sets the number size.
        /// </summary>
        public double NumberSize
        {
            get { return (double)GetValue(NumberSizeProperty); }
            set { SetValue(NumberSizeProperty, value); }
        }

        /// <summary>
        /// Copies the bound string into the label; a null value fails the pattern match, so
        /// clearing the property leaves the previous text showing.
        /// </summary>
        private static void NumberTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is CircleNumberView circleNumberView && newValue is string stringValue)
            {
                circleNumberView.Label.Text = stringValue;
            }
        }

        /// <summary>
        /// Only a Color instance is applied, so the string default declared for this property never
        /// reaches the border.
        /// </summary>
        private static void NumberBackgroundColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is CircleNumberView circleNumberView && newValue is Color colorValue)
            {
                circleNumberView.BackgroundView.BackgroundColor = colorValue;
            }
        }

        /// <summary>
        /// One value drives both sides so the border stays square, which the half-size corner
        /// radius then turns into a full circle.
        /// </summary>
        private static void NumberSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is CircleNumberView circleNumberView && newValue is double doubleValue)
            {
                circleNumberView.BackgroundView.HeightRequest = doubleValue;
                circleNumberView.BackgroundView.WidthRequest = doubleValue;
                // Without a stroke the filled area is the whole circle; a visible stroke would
                // draw an outline around it.
                circleNumberView.BackgroundView.StrokeThickness = 0;
                // A corner radius of half the side makes the rounded rectangle a circle, e.g. a
                // size of 24 gives a radius of 12.
                circleNumberView.BackgroundView.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = new CornerRadius(doubleValue / 2) };
            }
        }
    }
}
