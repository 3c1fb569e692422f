/*
 * A horizontal stack layout that builds one child view per item of an
 * ObservableCollection<PlayerCards>, creating each child from the ItemContent template. Assigning
 * ItemsSource fires GetEnumerator, which queues work on the main thread to clear Children and add
 * ViewFor(item) for each item. CreateMessaginCenter must be called to subscribe to
 * "ChangeTopHeader", which reloads App.PlayerCardsList. Dispose removes that subscription and
 * clears both bindable properties.
 */
using TelviVia.Models;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TelviVia.Views.GameTables
{
    /// <summary>
    /// Content written between the control's XAML tags sets ItemContent, so the item template can
    /// be declared inline.
    /// </summary>
    [ContentProperty("ItemContent")]
    public class CSTStackLayout : Xamarin.Forms.StackLayout, System.IDisposable
    {
        #region Constructor
        public CSTStackLayout()
        {
            
            // Start keeps the row at its content width instead of stretching across the parent.
            HorizontalOptions = LayoutOptions.Start;
            Orientation = StackOrientation.Horizontal;
        }
        #endregion
        #region Subscribe
        public void CreateMessaginCenter()
        {
            try
            {
                MessagingCenter.Subscribe(this, "ChangeTopHeader", (App sender) =>
                {
                    try
                    {
                        // Clearing first makes the next assignment count as a property change even
                        // when App.PlayerCardsList is the same instance, so the children are
                        // rebuilt.
                        if (this.ItemsSource != null)
                            this.ItemsSource = null;
                        this.ItemsSource = App.PlayerCardsList;
                    }
                    catch (System.Exception ex)
                    {
                       UtilityClasses.ModCommon.TraceLog("Error CSTSTACKLAOUT GetEnumerator " + ex.Message);
                    }
                });
            }
            catch (System.Exception)
            {

            }
        }
        #endregion
        #region BindableProperties
        public static readonly BindableProperty ItemContentProperty = BindableProperty.Create(
                    propertyName: "ItemContent",
                    returnType: typeof(DataTemplate),
                    declaringType: typeof(CSTStackLayout),
                    defaultValue: default(DataTemplate),
                    propertyChanged: null);

        /// <summary>
        /// The rebuild happens only through the propertyChanged callback when the property value is
        /// replaced; the callback does not track items added to or removed from the current
        /// collection.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
                                                    propertyName: nameof(ItemsSource),
                                                    returnType: typeof(ObservableCollection<PlayerCards>),
                                                    declaringType: typeof(CSTStackLayout),
                                                    defaultValue: default(ObservableCollection<PlayerCards>), 
                                                    defaultBindingMode: BindingMode.OneWay,
                                                    propertyChanged: GetEnumerator);

        #endregion

        #region Helper Methods
        public DataTemplate ItemContent
        {
            get { return (DataTemplate)GetValue(ItemContentProperty); }
            set { SetValue(ItemContentProperty, value); }
        }

        public ObservableCollection<PlayerCards> ItemsSource
        {
            get { return (ObservableCollection<PlayerCards>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Returns null when ItemContent is unset or when creating the content throws; any
        /// exception is logged here.
        /// </summary>
        protected virtual View ViewFor(object item)
        {
            View view = null;
            try
            {
                if (this.ItemContent != null)
                {
                    // Created the Content
                    var content = this.ItemContent.CreateContent();
                    // The template may produce a View directly or a ViewCell, in which case the
                    // cell's inner View is used.
                    view = content is View ? content as View : (content as ViewCell).View;

                    // Bind the item to the Content
                    view.BindingContext = item;
                }
            }
            catch (System.Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error CSTSTACKLAOUT ViewFor " + ex.Message + ex.StackTrace);

            }
            return view;
        }
        private static void GetEnumerator(BindableObject bindable, object oldValue, object newValue)
        {
            
            CSTStackLayout control;
            
            try
            {
                control = bindable as CSTStackLayout;
                if (control == null)
                    return;
                // Children are changed on the main thread, and the lambda captures newValue from
                // this change.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        control.Children.Clear();
                        // A null value, as after Dispose, leaves the layout with no children.
                        var coll = newValue as System.Collections.ICollection;
                        if (coll == null)
                            return;

                        foreach (var item in coll)
                        {
                            control.Children.Add(control.ViewFor(item));
                        }
                    }
                    catch (System.Exception ex)
                    {
                        UtilityClasses.ModCommon.TraceLog("Error CSTSTACKLAOUT GetEnumerator[INNER] " + ex.Message);
                    }
                });

            }
            catch (System.Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error CSTSTACKLAOUT GetEnumerator " + ex.Message);
            }
        }
        #endregion
        #region Dispose Pattern
        /// <summary>
        /// The finalizer goes through the public Dispose, so it runs the same cleanup as an
        /// explicit call.
        /// </summary>
        ~CSTStackLayout()
        {
            Dispose();
        }
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                // Without this unsubscribe, a later "ChangeTopHeader" message could still reset
                // ItemsSource on a disposed layout.
                MessagingCenter.Unsubscribe<App>(this, "ChangeTopHeader");

                this.ItemContent = null;

                // Setting null fires GetEnumerator, which queues a clear of Children.
                this.ItemsSource = null;
                
            }
            catch (System.Exception)
            {

            }
        }
        public void Dispose()
        {
            try
            {
                Dispose(true);
                // Stops the finalizer from repeating the cleanup after an explicit Dispose.
                System.GC.SuppressFinalize(this);
            }
            catch (System.Exception)
            {

            }

        }
        #endregion
    }
}
