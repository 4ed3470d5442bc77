/*
 * Sends a redirect message through a shared messenger when Tab is pressed without Shift while a
 * ListViewItem inside a ListView has focus, regardless of the item's content. The messenger comes
 * from a static view-model locator shared by all instances of the page.
 */
using DriverCommand.UI.Extensions;
using DriverCommand.UI.Utilities;
using DriverCommand.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using System;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models;
using Windows.System;

using static System.Diagnostics.Debug;

namespace DriverCommand.views
{
    using UI.Utilities;
    using Windows.UI.Core;

    public sealed partial class FixDriversPage : Page
    {
        private readonly IMessenger _messenger;

        public FixDriversPage()
        {
            InitializeComponent();
            // Static fields are initialized before any instance constructor, so the locator
            // declared below is ready here.
            _messenger = _viewModelLocator.Messsenger;
        }

        /// <summary>
        /// To change tab items of WinUI3 <see cref="ListView"/> use "Tab key" and if current focued element is list's item, then changes items.
        /// </summary>
        void LastSection_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            if ((sender as ListView) != null)
            {
                // The flags value's text is searched for "Down", so a Shift state such as "Down,
                // Locked" still counts as held.
                bool IsShiftKeyDown = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift).ToString().Contains(CoreVirtualKeyStates.Down.ToString());
                object FocusedElement = FocusManager.GetFocusedElement(this.XamlRoot);

                if (e.Key == VirtualKey.Tab)
                {
                     // Exact type match: only a focused element whose type is ListViewItem itself
                     // sends the message.
                     if (!IsShiftKeyDown && FocusedElement.GetType().Equals(typeof(ListViewItem)))
                     {
                        _messenger.Send(new MessageAction(MessageActionType.APP_REDIRECT_TO_NEW_WINDOW_ONLY_FES));
                     } 
                }
            }
        }

        private static readonly ViewModelLocator _viewModelLocator =
            ViewModelLocatorHelper.GetViewModelLocator();
    }
}
