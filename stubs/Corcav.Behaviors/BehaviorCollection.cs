// Stand-in for Corcav.Behaviors.BehaviorCollection and Interaction (Corcav.Behaviors): a behavior that attaches
// each EventToCommand it holds to the element it is attached to, and the attached property that attaches it.
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Corcav.Behaviors
{
    /// <summary>
    /// An EventToCommand added before the collection is attached is held in items and only added to
    /// the element in OnAttachedTo. One added after attach goes onto the element at once through
    /// the saved element field.
    /// </summary>
    public class BehaviorCollection : Behavior<VisualElement>, IEnumerable<EventToCommand>
    {
        readonly List<EventToCommand> items = new List<EventToCommand>();
        VisualElement element;

        public void Add(EventToCommand item)
        {
            items.Add(item);
            element?.Behaviors.Add(item);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            element = bindable;
            foreach (var item in items)
                bindable.Behaviors.Add(item);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            foreach (var item in items)
                bindable.Behaviors.Remove(item);
            element = null;
            base.OnDetachingFrom(bindable);
        }

        public IEnumerator<EventToCommand> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static class Interaction
    {
        public static readonly BindableProperty BehaviorsProperty =
            BindableProperty.CreateAttached("Behaviors", typeof(BehaviorCollection), typeof(Interaction), null,
                propertyChanged: OnBehaviorsChanged);

        public static BehaviorCollection GetBehaviors(BindableObject view)
        {
            return (BehaviorCollection)view.GetValue(BehaviorsProperty);
        }

        public static void SetBehaviors(BindableObject view, BehaviorCollection value)
        {
            view.SetValue(BehaviorsProperty, value);
        }

        static void OnBehaviorsChanged(BindableObject view, object oldValue, object newValue)
        {
            var element = view as VisualElement;
            if (element == null)
                return;
            if (oldValue is BehaviorCollection old)
                element.Behaviors.Remove(old);
            if (newValue is BehaviorCollection behaviors)
                element.Behaviors.Add(behaviors);
        }
    }
}
