/*
 * Gives every view model change-notifying flags for a busy state and for five collapsible
 * sections, two of which also carry an icon string that starts as IconFont.ChevronDoubleDown. It
 * also routes RFID reader callbacks: the static ReaderEventTarget names the one view model that
 * receives them, UpdateIn sets it and UpdateOut clears it. The virtual handlers do nothing until a
 * subclass overrides them.
 */
using System;
using System.Linq.Expressions;
using sApp.Favorite;
using sApp.Mvvm;

namespace sApp.ViewModels
{
    /// <summary>
    /// Base of every view model: the busy flag, the expandable sections A to E, and the RFID
    /// reader's events, which the view models that scan tags override.
    /// </summary>
    public class ViewModelBase : BindableBase
    {
        private bool _isBusy;
        /// <summary>
        /// SetProperty notifies only on a real change, so setting IsBusy to its current value
        /// raises nothing.
        /// </summary>
        public bool IsBusy { get { return _isBusy; } set { SetProperty(ref _isBusy, value); } }

        private bool _isAExpanded;
        public bool IsAExpanded { get { return _isAExpanded; } set { SetProperty(ref _isAExpanded, value); } }
        private bool _isBExpanded;
        public bool IsBExpanded { get { return _isBExpanded; } set { SetProperty(ref _isBExpanded, value); } }
        private bool _isCExpanded;
        public bool IsCExpanded { get { return _isCExpanded; } set { SetProperty(ref _isCExpanded, value); } }
        private bool _isDExpanded;
        public bool IsDExpanded { get { return _isDExpanded; } set { SetProperty(ref _isDExpanded, value); } }
        private bool _isEExpanded;
        public bool IsEExpanded { get { return _isEExpanded; } set { SetProperty(ref _isEExpanded, value); } }

        /// <summary>
        /// The icon of a section starts as the double-down chevron and changes only when a subclass
        /// or binding sets it.
        /// </summary>
        private string _isAExpandedIcon = IconFont.ChevronDoubleDown;
        public string IsAExpandedIcon { get { return _isAExpandedIcon; } set { SetProperty(ref _isAExpandedIcon, value); } }
        private string _isBExpandedIcon = IconFont.ChevronDoubleDown;
        public string IsBExpandedIcon { get { return _isBExpandedIcon; } set { SetProperty(ref _isBExpandedIcon, value); } }

        /// <summary>
        /// Lets callers name a property as () =&gt; Name instead of a string; the lambda body must
        /// be a plain member access, or the cast throws InvalidCastException.
        /// </summary>
        public void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            RaisePropertyChanged(((MemberExpression)propertyExpression.Body).Member.Name);
        }

        #region RFID reader events
        /// <summary>
        /// The view model the reader's events go to: the one whose page is on screen.
        /// </summary>
        public static ViewModelBase ReaderEventTarget { get; private set; }

        /// <summary>
        /// Called when a page comes up; it replaces any earlier target, so the last view model to
        /// call it gets the events.
        /// </summary>
        public void UpdateIn()
        {
            ReaderEventTarget = this;
        }

        /// <summary>
        /// Clears only if this view model is still the target, so a page leaving after another has
        /// taken over does not cut that one off.
        /// </summary>
        public void UpdateOut()
        {
            if (ReaderEventTarget == this)
                ReaderEventTarget = null;
        }

        /// <summary>
        /// Empty by default; view models that scan tags override these handlers.
        /// </summary>
        public virtual void TagReadEvent(Com.Zebra.Rfid.Api3.TagData[] aryTags)
        {
        }

        public virtual void StatusEvent(Com.Zebra.Rfid.Api3.Events.StatusEventData statusEvent)
        {
        }

        public virtual void ReaderConnectionEvent(bool connection)
        {
        }

        public virtual void HHTriggerEvent(bool pressed)
        {
        }
        #endregion
    }
}
