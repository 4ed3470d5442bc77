/*
 * Code-behind for a page listing update history, which fills the history before loading its markup
 * and then steers keyboard focus within two levels of list views. The outer list's handler reacts
 * while a toggle button has focus, and the inner lists' handler reacts while a list item has
 * focus. In both handlers, Tab without Shift on the last entry sends a ListViewFocusAcquired
 * message through the shared messenger. Up or Down keys are marked handled so that the list does
 * not move focus any further.
 */
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models;
using DriverCommand.UI.Utilities;
using DriverCommand.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using System;
using System.Linq;
using Windows.System;

#nullable enable
namespace DriverCommand.Views
{
    public sealed partial class UpdateHistoryPage : Page
    {
        /// <summary>
        /// Taken from the locator in the constructor; the key handlers use it to announce that Tab
        /// is leaving the end of the list.
        /// </summary>
        private readonly IMessenger _messenger;
        private static ViewModelLocator _viewModelLocator = ViewModelLocatorHelper.GetViewModelLocator();

        public UpdateHistoryPage()
        {
            // The history is read before InitializeComponent, so the list's binding takes it: the
            // view model raises no change for HistoryList. A new page is built on each visit.
            _viewModelLocator.UpdatableHistoryPresentation.InitializeHistoryList();
            InitializeComponent();
            _viewModelLocator = ViewModelLocatorHelper.GetViewModelLocator();
            _messenger = _viewModelLocator.Messsenger;
        }

        private void UpdatesListView_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (sender is ListView listView)
            {
                object focusedElement = FocusManager.GetFocusedElement(this.XamlRoot);
                switch (e.Key)
                {
                    case VirtualKey.Tab:
                        // Shift is checked by the text of its key state, so any state whose name
                        // includes Down, such as Down combined with Locked, counts as Shift held
                        // and no message is sent.
                        if (!InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift).ToString().Contains("Down") && focusedElement.GetType().Equals(typeof(ToggleButton)))
                        {
                            ToggleButton toggleButton = focusedElement as ToggleButton;
                            // Only the toggle button of the final outer item counts, and only
                            // while it is unchecked; a checked or null state sends nothing.
                            if (listView.Items.Last() == toggleButton.DataContext && toggleButton.IsChecked == false)
                            {
                                _messenger.Send(new MessageAction(MessageActionType.ListViewFocusAcquired));
                            }
                        }
                        break;
                    case VirtualKey.Down:
                        if (focusedElement.GetType().Equals(typeof(ToggleButton)))
                        {
                            // Handling Down and Up here stops the outer list from moving focus
                            // between items while a toggle button holds focus.
                            e.Handled = true;
                        }
                        break;
                    case VirtualKey.Up:
                        if (focusedElement.GetType().Equals(typeof(ToggleButton)))
                        {
                            e.Handled = true;
                        }
                        break;
                }
            }
        }

        private async void ListView_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (sender is ListView listView)
            {
                object focusedElement = FocusManager.GetFocusedElement(this.XamlRoot);
                switch (e.Key)
                {
                    case VirtualKey.Tab:
                        // The inner list's DataContext is compared with the last item of
                        // UpdatesListView, so only Tab from an item in the inner list of the final
                        // outer entry sends the message.
                        if (!InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift).ToString().Contains("Down") && focusedElement.GetType().Equals(typeof(ListViewItem)) && UpdatesListView.Items.Last() == listView.DataContext)
                        {
                            _messenger.Send(new MessageAction(MessageActionType.ListViewFocusAcquired));
                        }
                        break;
                    case VirtualKey.Down:
                        if (focusedElement.GetType().Equals(typeof(ListViewItem)))
                        {
                            ListViewItem listViewItem = (ListViewItem)focusedElement;
                            // On the last item, Down is handled so focus stays put; for example,
                            // with three items, Down on the third does nothing.
                            if (listView.Items.Last() == listViewItem.Content)
                            {
                                e.Handled = true;
                            }
                        }
                        break;
                    case VirtualKey.Up:
                        if (focusedElement.GetType().Equals(typeof(ListViewItem)))
                        {
                            ListViewItem listViewItem = (ListViewItem)focusedElement;
                            // Likewise, Up on the first item is handled, which keeps focus from
                            // moving above the start of the inner list.
                            if (listView.Items.First() == listViewItem.Content)
                            {
                                e.Handled = true;
                            }
                        }
                        break;
                }
            }
        }

    }
}
