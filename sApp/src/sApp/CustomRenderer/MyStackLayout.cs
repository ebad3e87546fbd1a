using System;
using Xamarin.Forms;

namespace sApp.CustomRenderer
{
    /// <summary>
    /// A stack layout that can be captured as an image (for printing). The platform renderer sets
    /// OnDrawing; it hands the captured PNG bytes to the callback it is given. Until a renderer
    /// sets it, OnDrawing is null.
    /// </summary>
    public class MyStackLayout : StackLayout
    {
        public Action<Action<byte[]>> OnDrawing { get; set; }
    }
}
