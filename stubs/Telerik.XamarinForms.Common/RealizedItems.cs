// Stand-in for Telerik UI for Xamarin (Telerik.XamarinForms.Common): the item realisation shared by
// the stand-in items controls. One view per item of ItemsSource, made from the item template and put
// into the owning layout's Children (so the items are real logical children of the page), kept in
// step with INotifyCollectionChanged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

[assembly: InternalsVisibleTo("Telerik.XamarinForms.DataControls")]
[assembly: InternalsVisibleTo("Telerik.XamarinForms.DataGrid")]
[assembly: InternalsVisibleTo("Telerik.XamarinForms.Primitives")]

namespace Telerik.XamarinForms.Common
{
    internal sealed class RealizedItems
    {
        private readonly Layout<View> owner;
        private readonly Func<object, View> createView;
        private readonly List<object> items = new List<object>();
        private IEnumerable source;

        public RealizedItems(Layout<View> owner, Func<object, View> createView)
        {
            this.owner = owner;
            this.createView = createView;
        }

        public event EventHandler Changed;

        public IReadOnlyList<object> Items => items;

        public void SetSource(IEnumerable value)
        {
            if (source is INotifyCollectionChanged oldObserved)
            {
                oldObserved.CollectionChanged -= OnCollectionChanged;
            }

            source = value;
            if (source is INotifyCollectionChanged observed)
            {
                observed.CollectionChanged += OnCollectionChanged;
            }

            Reset();
        }

        /// <summary>Makes every item view again, e.g. after the template changed.</summary>
        public void Reset()
        {
            owner.Children.Clear();
            items.Clear();
            if (source != null)
            {
                foreach (var item in source)
                {
                    Insert(items.Count, item);
                }
            }

            Changed?.Invoke(this, EventArgs.Empty);
        }

        public View ViewAt(int index) => owner.Children[index];

        /// <summary>
        /// The data item for a tap: the argument is an item of the source, or an item view or any
        /// element inside one (its item is returned).
        /// </summary>
        public object Resolve(object itemOrElement)
        {
            for (var element = itemOrElement as Element; element != null; element = element.Parent)
            {
                if (element.Parent == owner && element is View view)
                {
                    var index = owner.Children.IndexOf(view);
                    if (index >= 0)
                    {
                        return items[index];
                    }
                }
            }

            if (items.IndexOf(itemOrElement) >= 0)
            {
                return itemOrElement;
            }

            throw new ArgumentException("Not an item of this " + owner.GetType().Name + ": " + itemOrElement, nameof(itemOrElement));
        }

        /// <summary>The view for one item from a template (or selector); a cell gives up its View.</summary>
        public static View CreateItemView(DataTemplate template, object item, BindableObject container)
        {
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, container);
            }

            var content = template?.CreateContent();
            var view = content as View;
            if (content is ViewCell cell)
            {
                view = cell.View;
                cell.View = null;
            }

            if (view == null)
            {
                view = new Label { Text = item?.ToString() };
            }

            view.BindingContext = item;
            return view;
        }

        private void Insert(int index, object item)
        {
            items.Insert(index, item);
            owner.Children.Insert(index, createView(item));
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex >= 0 && e.NewStartingIndex <= items.Count)
            {
                for (var i = 0; i < e.NewItems.Count; i++)
                {
                    Insert(e.NewStartingIndex + i, e.NewItems[i]);
                }

                Changed?.Invoke(this, EventArgs.Empty);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex >= 0 && e.OldStartingIndex + e.OldItems.Count <= items.Count)
            {
                for (var i = 0; i < e.OldItems.Count; i++)
                {
                    items.RemoveAt(e.OldStartingIndex);
                    owner.Children.RemoveAt(e.OldStartingIndex);
                }

                Changed?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                Reset();
            }
        }
    }
}
