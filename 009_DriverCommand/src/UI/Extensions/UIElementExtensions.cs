/*
 * Lets callers set any UIElement's cursor by writing its protected ProtectedCursor property
 * through reflection, because that property cannot be set from outside a subclass.
 */
using Microsoft.UI.Xaml;
using System.Reflection;

namespace DriverCommand.UI.Extensions
{
    public static class UIElementExtensions
    {
        public static void ChangeCursor(this UIElement uiElement, Microsoft.UI.Input.InputCursor cursor)
        {
            typeof(UIElement).InvokeMember("ProtectedCursor",
                    BindingFlags.Instance |BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetProperty, null,
                    uiElement,
                    new object[] { cursor });
        }
    }
}
