// Stands in for the Xamarin.Forms platform head (Android/iOS) in a headless text host:
// the activity's part — lifecycle, page appearing, alerts, back — and the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using MelmeVex.Views;
using MelmeVex.Views.ContentPages.LivePage;
using MelmeVex.Views.ContentPages.VideoPage;
using Telerik.XamarinForms.Primitives;
using VelbeNo.Client.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHost
{
    public class Host
    {
        private enum ScreenLock { None, Portrait, Landscape }

        private static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(250);
        private static readonly TimeSpan MaxWait = TimeSpan.FromSeconds(5);

        private readonly UiLoop loop;
        private readonly NotificationManager notifications;
        private readonly List<AlertArguments> alerts = new List<AlertArguments>();
        private Application app;
        private Page shownRoot;
        private Page shownLeaf;
        private TimeSpan? settleBy;
        private ScreenLock screenLock;

        public Host(UiLoop loop, NotificationManager notifications)
        {
            this.loop = loop;
            this.notifications = notifications;
        }

        /// <summary>Released each time the screen was printed: the next command may come.</summary>
        public SemaphoreSlim Ready { get; } = new SemaphoreSlim(0);

        /// <summary>Runs on the UI loop: creates the app, starts it and shows its page.</summary>
        public void Start(Func<Application> createApp)
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => loop.Enqueue(() => alerts.Add(alert)));
            // As the Android head does: the pages ask for the orientations they allow.
            Lock<MainPage>("preventLandScape", ScreenLock.Portrait);
            Lock<MainPage>("allowLandScapePortrait", ScreenLock.None);
            Lock<LivePage>("preventLandscape", ScreenLock.Portrait);
            Lock<LivePage>("preventPortrait", ScreenLock.Landscape);
            Lock<LivePage>("allowLandScapePortrait", ScreenLock.None);
            Lock<VideoPage>("allowLandScapePortrait", ScreenLock.None);
            MessagingCenter.Subscribe<LivePage, bool>(this, "immersiveMode", (page, on) => Console.WriteLine("[host] immersive mode: " + (on ? "on" : "off")));
            loop.AfterWork = Track;
            loop.Idle = CheckSettled;
            settleBy = loop.Now + MaxWait;
            app = createApp();
            app.SendStart();
        }

        /// <summary>The page on top: the top modal page, else MainPage.</summary>
        private Page TopPage()
        {
            var root = app?.MainPage;
            var modals = root?.Navigation.ModalStack;
            return modals != null && modals.Count > 0 ? modals[modals.Count - 1] : root;
        }

        private static Page Leaf(Page page)
        {
            while (page is IPageContainer<Page> container && container.CurrentPage != null && container.CurrentPage != page)
                page = container.CurrentPage;
            return page;
        }

        /// <summary>Follows MainPage, modal and navigation changes: Disappearing, then Appearing.</summary>
        private void Track()
        {
            var root = TopPage();
            if (root == null)
                return;
            var leaf = Leaf(root);
            if (root != shownRoot)
            {
                var old = shownRoot;
                shownRoot = root;
                shownLeaf = leaf;
                old?.SendDisappearing();
                Enable(leaf);
                root.SendAppearing();
                LayOut(leaf);
            }
            else if (leaf != shownLeaf)
            {
                var old = shownLeaf;
                shownLeaf = leaf;
                old?.SendDisappearing();
                Enable(leaf);
                leaf.SendAppearing();
                LayOut(leaf);
            }
        }

        /// <summary>The shown page gets the screen's size, so it learns the orientation from its layout.</summary>
        private static void LayOut(Page page)
        {
            var display = DeviceDisplay.MainDisplayInfo;
            page?.Layout(new Rectangle(0, 0, display.Width / display.Density, display.Height / display.Density));
        }

        private static bool IsLandscape => DeviceDisplay.MainDisplayInfo.Width > DeviceDisplay.MainDisplayInfo.Height;

        /// <summary>The device is turned: the screen's width and height swap, and the shown page is laid out anew.</summary>
        private void Turn()
        {
            var display = DeviceDisplay.MainDisplayInfo;
            DeviceDisplay.MainDisplayInfo = new DisplayInfo(display.Height, display.Width, display.Density);
            Console.WriteLine("[host] the screen turns to " + (IsLandscape ? "landscape" : "portrait"));
            LayOut(shownLeaf);
        }

        /// <summary>A locked orientation turns the screen into it at once.</summary>
        private void Lock<TPage>(string message, ScreenLock value) where TPage : class =>
            MessagingCenter.Subscribe<TPage>(this, message, page =>
            {
                screenLock = value;
                if (value != ScreenLock.None && (value == ScreenLock.Landscape) != IsLandscape)
                    Turn();
            });

        // A page sends its alerts only while it (and so its parents) counts as shown on the platform.
        private static void Enable(Page page)
        {
            for (Element e = page; e != null; e = e.Parent)
                if (e is VisualElement visual)
                    visual.IsPlatformEnabled = true;
        }

        /// <summary>
        /// Idle: once the UI has settled after a command — quiet for a moment and no async void handler
        /// running, or an alert open — or the wait ran out, print the screen.
        /// </summary>
        private void CheckSettled()
        {
            if (settleBy == null)
                return;
            var page = shownLeaf;
            if (page != null && Screen.Realize(page) > 0)
                loop.MarkWork();
            var now = loop.Now;
            var settled = now - loop.LastWork >= Quiet && (loop.PendingHandlers == 0 || alerts.Count > 0);
            if (!settled && now < settleBy.Value)
                return;
            settleBy = null;
            if (!settled)
                Console.WriteLine($"[host] not settled after {MaxWait.TotalSeconds:0} s ({loop.PendingHandlers} handlers running)");
            Print();
            Ready.Release();
        }

        private void Print()
        {
            var top = TopPage();
            if (top == null)
            {
                Console.WriteLine("== (no page)");
                return;
            }
            var stack = top.Navigation.NavigationStack.Select(p => p.GetType().Name).ToList();
            var leaf = Leaf(top);
            Console.WriteLine("== " + leaf.GetType().Name + (string.IsNullOrEmpty(leaf.Title) ? "" : " \"" + leaf.Title + "\"")
                + (stack.Count > 1 ? "   (stack: " + string.Join(" > ", stack) + ")" : "")
                + (leaf.IsBusy ? "   (busy)" : ""));
            foreach (var line in Screen.Render(leaf))
                Console.WriteLine(line);
            foreach (var alert in alerts)
                Console.WriteLine($"!! alert \"{alert.Title}\": {alert.Message?.Replace("\r", "").Replace("\n", " / ")}   "
                    + string.Concat(new[] { alert.Accept, alert.Cancel }.Where(b => b != null).Select(b => "[" + b + "]")));
            Console.Out.Flush();
        }

        public void Quit() => loop.Stop();

        /// <summary>Runs one typed command on the UI loop; then the screen is printed once settled.</summary>
        public void Execute(string line)
        {
            if (Console.IsInputRedirected)
                Console.WriteLine("> " + line);
            var space = line.Trim().IndexOf(' ');
            var verb = (space < 0 ? line.Trim() : line.Trim().Substring(0, space)).ToLowerInvariant();
            var rest = space < 0 ? "" : Unquote(line.Trim().Substring(space + 1).Trim());
            var error = Run(verb, rest);
            if (verb == "quit")
                return;
            if (error != null)
            {
                Console.WriteLine("[host] " + error);
                Ready.Release();
                return;
            }
            settleBy = loop.Now + MaxWait;
        }

        /// <summary>Returns an error text, or null when the command ran.</summary>
        private string Run(string verb, string rest)
        {
            var page = shownLeaf;
            if ((verb == "tap" || verb == "type" || verb == "swipe") && alerts.Count > 0)
                return "an alert is open: answer it (alert <button>) or cancel it (back)";
            switch (verb)
            {
                case "tap":
                    // The first match something reacts to (a label beside a switch names the switch too).
                    string refused = null;
                    foreach (var target in Screen.Find(page, rest, e => true, Screen.TextOf))
                    {
                        var result = Tap(target);
                        if (result == null)
                            return null;
                        refused = refused ?? result;
                    }
                    return refused ?? $"nothing visible matches '{rest}'";
                case "type":
                    return TypeInto(page, rest);
                case "swipe":
                    return Swipe(page, rest);
                case "rotate":
                    // On a device, a locked orientation just ignores the turn and shows no
                    // message; here the command is refused with the lock named, and the screen
                    // keeps its size.
                    if (screenLock != ScreenLock.None)
                        return "refused: the app keeps the screen in " + screenLock.ToString().ToLowerInvariant();
                    Turn();
                    return null;
                case "back":
                    return Back();
                case "alert":
                    return Answer(rest);
                case "push":
                    var parts = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length < 2 || !Enum.TryParse(parts[0], true, out PushNotificationCommand command))
                        return "usage: push <PlayVideo|PlayLivestream> <videoId>";
                    notifications.Receive(command, parts[1]);
                    return null;
                case "sleep":
                    app.SendSleep();
                    return null;
                case "resume":
                    app.SendResume();
                    return null;
                case "quit":
                    Quit();
                    return null;
                case "show":
                    return null;
                case "refresh":
                    // Pull to refresh: the first visible RefreshView starts refreshing, which runs its command.
                    var pull = Screen.Walk(page).OfType<RefreshView>().FirstOrDefault();
                    if (pull == null || !pull.IsEnabled)
                        return "nothing to refresh here";
                    pull.SetValueFromRenderer(RefreshView.IsRefreshingProperty, true);
                    return null;
                default:
                    return "commands: tap <text or #name> | type <entry> <text> | type <slider or #name> <value> | swipe <slide view> [left|right] | "
                        + "rotate | back | alert <button> | push <PlayVideo|PlayLivestream> <videoId> | refresh | sleep | resume | show | quit";
            }
        }

        private static string Unquote(string text) =>
            text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\"") ? text.Substring(1, text.Length - 2) : text;

        /// <summary>What a finger on the element does: its own control or gesture, else the nearest ancestor's.</summary>
        private static string Tap(Element target)
        {
            if (target is VisualElement visual && !visual.IsEnabled)
                return "refused: the element is disabled";
            for (var e = target; e != null && !(e is Page); e = e.Parent)
            {
                switch (e)
                {
                    case Button button:
                        button.SendPressed();
                        button.SendReleased();
                        button.SendClicked();
                        return null;
                    case ImageButton imageButton:
                        imageButton.SendPressed();
                        imageButton.SendReleased();
                        imageButton.SendClicked();
                        return null;
                    case Switch sw:
                        sw.IsToggled = !sw.IsToggled;
                        return null;
                    case CheckBox box:
                        box.IsChecked = !box.IsChecked;
                        return null;
                }
                var taps = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().Where(t => t.NumberOfTapsRequired == 1).ToList();
                if (taps?.Count > 0)
                {
                    foreach (var tap in taps)
                        tap.SendTapped((View)e);
                    return null;
                }
                if (e is Cell cell && e.Parent is ListView listView)
                {
                    var cells = ((ITemplatedItemsView<Cell>)listView).TemplatedItems;
                    for (var i = 0; i < cells.Count; i++)
                        if (cells[i] == cell)
                        {
                            listView.NotifyRowTapped(i, cell);
                            return null;
                        }
                }
                if (e.Parent is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
                {
                    selectable.SelectedItem = e.BindingContext;
                    return null;
                }
                var tapItem = Screen.TapItemMethod(e.Parent);
                if (tapItem != null)
                {
                    tapItem.Invoke(e.Parent, new[] { e.BindingContext });
                    return null;
                }
            }
            return "nothing reacts to a tap there";
        }

        /// <summary>
        /// swipe &lt;slide view: #name or a shown text&gt; [left|right]: a finger moving left shows the next slide,
        /// moving right the previous one.
        /// </summary>
        private static string Swipe(Page page, string rest)
        {
            var words = rest.Split(' ');
            var right = words[words.Length - 1].Equals("right", StringComparison.OrdinalIgnoreCase);
            if (right || words[words.Length - 1].Equals("left", StringComparison.OrdinalIgnoreCase))
                rest = Unquote(string.Join(" ", words.Take(words.Length - 1)));
            foreach (var target in Screen.Find(page, rest, e => true, Screen.TextOf))
                for (var e = target; e != null; e = e.Parent)
                    if (e is RadSlideView slideView)
                        return slideView.Swipe(!right) ? null : "the slide view doesn't move";
            return $"no visible slide view matches '{rest}'";
        }

        /// <summary>
        /// type &lt;entry&gt; &lt;text&gt;: the entry is "#name" or its placeholder (quoted, or the shortest leading words that match);
        /// type &lt;slider&gt; &lt;value&gt;: a drag of the Slider "#name" or "slider" (the first visible one) to the value.
        /// </summary>
        private static string TypeInto(Page page, string rest)
        {
            var words = SplitFirst(rest);
            Element input = null;
            string text = null;
            foreach (var (key, value) in words)
            {
                input = Screen.Find(page, key, e => Screen.IsInput(e) || e is Slider, e => e is Slider ? "slider" : Screen.Placeholder(e)).FirstOrDefault();
                text = value;
                if (input != null)
                    break;
            }
            if (input == null)
                return $"no visible entry or slider matches '{rest}'";
            if (input is VisualElement visual && !visual.IsEnabled)
                return "refused: the entry is disabled";
            var controller = (IElementController)input;
            if (input is Slider slider)
            {
                if (!double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
                    return "usage: type <slider or #name> <value, e.g. 0.5>";
                ((ISliderController)slider).SendDragStarted();
                // A real drag moves the value in many small steps, each raising ValueChanged; here
                // the Slider jumps straight to the typed value in a single set between drag start
                // and drag end.
                controller.SetValueFromRenderer(Slider.ValueProperty, value);
                ((ISliderController)slider).SendDragCompleted();
                return null;
            }
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            if (input is SearchBar)
                controller.SetValueFromRenderer(SearchBar.TextProperty, text);
            else if (input is InputView)
                controller.SetValueFromRenderer(InputView.TextProperty, text);
            else
                Screen.StringProperty(input, "Text").SetValue(input, text);
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            if (input is SearchBar searchBar)
                searchBar.OnSearchButtonPressed();
            else
                input.GetType().GetMethod("SendCompleted", System.Type.EmptyTypes)?.Invoke(input, null);
            return null;
        }

        // "a b c" → ("a", "b c"), ("a b", "c"); a quoted first part is taken as is.
        private static IEnumerable<(string, string)> SplitFirst(string rest)
        {
            if (rest.StartsWith("\"") && rest.IndexOf('"', 1) > 0)
            {
                var end = rest.IndexOf('"', 1);
                yield return (rest.Substring(1, end - 1), rest.Substring(end + 1).Trim());
                yield break;
            }
            var words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            for (var i = 1; i < words.Length; i++)
                yield return (string.Join(" ", words.Take(i)), string.Join(" ", words.Skip(i)));
            if (words.Length == 1)
                yield return (words[0], "");
        }

        private string Back()
        {
            if (alerts.Count > 0)
            {
                var alert = alerts[alerts.Count - 1];
                alerts.Remove(alert);
                alert.SetResult(false);
                return null;
            }
            var top = TopPage();
            if (top == null || top.SendBackButtonPressed())
                return null;
            var navigation = Leaf(top).Navigation;
            if (navigation.NavigationStack.Count > 1)
            {
                navigation.PopAsync();
                return null;
            }
            // On Android, a back press that nothing handles sends the app to the background; this
            // host does nothing, the shown page stays, and the command is reported as not handled.
            return "back is not handled: the app would go to the background";
        }

        private string Answer(string button)
        {
            if (alerts.Count == 0)
                return "no alert is open";
            var alert = alerts[alerts.Count - 1];
            bool Is(string b) => b != null && string.Equals(b, button, StringComparison.OrdinalIgnoreCase);
            if (!Is(alert.Accept) && !Is(alert.Cancel))
                return $"the open alert has no button '{button}'";
            alerts.Remove(alert);
            alert.SetResult(Is(alert.Accept));
            return null;
        }
    }
}
