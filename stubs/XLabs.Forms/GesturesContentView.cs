// Stand-in for XLabs.Forms.Controls.GesturesContentView (XLabs.Forms): a content view that holds its gesture
// interests and raises GestureRecognized for a gesture the device (the host) reports to it.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using XLabs.Forms.Behaviors;

namespace XLabs.Forms.Controls
{
    public class GesturesContentView : ContentView
    {
        public static readonly BindableProperty ExcludeChildrenProperty =
            BindableProperty.Create(nameof(ExcludeChildren), typeof(bool), typeof(GesturesContentView), false);

        public bool ExcludeChildren
        {
            get { return (bool)GetValue(ExcludeChildrenProperty); }
            set { SetValue(ExcludeChildrenProperty, value); }
        }

        // The same value as the attached Gestures.Interests; XAML also fills it from an x:Array.
        public IEnumerable<GestureInterest> Interests
        {
            get { return Gestures.GetInterests(this); }
            set
            {
                var interests = value as GestureCollection;
                if (interests == null && value != null)
                {
                    interests = new GestureCollection();
                    foreach (var interest in value)
                        interests.Add(interest);
                }
                Gestures.SetInterests(this, interests);
            }
        }

        public event EventHandler<GestureResult> GestureRecognized;

        // Called by the device when a gesture is made on this view; touched is the element under the finger.
        // Raises GestureRecognized when the view is interested in the gesture and, with ExcludeChildren set,
        // the gesture was not made on one of its children. Returns whether it was raised.
        public bool ReportGesture(GestureType gesture, Element touched = null)
        {
            if (ExcludeChildren && touched != null && touched != this)
                return false;
            var interests = Gestures.GetInterests(this);
            if (interests == null || !interests.Any(i => i.GestureType == gesture))
                return false;
            GestureRecognized?.Invoke(this, new GestureResult { GestureType = gesture });
            return true;
        }
    }
}
