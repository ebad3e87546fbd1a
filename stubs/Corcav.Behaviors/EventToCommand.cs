// Stand-in for Corcav.Behaviors.EventToCommand (Corcav.Behaviors): a behavior that subscribes to the named
// event of the element it is attached to and executes its bound command when the event is raised.
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Corcav.Behaviors
{
    public class EventToCommand : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommand), null);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommand), null);

        VisualElement element;
        EventInfo eventInfo;
        Delegate handler;

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            element = bindable;
            // The command is bound against the element's binding context.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnElementBindingContextChanged;
            eventInfo = bindable.GetType().GetRuntimeEvent(EventName ?? string.Empty);
            if (eventInfo == null)
                throw new ArgumentException($"{bindable.GetType().Name} has no event named '{EventName}'.");
            handler = GetType().GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, handler);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            eventInfo.RemoveEventHandler(bindable, handler);
            bindable.BindingContextChanged -= OnElementBindingContextChanged;
            element = null;
            base.OnDetachingFrom(bindable);
        }

        void OnElementBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = element.BindingContext;
        }

        void OnEvent(object sender, object eventArgs)
        {
            var command = Command;
            // The command always gets a null parameter in this stub, unlike Corcav's
            // EventToCommand, which can pass a CommandParameter.
            if (command != null && command.CanExecute(null))
                command.Execute(null);
        }
    }
}
