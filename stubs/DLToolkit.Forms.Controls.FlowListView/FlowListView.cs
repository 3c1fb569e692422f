// Stand-in for the DLToolkit.Forms.Controls.FlowListView package, written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    /// <summary>
    /// A ListView that lays FlowItemsSource out in rows of FlowColumnCount columns. Each row is
    /// one list item; each column shows one source item through FlowColumnTemplate, and a tap on
    /// it raises FlowItemTapped with that item.
    /// </summary>
    public class FlowListView : ListView
    {
        /// <summary>
        /// Groups FlowItemsSource into rows of FlowColumnCount items (5 items in 2 columns give
        /// rows of 2, 2 and 1) and sets those rows as the ListView's ItemsSource. Each row cell
        /// builds a grid of equal columns and asks the owner for one templated, tappable view per
        /// item. The rows are rebuilt when the source is replaced, when an observable source
        /// changes, or when the column count or template changes.
        /// </summary>
        public static readonly BindableProperty FlowItemsSourceProperty =
            BindableProperty.Create(nameof(FlowItemsSource), typeof(IList), typeof(FlowListView),
                propertyChanged: (b, o, n) => ((FlowListView)b).OnFlowItemsSourceChanged((IList)o, (IList)n));

        public static readonly BindableProperty FlowColumnCountProperty =
            BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1,
                propertyChanged: (b, o, n) => ((FlowListView)b).BuildRows());

        public static readonly BindableProperty FlowColumnTemplateProperty =
            BindableProperty.Create(nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView),
                propertyChanged: (b, o, n) => ((FlowListView)b).BuildRows());

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(() => new FlowRowCell(this));
        }

        public event EventHandler<ItemTappedEventArgs> FlowItemTapped;

        public IList FlowItemsSource
        {
            get => (IList)GetValue(FlowItemsSourceProperty);
            set => SetValue(FlowItemsSourceProperty, value);
        }

        public int FlowColumnCount
        {
            get => (int)GetValue(FlowColumnCountProperty);
            set => SetValue(FlowColumnCountProperty, value);
        }

        /// <summary>A DataTemplate, or a DataTemplateSelector choosing one per item.</summary>
        public DataTemplate FlowColumnTemplate
        {
            get => (DataTemplate)GetValue(FlowColumnTemplateProperty);
            set => SetValue(FlowColumnTemplateProperty, value);
        }

        /// <summary>Nothing to set up on a plain .NET host; kept for the app's start-up call.</summary>
        public static void Init()
        {
        }

        /// <summary>The host draws no scroll position, so this does nothing.</summary>
        public void FlowScrollTo(object item, ScrollToPosition position, bool animated)
        {
        }

        /// <summary>Host hook and column tap handler: raises FlowItemTapped for a source item.</summary>
        public void RaiseFlowItemTapped(object item)
        {
            int index = FlowItemsSource?.IndexOf(item) ?? -1;
            FlowItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item, index));
        }

        internal View CreateColumnView(object item)
        {
            var template = FlowColumnTemplate;
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, this);

            var content = template?.CreateContent();
            var view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
            view.BindingContext = item;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => RaiseFlowItemTapped(item);
            view.GestureRecognizers.Add(tap);
            return view;
        }

        private void OnFlowItemsSourceChanged(IList oldSource, IList newSource)
        {
            if (oldSource is INotifyCollectionChanged oldObservable)
                oldObservable.CollectionChanged -= OnFlowItemsCollectionChanged;
            if (newSource is INotifyCollectionChanged newObservable)
                newObservable.CollectionChanged += OnFlowItemsCollectionChanged;
            BuildRows();
        }

        private void OnFlowItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildRows();

        private void BuildRows()
        {
            var source = FlowItemsSource;
            if (source == null)
            {
                ItemsSource = null;
                return;
            }

            int columns = Math.Max(1, FlowColumnCount);
            var rows = new List<List<object>>();
            List<object> row = null;
            foreach (var item in source)
            {
                if (row == null || row.Count == columns)
                {
                    row = new List<object>(columns);
                    rows.Add(row);
                }
                row.Add(item);
            }
            ItemsSource = rows;
        }

        /// <summary>One row: a grid of FlowColumnCount equal columns, built for its row of items.</summary>
        private sealed class FlowRowCell : ViewCell
        {
            private readonly FlowListView _owner;

            public FlowRowCell(FlowListView owner)
            {
                _owner = owner;
            }

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                int columns = Math.Max(1, _owner.FlowColumnCount);
                var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
                for (int i = 0; i < columns; i++)
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                if (BindingContext is IList items)
                {
                    for (int i = 0; i < items.Count && i < columns; i++)
                    {
                        var view = _owner.CreateColumnView(items[i]);
                        Grid.SetColumn(view, i);
                        grid.Children.Add(view);
                    }
                }
                View = grid;
            }
        }
    }
}
