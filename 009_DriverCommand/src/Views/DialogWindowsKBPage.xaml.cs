/*
 * Code-behind for a page with four expanders, one per priority (ExtraHigh, High, Normal, Low),
 * kept so that at most one is open. Opening any of them collapses the other three, and the
 * extra-high group opens on load. Enter is dropped while the custom three-state checkbox has
 * focus, as on the drivers dialog page.
 */
using DriverCommand.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using System;
using Windows.System;

namespace DriverCommand.Views
{
    public sealed partial class DialogWindowsKBPage : Page
    {
        public DialogWindowsKBPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each branch closes the other three expanders by their XAML names; a sender whose name
        /// matches none of the four leaves every expander unchanged.
        /// </summary>
        private void Expander_Expanding(Expander sender, ExpanderExpandingEventArgs args)
        {
            if (sender.Name == "ExtraHighExpander")
            {
                HighExpander.IsExpanded = false;
                NormalExpander.IsExpanded = false;
                LowExpander.IsExpanded = false;
            }
            else if (sender.Name == "HighExpander")
            {
                ExtraHighExpander.IsExpanded = false;
                NormalExpander.IsExpanded = false;
                LowExpander.IsExpanded = false;
            }
            else if (sender.Name == "NormalExpander")
            {
                ExtraHighExpander.IsExpanded = false;
                HighExpander.IsExpanded = false;
                LowExpander.IsExpanded = false;
            }
            else if (sender.Name == "LowExpander")
            {
                ExtraHighExpander.IsExpanded = false;
                HighExpander.IsExpanded = false;
                NormalExpander.IsExpanded = false;
            }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The page starts with the highest-priority group open.
            ExtraHighExpander.IsExpanded = true;
        }

        private void Expander_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            var focusedElement = FocusManager.GetFocusedElement(this.XamlRoot);

            // Only an exact match on the checkbox type counts; for any other focused element,
            // Enter is left for normal processing.
            if (e.Key == VirtualKey.Enter && focusedElement.GetType().Equals(typeof(UI.CustomComponent.CustomizedThreeStateCheckbox)))
            {
                e.Handled = true;
            }
        }
    }
}
