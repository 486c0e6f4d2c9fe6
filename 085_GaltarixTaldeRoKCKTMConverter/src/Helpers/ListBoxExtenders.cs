/*
 * Defines two attached boolean properties for list controls. AutoScrollToEnd on a ListBox whose
 * item source raises change notifications subscribes a handler that makes the last item current
 * and scrolls it into view after each change. That handler is stored per list in a weak table, so
 * setting the property to false can detach the same delegate. DisableUnselectLastElement on a
 * ListView hooks a preview mouse handler that marks left clicks on the single selected item as
 * handled, so clicking that item leaves the selection unchanged.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Galtarix.TaldeRo.KCKTMConverter.Helpers
{
    public class ListBoxExtenders : DependencyObject
    {
        public static readonly DependencyProperty AutoScrollToEndProperty =
             DependencyProperty.RegisterAttached("AutoScrollToEnd", typeof(bool), typeof(ListBoxExtenders), new UIPropertyMetadata(false, OnAutoScrollToEndChanged));

        public static readonly DependencyProperty DisableUnselectLastElement = DependencyProperty.RegisterAttached(
            "DisableUnselectLastElement", typeof(bool), typeof(ListBoxExtenders), new PropertyMetadata(false, DisableUnselectLastElementChangedCallback));

        /// <summary>
        /// Maps each list to the handler it subscribed. Keys are held weakly, so an entry
        /// disappears when its list is collected.
        /// </summary>
        private static readonly ConditionalWeakTable<ListBox, NotifyCollectionChangedEventHandler> AutoScrollHandlers =
            new ConditionalWeakTable<ListBox, NotifyCollectionChangedEventHandler>();

        public static bool GetAutoScrollToEnd(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoScrollToEndProperty);
        }

        public static void SetAutoScrollToEnd(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoScrollToEndProperty, value);
        }

        private static void OnAutoScrollToEndChanged(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            ListBox lb = s as ListBox;
            if (lb == null)
                return;

            ItemCollection lbi = lb.Items;
            // If the source does not implement INotifyCollectionChanged the cast gives null, and
            // turning the property on or off has no effect.
            INotifyCollectionChanged collection = lbi.SourceCollection as INotifyCollectionChanged;
            // Runs on every change, removals included, so after a delete the new last item becomes
            // current again; an emptied list is left alone.
            // The list is held weakly so the collection's event does not keep a closed list alive.
            WeakReference<ListBox> weakLb = new WeakReference<ListBox>(lb);
            // Declared before it is assigned so the lambda can refer to itself when it
            // unsubscribes.
            NotifyCollectionChangedEventHandler handler = null;
            handler = (object s1, NotifyCollectionChangedEventArgs e1) =>
            {
                ListBox target;
                if (!weakLb.TryGetTarget(out target))
                {
                    // The list has been collected, so the handler removes itself from the
                    // collection it was attached to.
                    collection.CollectionChanged -= handler;
                    return;
                }
                if (target.Items.Count > 0)
                {
                    var item = target.Items[target.Items.Count - 1]; // select the last
                    target.Items.MoveCurrentTo(item); // make it the current item
                    target.ScrollIntoView(item); // and scroll to it
                }
            };

            if ((bool)e.NewValue)
            {
                if (collection != null)
                {
                    // ConditionalWeakTable.Add throws when the key already exists, so any earlier
                    // entry is removed first.
                    AutoScrollHandlers.Remove(lb);
                    AutoScrollHandlers.Add(lb, handler);
                    collection.CollectionChanged += handler;
                }
            }
            else if (collection != null)
            {
                NotifyCollectionChangedEventHandler attached;
                // The delegate built above in this call is a new instance and would not match, so
                // the one stored when the property was enabled is used to unsubscribe.
                if (AutoScrollHandlers.TryGetValue(lb, out attached))
                {
                    collection.CollectionChanged -= attached;
                    AutoScrollHandlers.Remove(lb);
                }
            }
        }

        /// <summary>
        /// Gets whether list view should always have an element selected.
        /// </summary>
        public static bool GetDisableUnselectLastElement(DependencyObject d)
        {
            return (bool)d.GetValue(DisableUnselectLastElement);
        }

        /// <summary>
        /// Sets whether list view should always have an element selected.
        /// </summary>
        public static void SetDisableUnselectLastElement(DependencyObject d, bool value)
        {
            d.SetValue(DisableUnselectLastElement, value);
        }

        private static void DisableUnselectLastElementChangedCallback(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // Only ListView is handled, and any other element is ignored.
            if (!(d is ListView)) return;

            ListView listBox = (ListView)d;
            bool oldValue = (bool)e.OldValue;
            bool newValue = (bool)e.NewValue;

            if (oldValue == newValue) return;

            // An old value of false means the property has just been turned on.
            if (oldValue == false)
            {
                listBox.PreviewMouseLeftButtonDown += listBox_PreviewMouseLeftButtonDown;
            }
            else
            {
                listBox.PreviewMouseLeftButtonDown -= listBox_PreviewMouseLeftButtonDown;
            }
        }

        private static void listBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Nothing is blocked when zero items, or more than one, are selected.
            if (sender is ListView listBox && listBox.SelectedItems.Count == 1)
            {
                // ContainerFromItem returns null when no container has been generated for the
                // item, and then the click goes through.
                if (listBox.ItemContainerGenerator.ContainerFromItem(listBox.SelectedItems[0]) is UIElement item)
                {
                    // The point is relative to the selected item's container. A click on another
                    // row falls outside it, so HitTest returns null and the selection changes as
                    // normal.
                    Point position = e.GetPosition(item);
                    HitTestResult result = VisualTreeHelper.HitTest(item, position);

                    // Results is null if you click on a blank area inside the listview
                    // Handle Cancels the event
                    if (result != null)
                    {
                        e.Handled = true;
                    }
                }
            }
        }
    }
}
