// Stand-in for Silverlight's System.Windows.UIElement and FrameworkElement, which do not run on
// this machine: just the two types that OnlineGameLibrary's client GameBase and IGameLoader name,
// so the client library builds and its tests run. The games' real clients are Silverlight.
namespace System.Windows
{
    public class UIElement
    {
    }

    public class FrameworkElement : UIElement
    {
    }
}
