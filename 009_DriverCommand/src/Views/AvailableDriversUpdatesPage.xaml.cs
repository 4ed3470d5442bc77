/*
 * Sends a redirect message through a shared messenger when Tab is pressed without Shift inside a
 * ListView, depending on which element has focus and, for list items, on the item's update state.
 * The messenger comes from a view-model locator held in a static field, so all instances of the
 * page share it.
 */
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models;
using DriverCommand.Core.ViewModels.UpdateComponents;
using DriverCommand.UI.Extensions;
using DriverCommand.UI.Utilities;
using DriverCommand.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using System;
using Windows.System;

using static System.Diagnostics.Debug;

namespace DriverCommand.Views
{
    using UI.Utilities;
    using Windows.UI.Core;

    public sealed partial class AvailableDriversUpdatesPage : Page
    {
        private readonly IMessenger _messenger;

        public AvailableDriversUpdatesPage()
        {
            InitializeComponent();
            // The static _viewModelLocator below is initialized before any instance constructor
            // runs, so it is ready here although it is declared later in the class.
            _messenger = _viewModelLocator.Messsenger;
        }

        /// <summary>
        /// To change tab items of WinUI3 <see cref="ListView"/> use "Tab key" and if current focued element is list's item, then changes items.
        /// </summary>
        void LastSection_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            if ((sender as ListView) != null)
            {
                // The key state is a flags value. Its text contains "Down" even when states are
                // combined, as in "Down, Locked", so a toggled Shift still counts as held.
                bool IsShiftKeyDown = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift).ToString().Contains(CoreVirtualKeyStates.Down.ToString());
                object FocusedElement = FocusManager.GetFocusedElement(this.XamlRoot);

                if (e.Key == VirtualKey.Tab && !IsShiftKeyDown)
                {
                    // Exact type match: an element whose type derives from ListViewItem would not
                    // pass this check.
                    if (FocusedElement.GetType().Equals(typeof(ListViewItem)))
                    {
                        var item = (((FocusedElement as ListViewItem).Content as UpdatableTargetViewModel));

                        // An item that is Finished or in either failed state never redirects.
                        // Neither does an Updating item while single updates are allowed. Any
                        // other item sends the message.
                        if ((item.State != UpdateState.Updating || 
                            !_viewModelLocator.UpdatableDataPresentaion.CanSingleUpdate
                            ) && 
                            (item.State != UpdateState.Finished && 
                            item.State != UpdateState.Failed && 
                            item.State != UpdateState.Update_failed_restart_path_exist))
                        {
                            _messenger.Send(new MessageAction(MessageActionType.APP_REDIRECT_TO_NEW_WINDOW_ONLY_FES));
                        }
                    }

                    // Checked apart from the item branch, so a focused Button always sends the
                    // message when Tab is pressed without Shift.
                    if (FocusedElement.GetType().Equals(typeof(Button)))
                    {
                        _messenger.Send(new MessageAction(MessageActionType.APP_REDIRECT_TO_NEW_WINDOW_ONLY_FES));
                    }
                }
            }
        }

        /// <summary>
        /// Shared by every instance of the page.
        /// </summary>
        private static readonly ViewModelLocator _viewModelLocator =
            ViewModelLocatorHelper.GetViewModelLocator();
    }
}
