/*
 * Shows a bindable collection as a grid. Each item of ItemsSource gets its own view, built from
 * ItemTemplate and placed left to right in NoOfColumns equal star-width columns. A new auto-height
 * row starts whenever a row fills. Any change to ItemsSource, ItemTemplate or NoOfColumns rebuilds
 * the whole grid through Populate, and so does a CollectionChanged event from an observable
 * source; there is no incremental update. ItemCreated subscribers get each view with its model
 * right after it is placed, carried by RepeaterViewItemAddedEventArgs.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace TelviVia.CustomControls
{
    public delegate void RepeaterViewItemAddedEventHandler(object sender, RepeaterViewItemAddedEventArgs args);

    public class RepeaterViewItemAddedEventArgs : EventArgs
    {
        public RepeaterViewItemAddedEventArgs(View view, object model)
        {
            View = view;
            Model = model;
        }

        public View View { get; }
        public object Model { get; }
    }

    /// <summary>
    /// Lays out one view a item of ItemsSource, made from ItemTemplate (a cell's view or a view),
    /// NoOfColumns to a row.
    /// </summary>
    public class RepeaterView : Grid
    {
        /// <summary>
        /// A new source triggers OnItemsSourceChanged, which moves the CollectionChanged
        /// subscription from the old value to the new one before rebuilding.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), null, propertyChanged: (b, o, n) => ((RepeaterView)b).OnItemsSourceChanged(o as IEnumerable, n as IEnumerable));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), null, propertyChanged: (b, o, n) => ((RepeaterView)b).Populate());
        /// <summary>
        /// The column count is stored as a string and parsed on each rebuild.
        /// </summary>
        public static readonly BindableProperty NoOfColumnsProperty = BindableProperty.Create(nameof(NoOfColumns), typeof(string), typeof(RepeaterView), "1", propertyChanged: (b, o, n) => ((RepeaterView)b).Populate());

        public event RepeaterViewItemAddedEventHandler ItemCreated;

        /// <summary>
        /// Zero spacing makes the cells touch, so any gaps must come from the item views
        /// themselves.
        /// </summary>
        public RepeaterView()
        {
            RowSpacing = 0;
            ColumnSpacing = 0;
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public string NoOfColumns
        {
            get { return (string)GetValue(NoOfColumnsProperty); }
            set { SetValue(NoOfColumnsProperty, value); }
        }

        void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            // Unhooking the old collection stops a replaced source from still rebuilding this grid
            // when it changes.
            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += OnCollectionChanged;
            // Every source change, null included, clears the grid; a null source leaves it empty.
            Populate();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Populate();
        }

        /// <summary>
        /// Rebuilds everything from scratch, with no diffing, so each call recreates every item
        /// view from the template.
        /// </summary>
        void Populate()
        {
            try
            {
                // Clearing the children and both definition sets first means each rebuild starts
                // empty, and a null source or template leaves an empty grid.
                Children.Clear();
                RowDefinitions.Clear();
                ColumnDefinitions.Clear();
                if (ItemsSource == null || ItemTemplate == null)
                    return;
                // An unparsable, zero or negative value falls back to one column: "3" gives three
                // columns, while "0" or "abc" gives one.
                int columns = int.TryParse(NoOfColumns, out int n) && n > 0 ? n : 1;
                for (int c = 0; c < columns; c++)
                    ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                int index = 0;
                foreach (object item in ItemsSource)
                {
                    object content = ItemTemplate.CreateContent();
                    // A ViewCell contributes its inner View, so cell templates and plain view
                    // templates both work. Any other content is skipped without advancing index,
                    // so later items close the gap.
                    View view = content is ViewCell cell ? cell.View : content as View;
                    if (view == null)
                        continue;
                    // Each view binds to its own item, so template bindings resolve against that
                    // model.
                    view.BindingContext = item;
                    // A new row is added only when index reaches a multiple of columns: with 3
                    // columns, rows start at indexes 0, 3 and 6.
                    if (index % columns == 0)
                        RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    // Column is index mod columns and row is index div columns: index 4 with 3
                    // columns goes to column 1, row 1.
                    Children.Add(view, index % columns, index / columns);
                    // Raised after the view is bound and placed, so handlers can adjust the final
                    // view.
                    ItemCreated?.Invoke(this, new RepeaterViewItemAddedEventArgs(view, item));
                    index++;
                }
            }
            catch (Exception ex)
            {
                // An exception from the template, the layout or an ItemCreated handler is logged
                // with its message and ends the rebuild, keeping the items placed so far.
                TelviVia.UtilityClasses.ModCommon.TraceLog("Error RepeaterView-Populate " + ex.Message);
            }
        }
    }
}
