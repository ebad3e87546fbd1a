// Stand-in for XLabs.Forms.Controls.GestureType (XLabs.Forms): every gesture name the app's C# and XAML use.
namespace XLabs.Forms.Controls
{
    public enum GestureType
    {
        SingleTap,
        Singletap,
        SingleTapConfirmed,
        OneTap,
        OneFingerSingleTap,
        Tap,
        Tapped,
        DoubleTap,
        Double,
        TwoTap,
        OneFingerDoubleTap,
        LongPress,
        LongTap,
        Long,
        OneFingerLongPress,
        TouchDown,
        TouchUp,
        Swipe,
        SwipeLeft,
        SwipeRight,
        SwipeLeftToRight,
        OneFingerPan,
        Zoom,
        ZoomIn,
        ZoomOut
    }
}
