/*
 * Watches forward Tab presses in the page's last section and sends a ListViewFocusAcquired message
 * through the locator's shared messenger when focus sits on a final stop. The focused element is
 * looked up through the page's XamlRoot, and its exact type chooses the path. A list item is
 * judged by its row's update state, while a Button always sends the message.
 */
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models;
using DriverCommand.Core.ViewModels.UpdateComponents;
using DriverCommand.UI.Utilities;
using DriverCommand.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Windows.System;

#nullable enable
namespace DriverCommand.Views
{
    public sealed partial class WindowsKBUpdatesPage : Page
    {
        private readonly IMessenger _messenger;
        private static readonly ViewModelLocator _viewModelLocator = ViewModelLocatorHelper.GetViewModelLocator();

        public WindowsKBUpdatesPage()
        {
            InitializeComponent();
            _messenger = _viewModelLocator.Messsenger;
        }

        private void LastSection_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (sender is ListView listView)
            {
                // Shift counts as held when the key state's text contains Down, so Shift+Tab never
                // sends the message.
                bool isShiftPressed = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift).ToString().Contains("Down");
                object focusedObj = FocusManager.GetFocusedElement(this.XamlRoot);
                if (e.Key == VirtualKey.Tab && !isShiftPressed)
                {
                    if (focusedObj.GetType().Equals(typeof(ListViewItem)))
                    {
                        UpdatableTargetViewModel vm = (focusedObj as ListViewItem).Content as UpdatableTargetViewModel;
                        // A Finished row counts as an exit point only when single updates are
                        // disabled; Unsupported rows never send the message.
                        if (vm.State != UpdateState.Finished || _viewModelLocator.UpdatableDataPresentaion.CanSingleUpdate is false)
                            if (vm.State != UpdateState.Unsupported)
                                _messenger.Send(new MessageAction(MessageActionType.ListViewFocusAcquired));
                    }
                    // A focused Button of exactly that type sends the message whatever the row
                    // states are.
                    if (focusedObj.GetType().Equals(typeof(Button)))
                        _messenger.Send(new MessageAction(MessageActionType.ListViewFocusAcquired));
                }

            }
        }
    }
}
