// Stand-in for the XamForms.Controls.Calendar package, written for this project.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace XamForms.Controls
{
    public class DateTimeEventArgs : EventArgs
    {
        public DateTimeEventArgs(DateTime dateTime)
        {
            DateTime = dateTime;
        }

        public DateTime DateTime { get; }
    }

    /// <summary>
    /// A month view: a title with arrows to the previous and next month, the weekday names and
    /// one button a day. Clicking a day raises DateClicked with that date.
    /// </summary>
    public class Calendar : ContentView
    {
        public static readonly BindableProperty DatesBackgroundColorProperty = Create(nameof(DatesBackgroundColor), Color.White);
        public static readonly BindableProperty DatesTextColorProperty = Create(nameof(DatesTextColor), Color.Black);
        public static readonly BindableProperty DatesFontSizeProperty = Create(nameof(DatesFontSize), 14d);
        /// <summary>
        /// This stub never reads the two outside-month properties. It leaves the grid cells before
        /// the first and after the last day of the month empty, while the package fills them with
        /// days of the adjacent months in these colours.
        /// </summary>
        public static readonly BindableProperty DatesBackgroundColorOutsideMonthProperty = Create(nameof(DatesBackgroundColorOutsideMonth), Color.White);
        public static readonly BindableProperty DatesTextColorOutsideMonthProperty = Create(nameof(DatesTextColorOutsideMonth), Color.Gray);
        public static readonly BindableProperty BorderWidthProperty = Create(nameof(BorderWidth), 1d);
        public static readonly BindableProperty BorderColorProperty = Create(nameof(BorderColor), Color.LightGray);
        public static readonly BindableProperty WeekdaysTextColorProperty = Create(nameof(WeekdaysTextColor), Color.Black);
        public static readonly BindableProperty WeekdaysBackgroundColorProperty = Create(nameof(WeekdaysBackgroundColor), Color.Transparent);
        public static readonly BindableProperty WeekdaysFontSizeProperty = Create(nameof(WeekdaysFontSize), 14d);
        public static readonly BindableProperty TitleLabelTextColorProperty = Create(nameof(TitleLabelTextColor), Color.Black);
        public static readonly BindableProperty TitleLabelFontSizeProperty = Create(nameof(TitleLabelFontSize), 16d);
        public static readonly BindableProperty TitleLeftArrowTextColorProperty = Create(nameof(TitleLeftArrowTextColor), Color.Black);
        public static readonly BindableProperty TitleRightArrowTextColorProperty = Create(nameof(TitleRightArrowTextColor), Color.Black);
        /// <summary>
        /// No date is ever selected in this stub. A click only raises DateClicked, and the Selected
        /// properties are never applied to any button. The package also sets its SelectedDate and
        /// restyles that date's button with these values.
        /// </summary>
        public static readonly BindableProperty SelectedFontSizeProperty = Create(nameof(SelectedFontSize), 14d);
        public static readonly BindableProperty SelectedBorderWidthProperty = Create(nameof(SelectedBorderWidth), 1d);
        public static readonly BindableProperty SelectedBorderColorProperty = Create(nameof(SelectedBorderColor), Color.Blue);
        public static readonly BindableProperty SelectedTextColorProperty = Create(nameof(SelectedTextColor), Color.Black);
        /// <summary>
        /// This stub has no MinDate or MaxDate, so no day is ever disabled, and
        /// DisableDatesLimitToMaxMinRange and the Disabled properties below change nothing. In the
        /// package, dates outside that range are shown disabled with these values.
        /// </summary>
        public static readonly BindableProperty DisableDatesLimitToMaxMinRangeProperty = Create(nameof(DisableDatesLimitToMaxMinRange), false);
        public static readonly BindableProperty DisabledBackgroundColorProperty = Create(nameof(DisabledBackgroundColor), Color.Transparent);
        public static readonly BindableProperty DisabledBorderWidthProperty = Create(nameof(DisabledBorderWidth), 0d);
        public static readonly BindableProperty DisabledBorderColorProperty = Create(nameof(DisabledBorderColor), Color.Transparent);
        public static readonly BindableProperty DisabledFontSizeProperty = Create(nameof(DisabledFontSize), 14d);
        public static readonly BindableProperty DisabledTextColorProperty = Create(nameof(DisabledTextColor), Color.Gray);

        private DateTime _month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

        public Calendar()
        {
            ShowMonth();
        }

        public event EventHandler<DateTimeEventArgs> DateClicked;

        public Color DatesBackgroundColor { get => (Color)GetValue(DatesBackgroundColorProperty); set => SetValue(DatesBackgroundColorProperty, value); }
        public Color DatesTextColor { get => (Color)GetValue(DatesTextColorProperty); set => SetValue(DatesTextColorProperty, value); }
        public double DatesFontSize { get => (double)GetValue(DatesFontSizeProperty); set => SetValue(DatesFontSizeProperty, value); }
        public Color DatesBackgroundColorOutsideMonth { get => (Color)GetValue(DatesBackgroundColorOutsideMonthProperty); set => SetValue(DatesBackgroundColorOutsideMonthProperty, value); }
        public Color DatesTextColorOutsideMonth { get => (Color)GetValue(DatesTextColorOutsideMonthProperty); set => SetValue(DatesTextColorOutsideMonthProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public Color WeekdaysTextColor { get => (Color)GetValue(WeekdaysTextColorProperty); set => SetValue(WeekdaysTextColorProperty, value); }
        public Color WeekdaysBackgroundColor { get => (Color)GetValue(WeekdaysBackgroundColorProperty); set => SetValue(WeekdaysBackgroundColorProperty, value); }
        public double WeekdaysFontSize { get => (double)GetValue(WeekdaysFontSizeProperty); set => SetValue(WeekdaysFontSizeProperty, value); }
        public Color TitleLabelTextColor { get => (Color)GetValue(TitleLabelTextColorProperty); set => SetValue(TitleLabelTextColorProperty, value); }
        public double TitleLabelFontSize { get => (double)GetValue(TitleLabelFontSizeProperty); set => SetValue(TitleLabelFontSizeProperty, value); }
        public Color TitleLeftArrowTextColor { get => (Color)GetValue(TitleLeftArrowTextColorProperty); set => SetValue(TitleLeftArrowTextColorProperty, value); }
        public Color TitleRightArrowTextColor { get => (Color)GetValue(TitleRightArrowTextColorProperty); set => SetValue(TitleRightArrowTextColorProperty, value); }
        public double SelectedFontSize { get => (double)GetValue(SelectedFontSizeProperty); set => SetValue(SelectedFontSizeProperty, value); }
        public double SelectedBorderWidth { get => (double)GetValue(SelectedBorderWidthProperty); set => SetValue(SelectedBorderWidthProperty, value); }
        public Color SelectedBorderColor { get => (Color)GetValue(SelectedBorderColorProperty); set => SetValue(SelectedBorderColorProperty, value); }
        public Color SelectedTextColor { get => (Color)GetValue(SelectedTextColorProperty); set => SetValue(SelectedTextColorProperty, value); }
        public bool DisableDatesLimitToMaxMinRange { get => (bool)GetValue(DisableDatesLimitToMaxMinRangeProperty); set => SetValue(DisableDatesLimitToMaxMinRangeProperty, value); }
        public Color DisabledBackgroundColor { get => (Color)GetValue(DisabledBackgroundColorProperty); set => SetValue(DisabledBackgroundColorProperty, value); }
        public double DisabledBorderWidth { get => (double)GetValue(DisabledBorderWidthProperty); set => SetValue(DisabledBorderWidthProperty, value); }
        public Color DisabledBorderColor { get => (Color)GetValue(DisabledBorderColorProperty); set => SetValue(DisabledBorderColorProperty, value); }
        public double DisabledFontSize { get => (double)GetValue(DisabledFontSizeProperty); set => SetValue(DisabledFontSizeProperty, value); }
        public Color DisabledTextColor { get => (Color)GetValue(DisabledTextColorProperty); set => SetValue(DisabledTextColorProperty, value); }

        /// <summary>Host hook and day-button handler: a click on a date.</summary>
        public void RaiseDateClicked(DateTime date)
        {
            DateClicked?.Invoke(this, new DateTimeEventArgs(date.Date));
        }

        private static BindableProperty Create<T>(string name, T defaultValue) =>
            BindableProperty.Create(name, typeof(T), typeof(Calendar), defaultValue);

        private void ShowMonth()
        {
            var grid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            for (int c = 0; c < 7; c++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var previous = ArrowButton("<", TitleLeftArrowTextColorProperty, -1);
            var next = ArrowButton(">", TitleRightArrowTextColorProperty, 1);
            var title = new Label
            {
                Text = _month.ToString("MMMM yyyy", CultureInfo.CurrentCulture),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Bind(title, Label.TextColorProperty, TitleLabelTextColorProperty);
            Bind(title, Label.FontSizeProperty, TitleLabelFontSizeProperty);
            grid.Children.Add(previous, 0, 0);
            grid.Children.Add(title, 1, 0);
            Grid.SetColumnSpan(title, 5);
            grid.Children.Add(next, 6, 0);

            var firstDay = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            for (int c = 0; c < 7; c++)
            {
                var day = (DayOfWeek)(((int)firstDay + c) % 7);
                var weekday = new Label
                {
                    Text = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(day),
                    HorizontalTextAlignment = TextAlignment.Center
                };
                Bind(weekday, Label.TextColorProperty, WeekdaysTextColorProperty);
                Bind(weekday, Label.BackgroundColorProperty, WeekdaysBackgroundColorProperty);
                Bind(weekday, Label.FontSizeProperty, WeekdaysFontSizeProperty);
                grid.Children.Add(weekday, c, 1);
            }

            int offset = ((int)_month.DayOfWeek - (int)firstDay + 7) % 7;
            int days = DateTime.DaysInMonth(_month.Year, _month.Month);
            for (int d = 0; d < days; d++)
            {
                var date = _month.AddDays(d);
                var button = new Button { Text = (d + 1).ToString(CultureInfo.CurrentCulture), Padding = 0 };
                Bind(button, Button.TextColorProperty, DatesTextColorProperty);
                Bind(button, Button.BackgroundColorProperty, DatesBackgroundColorProperty);
                Bind(button, Button.FontSizeProperty, DatesFontSizeProperty);
                Bind(button, Button.BorderColorProperty, BorderColorProperty);
                Bind(button, Button.BorderWidthProperty, BorderWidthProperty);
                button.Clicked += (s, e) => RaiseDateClicked(date);
                int cell = offset + d;
                grid.Children.Add(button, cell % 7, 2 + cell / 7);
            }

            Content = grid;
        }

        private Button ArrowButton(string text, BindableProperty colorProperty, int months)
        {
            var button = new Button { Text = text, BackgroundColor = Color.Transparent, Padding = 0 };
            Bind(button, Button.TextColorProperty, colorProperty);
            button.Clicked += (s, e) =>
            {
                _month = _month.AddMonths(months);
                ShowMonth();
            };
            return button;
        }

        private void Bind(BindableObject target, BindableProperty targetProperty, BindableProperty calendarProperty)
        {
            target.SetBinding(targetProperty, new Binding(calendarProperty.PropertyName, source: this));
        }
    }
}
