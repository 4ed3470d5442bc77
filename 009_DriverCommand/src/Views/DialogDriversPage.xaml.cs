/*
 * Code-behind for a page with three expanders (Urgent, Recommend, Optional) that act as an
 * accordion: opening one collapses the other two, and the urgent group opens when the page loads.
 * A key handler drops Enter presses while focus sits on the custom three-state checkbox.
 */
using DriverCommand.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using System;
using Windows.System;

namespace DriverCommand.Views
{
    public sealed partial class DialogDriversPage : Page
    {
        public DialogDriversPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The sender is matched by its XAML name, so renaming an expander in markup without
        /// updating these strings stops the others from collapsing.
        /// </summary>
        private void Expander_Expanding(Expander sender, ExpanderExpandingEventArgs args)
        {
            if (sender.Name == "UrgentExpander")
            {
                RecommendExpander.IsExpanded = false;
                OptionalExpander.IsExpanded = false;
            }
            else if (sender.Name == "RecommendExpander")
            {
                UrgentExpander.IsExpanded = false;
                OptionalExpander.IsExpanded = false;
            }
            else if (sender.Name == "OptionalExpander")
            {
                UrgentExpander.IsExpanded = false;
                RecommendExpander.IsExpanded = false;
            }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The page starts with only the urgent group open.
            UrgentExpander.IsExpanded = true;
        }

        private void Expander_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            var focusedElement = FocusManager.GetFocusedElement(this.XamlRoot);

            // The match is on the exact type, so a subclass of the checkbox would not be caught;
            // marking the event handled stops Enter from being processed further.
            if (e.Key == VirtualKey.Enter && focusedElement.GetType().Equals(typeof(UI.CustomComponent.CustomizedThreeStateCheckbox)))
            {
                e.Handled = true;
            }
        }
    }
}
