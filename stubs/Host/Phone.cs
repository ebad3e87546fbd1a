// Stands in for the phone that runs sApp: starts the app as Android's Xamarin.Forms would (platform services,
// sApp.Droid's DependencyService registrations, the backend setting, OnStart, pages appearing as they come to
// the top), shows its screen as text and touches it: tap, hold (long press), type, select, back, scan, show.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Net.Mobile.Forms;

namespace Host
{
    public class Phone
    {
        static bool consoleWatched;
        readonly MainLoop loop = new MainLoop();
        readonly List<object> alerts = new List<object>();
        readonly List<string> notes = new List<string>();
        List<Page> shown = new List<Page>();
        string prompted;

        // The phone in use: the last one started.
        public static Phone Current { get; private set; }

        public Application App { get; private set; }

        // How long a command waits for the app to settle.
        public TimeSpan Patience { get; set; } = TimeSpan.FromSeconds(30);

        public void Start()
        {
            Current = this;
            if (!consoleWatched)
            {
                consoleWatched = true;
                Console.SetOut(new ToastWatch(Console.Out));
            }
            loop.Run(() =>
            {
                Device.PlatformServices = new PlatformServices(loop, this);
                Device.Info = new PhoneInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                Device.SetFlags(new string[0]);
                Assembly.Load("sApp");
                Assembly.Load("sApp.Droid");
                DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                DependencyService.Register<IDeserializer, PropertiesFile>();
                // A phone starts the app in a new process: no service or view model resolved on an earlier start is kept.
                var resolved = (System.Collections.IDictionary)typeof(DependencyService).GetField("DependencyImplementations", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                foreach (var data in resolved.Values)
                {
                    data?.GetType().GetProperty("GlobalInstance").SetValue(data, null);
                }
                MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, a) => Ask(a));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, a) => Ask(a));
                MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, a) => Ask(a));
                var url = Environment.GetEnvironmentVariable("SAPP_BACKEND_URL");
                sApp.App.AzureBackendUrl = string.IsNullOrEmpty(url) ? "http://127.0.0.1:5080" : url;
                App = new sApp.App();
                App.SendStart();
                return 0;
            });
            Settle();
        }

        // The app leaves the screen: it sleeps (and so saves Application.Properties).
        public void Stop()
        {
            loop.Run(() =>
            {
                App.SendSleep();
                MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
                MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
                MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
                return 0;
            });
            Settle();
            loop.Stop();
        }

        // The current page as text.
        public string Screen()
        {
            var errors = "";
            lock (loop.Errors)
            {
                errors = string.Concat(loop.Errors.Select(e => "CRASH: " + e + "\n"));
            }
            return loop.Run(() => new ScreenText(this).Text) + errors + string.Concat(Notes.Select(n => n + "\n"));
        }

        // Runs one command (tap, hold, type, select, back, scan, show), waits for the app to settle and gives the screen,
        // led by a line starting with "??" when the command could not be done.
        public string Do(string command)
        {
            lock (notes)
            {
                notes.Clear();
            }
            lock (loop.Errors)
            {
                loop.Errors.Clear();
            }
            string answer;
            try
            {
                answer = loop.Run(() => Execute(command.Trim()));
            }
            catch (AggregateException e)
            {
                answer = "CRASH: " + e.InnerException;
            }
            var settled = Settle();
            return (answer == null ? "" : answer + "\n") + (settled ? "" : "(still busy)\n") + Screen();
        }

        // Waits until the app has nothing queued, no request in flight and no async handler running (or one that
        // waits for an alert's answer), and the pages on top have been told they appear.
        public bool Settle()
        {
            var until = DateTime.UtcNow + Patience;
            DateTime? quiet = null;
            while (DateTime.UtcNow < until)
            {
                var changed = loop.Run(SyncPages);
                var idle = !changed && loop.Quiet && (loop.Operations == 0 || loop.Run(() => alerts.Count) > 0);
                if (!idle)
                {
                    quiet = null;
                }
                else if (quiet == null)
                {
                    quiet = DateTime.UtcNow;
                }
                else if (DateTime.UtcNow - quiet > TimeSpan.FromMilliseconds(50))
                {
                    return true;
                }
                Thread.Sleep(5);
            }
            return false;
        }

        // The page on top: the top popup, or the innermost current page.
        public Page CurrentPage => OnMainThread(() => (Page)Popups().LastOrDefault() ?? Pages().LastOrDefault());

        // Runs code on the phone's main thread, as the app's own code runs.
        public T OnMainThread<T>(Func<T> f) => loop.Run(f);

        // Toasts and other short notes shown since the last command.
        public IReadOnlyList<string> Notes
        {
            get
            {
                lock (notes)
                {
                    return notes.ToList();
                }
            }
        }

        internal void Note(string text)
        {
            lock (notes)
            {
                notes.Add(text);
            }
        }

        void Ask(object alert)
        {
            if (Current == this)
            {
                alerts.Add(alert);
            }
        }

        // The alert on top (alert, action sheet or prompt), if any.
        internal object Alert => alerts.LastOrDefault();

        internal string Prompted => prompted;

        // The pages on the screen, outermost first: the top modal page (or the main page) and each container's
        // current page.
        internal List<Page> Pages()
        {
            var pages = new List<Page>();
            var page = App?.MainPage;
            var modals = page?.Navigation.ModalStack;
            if (modals != null && modals.Count > 0)
            {
                page = modals[modals.Count - 1];
            }
            while (page != null)
            {
                pages.Add(page);
                page = (page as IPageContainer<Page>)?.CurrentPage;
            }
            return pages;
        }

        // The popups shown (Rg.Plugins.Popup), bottom first.
        internal static IList<PopupPage> Popups() => PopupNavigation.Instance.PopupStack;

        // Pages that left the top disappear, pages that came to it appear, as a phone tells them.
        bool SyncPages()
        {
            var pages = Pages();
            var gone = shown.Where(p => !pages.Contains(p)).Reverse().ToList();
            var come = pages.Where(p => !shown.Contains(p)).ToList();
            shown = pages;
            // A renderer enables the platform on each page it shows; a page holds its alerts until then.
            foreach (var page in pages.Concat(Popups()).Where(p => !p.IsPlatformEnabled))
            {
                page.IsPlatformEnabled = true;
            }
            gone.ForEach(p => p.SendDisappearing());
            come.ForEach(p => p.SendAppearing());
            return gone.Count + come.Count > 0;
        }

        string Execute(string command)
        {
            var verb = command.Split(' ')[0];
            var rest = command.Substring(verb.Length).Trim();
            switch (verb)
            {
                case "show":
                    return null;
                case "quit":
                    App.SendSleep();
                    return null;
                case "back":
                    return Back();
                case "tap":
                    return Alert != null ? Answer(rest) : Tap(rest, n => n.Tap);
                case "hold":
                    return Alert != null ? "?? answer the alert first" : Tap(rest, n => n.Hold);
                case "type":
                    if (Alert is PromptArguments)
                    {
                        prompted = rest;
                        return null;
                    }
                    return Touch(rest, n => n.Type != null, (n, text) => n.Type(text));
                case "select":
                    return Touch(rest, n => n.Select != null, (n, text) => n.Select(text));
                case "scan":
                    return Scan(rest);
                default:
                    return "?? commands: tap <name|text|index>, hold <name|text|index>, type <name> <text>, select <name> <index|text>, back, scan <code>, show, quit";
            }
        }

        // A finger on the thing named (by x:Name, text or list index) taps or holds it, or what holds it.
        string Tap(string key, Func<Node, Action<Element>> touch)
        {
            var node = new ScreenText(this).Find(key, n => n.Taker(touch) != null);
            if (node == null)
            {
                return "?? nothing to touch: " + key;
            }
            var taker = node.Taker(touch);
            if (!taker.Enabled)
            {
                return "?? disabled: " + key;
            }
            touch(taker)(node.Element);
            return null;
        }

        // "<name> <text>": the element is named by its x:Name or its placeholder (one word or more), the rest is the text.
        string Touch(string rest, Func<Node, bool> can, Action<Node, string> act)
        {
            if (Alert != null)
            {
                return "?? answer the alert first";
            }
            var screen = new ScreenText(this);
            var words = rest.Split(' ');
            for (var i = 1; i <= 2 * words.Length; i++)
            {
                var node = screen.Find(string.Join(" ", words.Take((i - 1) % words.Length + 1)), can, i > words.Length);
                if (node == null)
                {
                    continue;
                }
                if (node.Element is VisualElement element && !element.IsEnabled)
                {
                    return "?? disabled: " + rest;
                }
                act(node, string.Join(" ", words.Skip((i - 1) % words.Length + 1)));
                return null;
            }
            return "?? no such element: " + rest;
        }

        // A button of the alert on top answers it.
        string Answer(string button)
        {
            var alert = Alert;
            bool Is(string text) => text != null && string.Equals(text, button, StringComparison.OrdinalIgnoreCase);
            switch (alert)
            {
                case AlertArguments a when Is(a.Accept) || Is(a.Cancel):
                    a.SetResult(Is(a.Accept));
                    break;
                case ActionSheetArguments s when Is(s.Cancel) || Is(s.Destruction) || s.Buttons.Any(Is):
                    s.SetResult(Is(s.Cancel) ? s.Cancel : Is(s.Destruction) ? s.Destruction : s.Buttons.First(Is));
                    break;
                case PromptArguments p when Is(p.Accept) || Is(p.Cancel):
                    p.SetResult(Is(p.Accept) ? prompted ?? p.InitialValue : null);
                    break;
                default:
                    return "?? the alert has no button: " + button;
            }
            alerts.Remove(alert);
            prompted = null;
            return null;
        }

        // Android's back key: dismisses the alert, then the top popup, then the top modal page, then the page
        // on top of a navigation stack.
        string Back()
        {
            switch (Alert)
            {
                case AlertArguments a:
                    return Answer(a.Cancel ?? a.Accept);
                case ActionSheetArguments s:
                    s.SetResult(s.Cancel);
                    alerts.Remove(s);
                    return null;
                case PromptArguments p:
                    return Answer(p.Cancel);
            }
            if (Popups().Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
                return null;
            }
            var modals = App.MainPage.Navigation.ModalStack;
            if (modals.Count > 0)
            {
                if (!modals[modals.Count - 1].SendBackButtonPressed())
                {
                    App.MainPage.Navigation.PopModalAsync();
                }
                return null;
            }
            return App.MainPage.SendBackButtonPressed() ? null : "?? nothing to go back to";
        }

        // The camera sees a code: the scanner page on top is given it.
        string Scan(string code)
        {
            if (!(Pages().LastOrDefault() is ZXingScannerPage scanner))
            {
                return "?? no scanner on the screen";
            }
            scanner.Scan(code);
            return null;
        }
    }
}
