// Stand-in for the Rg.Plugins.Popup navigation (Rg.Plugins.Popup): PopupNavigation and its Instance keep the
// stack of popup pages; the top one is the popup the device (the host) shows. A pushed page appears, a page
// leaving the stack (popped or cleared) disappears.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        // The popups shown, bottom first.
        IList<PopupPage> PopupStack { get; }

        // Popups are modal: the same stack.
        IList<PopupPage> ModalStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task PopAllAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupStackNavigation();

        public static Task PushAsync(PopupPage page, bool animate = true)
        {
            return Instance.PushAsync(page, animate);
        }

        public static Task PopAllAsync(bool animate = true)
        {
            return Instance.PopAllAsync(animate);
        }
    }

    class PopupStackNavigation : IPopupNavigation
    {
        readonly PageStack stack = new PageStack();

        public IList<PopupPage> PopupStack => stack;

        public IList<PopupPage> ModalStack => stack;

        /// <summary>
        /// animate is ignored and the returned task is already complete; the library completes it
        /// only once the page has been shown.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            if (stack.Contains(page))
                throw new InvalidOperationException("The page is already on the popup stack.");
            stack.Add(page);
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            if (stack.Count == 0)
                throw new InvalidOperationException("The popup stack is empty.");
            stack.RemoveAt(stack.Count - 1);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Also immediate, with animate ignored; each page still gets Disappearing, the top page
        /// first.
        /// </summary>
        public Task PopAllAsync(bool animate = true)
        {
            stack.Clear();
            return Task.CompletedTask;
        }

        class PageStack : Collection<PopupPage>
        {
            // Pages this stack gave the application as parent, so their resources resolve while shown.
            readonly HashSet<PopupPage> parented = new HashSet<PopupPage>();

            protected override void InsertItem(int index, PopupPage page)
            {
                base.InsertItem(index, page);
                Enter(page);
            }

            protected override void SetItem(int index, PopupPage page)
            {
                var old = this[index];
                base.SetItem(index, page);
                Leave(old);
                Enter(page);
            }

            protected override void RemoveItem(int index)
            {
                var page = this[index];
                base.RemoveItem(index);
                Leave(page);
            }

            protected override void ClearItems()
            {
                var pages = this.Reverse().ToList();
                base.ClearItems();
                foreach (var page in pages)
                    Leave(page);
            }

            void Enter(PopupPage page)
            {
                if (page.Parent == null && Application.Current != null)
                {
                    page.Parent = Application.Current;
                    parented.Add(page);
                }
                page.SendAppearing();
            }

            void Leave(PopupPage page)
            {
                page.SendDisappearing();
                if (parented.Remove(page))
                    page.Parent = null;
            }
        }
    }
}
