#nullable enable

using System;
using System.Linq;
using System.Numerics;
using System.Threading.Tasks;
using Windows.System;
using Windows.UI.Core;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using DriverCommand.ViewModels;
using DriverCommand.UI.Utilities;
using Microsoft.UI.Xaml.Media.Animation;
using CommunityToolkit.Mvvm.Messaging;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models;
#pragma warning disable CS0618

namespace DriverCommand.Views
{
    /// <summary>
    /// More information page.
    /// </summary>
    public sealed partial class MoreInfoPage : Page
    {
        /// <summary>
        /// The locator is shared by every instance of this page and read once, when the type is
        /// first used.
        /// </summary>
        private static readonly ViewModelLocator _viewModelLocator = ViewModelLocatorHelper.GetViewModelLocator();
        private readonly IMessenger _messenger;

        public MoreInfoPage()
        {
            this.InitializeComponent();
            // The background grid receives the shared theme shadow, so shadows cast by the layers
            // above it land on it.
            this.SharedShadow.Receivers.Add(this.BackgroundGrid);

            // To many layered shadows everywhere so a little offset so help distinguish each layer as workaround.
            this.HardwareInfoGrid.Translation += new Vector3(0, 0, 8);
            this.DriverListGrid.Translation += new Vector3(0, 0, 8);

            this._messenger = _viewModelLocator.Messsenger;
        }

        /// <summary>
        /// The information is read again on each visit, off the UI thread: reading the devices
        /// waits on the service. The view model raises its change on the dispatcher.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            _ = Task.Run(() => _viewModelLocator.SystemInfoPresentation.RefreshInformation());
            base.OnNavigatedTo(e);
        }

        /// <summary>
        /// Tab without Shift on the driver list asks listeners to remove and re-add something
        /// through the messenger; Shift+Tab and other keys pass through untouched.
        /// </summary>
        private void LastSection_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == VirtualKey.Tab)
            {
                var state = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift);
                // The Shift state is matched by its text, so any state whose name contains "Down"
                // counts as held.
                if (!state.ToString().Contains("Down"))
                {
                    _messenger.Send(new MessageAction(MessageActionType.RemoveAdd));
                }
            }
        }
    }
}
