// Stand-in for XLabs.Forms.Behaviors (XLabs.Forms): the attached Gestures.Interests property, the gesture
// interests it holds, and the result a GesturesContentView raises.
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using XLabs.Forms.Controls;

namespace XLabs.Forms.Behaviors
{
    public static class Gestures
    {
        public static readonly BindableProperty InterestsProperty =
            BindableProperty.CreateAttached("Interests", typeof(GestureCollection), typeof(Gestures), null);

        public static GestureCollection GetInterests(BindableObject view)
        {
            return (GestureCollection)view.GetValue(InterestsProperty);
        }

        public static void SetInterests(BindableObject view, GestureCollection value)
        {
            view.SetValue(InterestsProperty, value);
        }
    }

    public class GestureCollection : Collection<GestureInterest>
    {
    }

    public class GestureInterest : BindableObject
    {
        public static readonly BindableProperty GestureTypeProperty =
            BindableProperty.Create(nameof(GestureType), typeof(GestureType), typeof(GestureInterest), default(GestureType));

        public GestureType GestureType
        {
            get { return (GestureType)GetValue(GestureTypeProperty); }
            set { SetValue(GestureTypeProperty, value); }
        }
    }

    public class GestureResult : EventArgs
    {
        public GestureType GestureType { get; set; }
    }
}
