// Stands in for the Xamarin.Forms platform head (Android/iOS) in a headless text host:
// what the renderers would do for the visible tree — realise item views, walk it, show it as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHost
{
    public static class Screen
    {
        private static readonly ConditionalWeakTable<ItemsView, List<KeyValuePair<object, View>>> realized =
            new ConditionalWeakTable<ItemsView, List<KeyValuePair<object, View>>>();

        /// <summary>The visible children of an element, in tree order; item views of lists included.</summary>
        public static IEnumerable<Element> Children(Element element)
        {
            IEnumerable<Element> children;
            if (element is ListView listView)
                children = Cells(listView);
            else if (element is ItemsView itemsView && realized.TryGetValue(itemsView, out var views))
                children = views.Select(v => (Element)v.Value);
            else
                children = ((IElementController)element).LogicalChildren;
            return children.Where(c => !(c is VisualElement v) || v.IsVisible).ToList();
        }

        private static IEnumerable<Element> Cells(ListView listView)
        {
            // Yields a cell for every item in TemplatedItems, not only those scrolled into view as
            // on a device, so a long ListView is walked and rendered in full.
            var cells = ((ITemplatedItemsView<Cell>)listView).TemplatedItems;
            for (var i = 0; i < cells.Count; i++)
                yield return cells[i];
        }

        /// <summary>The element and its visible descendants, in tree order.</summary>
        public static IEnumerable<Element> Walk(Element element)
        {
            yield return element;
            foreach (var child in Children(element))
                foreach (var e in Walk(child))
                    yield return e;
        }

        /// <summary>
        /// Builds the item views of every visible CollectionView/CarouselView from its template, as a
        /// renderer would; returns how many views were made.
        /// </summary>
        public static int Realize(Element element)
        {
            var made = element is ItemsView itemsView ? Realize(itemsView) : 0;
            foreach (var child in Children(element))
                made += Realize(child);
            return made;
        }

        private static int Realize(ItemsView itemsView)
        {
            var items = itemsView.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var old = realized.GetValue(itemsView, _ => new List<KeyValuePair<object, View>>());
            if (old.Count == items.Count && old.Select(o => o.Key).SequenceEqual(items))
                return 0;
            var views = new List<KeyValuePair<object, View>>();
            var made = 0;
            // Unlike a virtualising renderer, which makes views only for the items on screen, this
            // makes a view for every item in ItemsSource, so Walk, Find and Render reach all of
            // them.
            foreach (var item in items)
            {
                var index = old.FindIndex(o => Equals(o.Key, item));
                if (index >= 0)
                {
                    views.Add(old[index]);
                    old.RemoveAt(index);
                    continue;
                }
                var template = itemsView.ItemTemplate;
                if (template is DataTemplateSelector selector)
                    template = selector.SelectTemplate(item, itemsView);
                var content = template?.CreateContent();
                var view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
                view.BindingContext = item;
                itemsView.AddLogicalChild(view);
                views.Add(new KeyValuePair<object, View>(item, view));
                made++;
            }
            foreach (var gone in old)
                itemsView.RemoveLogicalChild(gone.Value);
            realized.AddOrUpdate(itemsView, views);
            return made;
        }

        /// <summary>True for controls whose children are item views (a tap on one selects the item).</summary>
        public static bool IsItemsHost(Element element) =>
            element is ListView || element is ItemsView || TapItemMethod(element) != null;

        /// <summary>The public TapItem(object) method of a stand-in items control.</summary>
        public static MethodInfo TapItemMethod(Element element) =>
            element?.GetType().GetMethod("TapItem", new[] { typeof(object) });

        public static string Name(Element e) =>
            !string.IsNullOrEmpty(e.AutomationId) ? e.AutomationId : e.StyleId;

        public static string FileName(ImageSource source) => (source as FileImageSource)?.File;

        /// <summary>The text a user sees on an element (used to show it and to find it).</summary>
        public static string TextOf(Element e)
        {
            switch (e)
            {
                case Label label:
                    return label.FormattedText != null
                        ? string.Concat(label.FormattedText.Spans.Select(s => s.Text))
                        : label.Text;
                case Button button:
                    return !string.IsNullOrEmpty(button.Text) ? button.Text : FileName(button.ImageSource);
                case ImageButton imageButton:
                    return FileName(imageButton.Source);
                case Image image:
                    return FileName(image.Source);
                case TextCell cell:
                    return cell.Text;
                case Switch _:
                case CheckBox _:
                    // Named by the labels beside it.
                    var labels = e.Parent == null ? null : Children(e.Parent).OfType<Label>().Select(TextOf).ToList();
                    return labels?.Count > 0 ? string.Join(" ", labels) : null;
                default:
                    return null;
            }
        }

        /// <summary>Entry, Editor, SearchBar, or a stand-in input with Text and a watermark.</summary>
        public static bool IsInput(Element e) =>
            e is InputView || e is SearchBar || (StringProperty(e, "Text") != null && Placeholder(e) != null);

        public static string Placeholder(Element e)
        {
            switch (e)
            {
                case Entry entry: return entry.Placeholder ?? "";
                case Editor editor: return editor.Placeholder ?? "";
                case SearchBar searchBar: return searchBar.Placeholder ?? "";
                default:
                    var watermark = StringProperty(e, "WatermarkText") ?? StringProperty(e, "Placeholder");
                    return (string)watermark?.GetValue(e) ?? (watermark != null ? "" : null);
            }
        }

        public static PropertyInfo StringProperty(object o, string name)
        {
            var property = o.GetType().GetProperty(name, typeof(string));
            return property != null && property.CanRead && property.CanWrite ? property : null;
        }

        public static string InputText(Element e) => (string)StringProperty(e, "Text")?.GetValue(e) ?? "";

        /// <summary>The visible page as text lines, indented by list depth.</summary>
        public static List<string> Render(Page page)
        {
            var lines = new List<string>();
            foreach (var child in Children(page))
                Render(child, 1, lines);
            return lines;
        }

        private static void Render(Element e, int depth, List<string> lines)
        {
            var line = Describe(e);
            if (line != null)
                lines.Add(new string(' ', depth * 2) + line);
            if (e is Button || e is Label || e is Image || e is ImageButton || IsInput(e))
                return;
            if (!IsItemsHost(e))
            {
                foreach (var child in Children(e))
                    Render(child, depth, lines);
                return;
            }
            if (!string.IsNullOrEmpty(Name(e)) && Children(e).Any())
                lines.Add(new string(' ', depth * 2) + "#" + Name(e) + ":");
            foreach (var item in Children(e))
            {
                // One line per item when it is small, else the item's lines below its "- ".
                var itemLines = new List<string>();
                Render(item, depth + 2, itemLines);
                var flat = itemLines.Select(l => l.Trim()).ToList();
                var marker = new string(' ', (depth + 1) * 2) + "- ";
                if (itemLines.Count <= 6 && flat.All(l => !l.StartsWith("- ")))
                    lines.Add(marker + (flat.Count > 0 ? string.Join(" | ", flat) : "(empty)"));
                else
                {
                    lines.Add(marker + flat[0]);
                    lines.AddRange(itemLines.Skip(1));
                }
            }
        }

        private static string Describe(Element e)
        {
            var enabled = !(e is VisualElement v) || v.IsEnabled ? "" : " (disabled)";
            switch (e)
            {
                case Label _:
                    var text = TextOf(e);
                    return string.IsNullOrWhiteSpace(text) ? null : Quote(text);
                case Button _:
                case ImageButton _:
                    return "[" + (TextOf(e) ?? "#" + Name(e)) + "]" + enabled;
                case Image _:
                    return TextOf(e) != null ? "<" + TextOf(e) + ">" : null;
                case Switch sw:
                    return "Switch " + Named(e) + Quote(TextOf(e)) + ": " + (sw.IsToggled ? "on" : "off") + enabled;
                case CheckBox box:
                    return "CheckBox " + Named(e) + Quote(TextOf(e)) + ": " + (box.IsChecked ? "checked" : "unchecked") + enabled;
                case Slider slider:
                    return "Slider " + Named(e) + slider.Value + " of " + slider.Maximum + enabled;
                case WebView web:
                    // The page's text as a browser shows it (tags dropped, whitespace collapsed), in full.
                    var html = (web.Source as HtmlWebViewSource)?.Html;
                    var shown = html == null ? null : Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", " ")), @"\s+", " ").Trim();
                    return web.Source is UrlWebViewSource url ? "WebView " + Named(e) + "<" + url.Url + ">"
                        : string.IsNullOrEmpty(shown) ? null : "WebView " + Named(e) + "\"" + shown + "\"";
                case ActivityIndicator indicator:
                    return indicator.IsRunning ? "(loading)" : null;
                case RefreshView refresh:
                    return refresh.IsRefreshing ? "(refreshing)" : null;
                case TextCell cell:
                    return Quote(cell.Text) + (string.IsNullOrEmpty(cell.Detail) ? "" : " " + Quote(cell.Detail));
                case Page page:
                    return "== " + page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : " " + Quote(page.Title));
            }
            if (IsInput(e))
                return "Entry " + Named(e) + Quote(Placeholder(e)) + ": " + Quote(InputText(e)) + enabled;
            return null;
        }

        private static string Named(Element e) => string.IsNullOrEmpty(Name(e)) ? "" : "#" + Name(e) + " ";

        private static string Quote(string text)
        {
            text = (text ?? "").Replace("\r", "").Replace("\n", " / ").Trim();
            return "\"" + (text.Length > 120 ? text.Substring(0, 119) + "…" : text) + "\"";
        }

        /// <summary>
        /// The visible elements matching "#name" (AutomationId, x:Name) or their text: whole-text
        /// matches first, then the rest containing it, each in tree order.
        /// </summary>
        public static List<Element> Find(Page page, string key, Func<Element, bool> filter, Func<Element, string> textOf)
        {
            var all = Walk(page).Where(filter).ToList();
            if (key.StartsWith("#"))
            {
                var name = key.Substring(1);
                return all.Where(e => string.Equals(Name(e), name, StringComparison.OrdinalIgnoreCase)).ToList();
            }
            var whole = all.Where(e => string.Equals(textOf(e)?.Trim(), key, StringComparison.OrdinalIgnoreCase)).ToList();
            return whole.Concat(all.Where(e => !whole.Contains(e) && textOf(e)?.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
        }
    }
}
