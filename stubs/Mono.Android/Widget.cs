// Stands in for Android.Widget.Toast (Mono.Android): the short notice on the phone's screen, here
// one line on the host's output, "TOAST: text".
using System;
using Android.Content;

namespace Android.Widget
{
    public enum ToastLength
    {
        Short,
        Long
    }

    public class Toast
    {
        readonly string text;

        Toast(string text) => this.text = text;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Console.WriteLine("TOAST: " + text?.Replace("\r", "").Replace('\n', ' '));
    }
}
