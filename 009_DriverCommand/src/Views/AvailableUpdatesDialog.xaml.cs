/*
 * Shows a dialog that lists driver and Windows KB updates on two tabbed pages and lets the user
 * pick which ones to update, or which running updates to cancel. The constructor switches the
 * shared selection presentations into updatable or cancellable mode before anything is shown. The
 * navigation handlers keep the frame and the menu selection in step. The two selection properties
 * then read back every item flagged NeedUpdate from those same shared presentations.
 */
using DalneLia.UI.Interface.Dialog;
using System.Collections.Generic;
using System.Linq;

using DriverCommand.Core.ViewModels;
using DriverCommand.Core.ViewModels.UpdateComponents;
using DriverCommand.ViewModels;
using LocalizationStrings = DriverCommand.UI.LocalizationStrings;
using DriverCommand.UI.Utilities;
using WindowsAppUILibrary.Dialog;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Navigation;
using System;
using Windows.System;

namespace DriverCommand.Views
{
    public sealed partial class AvailableUpdatesDialog : ContentDialogBase
    {
        /// <summary>
        /// Maps each menu item Tag to the page type it opens; navigation and menu syncing both look
        /// up this table, so every new tab needs an entry here and a matching Tag in the XAML.
        /// </summary>
        private readonly List<(string Tag, Type Page)> _pages = new()
        {
            ( "DialogDrivers", typeof(DialogDriversPage) ),
            ( "DialogWindowsKB", typeof(DialogWindowsKBPage) )
        };
        /// <summary>
        /// Reused buffers; each read of a selection property clears and refills them, so a list
        /// returned earlier changes on the next read.
        /// </summary>
        private readonly List<UpdatableDriverViewModel> _selectedDrivers = new();
        private readonly List<UpdatableWindowsKBViewModel> _selectedWinKBs = new();
        /// <summary>
        /// Static, so every instance of this dialog reads and switches the same selection
        /// presentations.
        /// </summary>
        private static readonly ViewModelLocator _viewModelLocator = ViewModelLocatorHelper.GetViewModelLocator();

        public AvailableUpdatesDialog(DialogMessage dlgMsg, bool isUpdatableDialog = true)
        {
            InitializeComponent();
            SetContent(dlgMsg);

            // The mode must be set before the pages load, because the pages and the selection
            // properties read whichever target set is active.
            if (isUpdatableDialog is true)
            {
                _viewModelLocator.DriverSelectionPresentation.SwitchToUpdatableTargets();
                _viewModelLocator.WindowsKBSelectionPresentation.SwitchToUpdatableTargets();
                TitleTextBlock.Text = LocalizationStrings.Resources.AvailableUpdates;
                PrimaryButtonText = LocalizationStrings.Resources.Update;
                CloseButtonText = LocalizationStrings.Resources.Cancel;
            }
            else
            {
                _viewModelLocator.DriverSelectionPresentation.SwitchToCancellableTargets();
                _viewModelLocator.WindowsKBSelectionPresentation.SwitchToCancellableTargets();
                // In cancel mode, every listed update is paused while the user decides what to
                // cancel.
                _viewModelLocator.DriverSelectionPresentation.UpdatableDrivers.ForEach(x => x.Pause());
                _viewModelLocator.WindowsKBSelectionPresentation.UpdatableWindowsKBs.ForEach(x => x.Pause());
                TitleTextBlock.Text = LocalizationStrings.Resources.DialogCancelUpdates;
                PrimaryButtonText = LocalizationStrings.Resources.Ok;
                CloseButtonText = LocalizationStrings.Resources.Close;
            }
        }

        /// <summary>
        /// Rebuilds from the urgent, recommended and optional lists, in that order, keeping only
        /// drivers whose NeedUpdate is true; with nothing flagged it returns an empty list.
        /// </summary>
        public List<UpdatableDriverViewModel> SelectedDrivers
        {
            get
            {
                _selectedDrivers.Clear();

                var drivers = _viewModelLocator.DriverSelectionPresentation;

                PopulateSelectedDrivers(drivers.UrgentDrivers);
                PopulateSelectedDrivers(drivers.RecommendDrivers);
                PopulateSelectedDrivers(drivers.OptionalDrivers);

                return _selectedDrivers;
            }
        }

        /// <summary>
        /// Same as SelectedDrivers, scanning the priority lists from extra high down to low.
        /// </summary>
        public List<UpdatableWindowsKBViewModel> SelectedWindowsKBs
        {
            get
            {
                _selectedWinKBs.Clear();

                var winKBs = _viewModelLocator.WindowsKBSelectionPresentation;

                PopulateSelectedWindowsKBs(winKBs.ExtraHighWinKB);
                PopulateSelectedWindowsKBs(winKBs.HighWinKB);
                PopulateSelectedWindowsKBs(winKBs.NormalWinKB);
                PopulateSelectedWindowsKBs(winKBs.LowWinKB);

                return _selectedWinKBs;
            }
        }

        protected override void SetContent(DialogMessage dlgMsg)
        {
            DlgMsg = dlgMsg;
        }

        protected override void SetMessenger()
        {
            Messenger = ViewModelLocatorHelper.GetViewModelLocator().Messsenger;
        }

        private void AvailableUpdatesNavigationView_ItemInvoked(NavigationView sender, NavigationViewItemInvokedEventArgs args)
        {
            // The Tag set on the invoked menu item is the key looked up in the page table.
            string navItemTag = args.InvokedItemContainer.Tag.ToString();
            AvailableUpdatesNavigationView_Navigate(navItemTag, args.RecommendedNavigationTransitionInfo);
        }

        private void AvailableUpdatesNavigationView_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribed before the first navigation so that the initial page also goes through
            // the menu sync.
            AvailableUpdatesFrame.Navigated += On_Navigated;
            AvailableUpdatesNavigationView.SelectedItem = AvailableUpdatesNavigationView.MenuItems[0];
            AvailableUpdatesNavigationView_Navigate("DialogDrivers", new EntranceNavigationTransitionInfo());
        }

        private void AvailableUpdatesNavigationView_Navigate(string navItemTag, NavigationTransitionInfo transitionInfo)
        {
            Type? _page = null;
            // For an unknown tag, FirstOrDefault returns a default tuple whose Page is null, so
            // nothing is navigated; for example, the tag "Other" leaves the frame as it is.
            _page = _pages.FirstOrDefault(p => p.Tag.Equals(navItemTag)).Page;

            // Get the page type before navigation so you can prevent duplicate entries in the backstack.
            var preNavPageType = AvailableUpdatesFrame.CurrentSourcePageType;

            // Only navigate if the selected page isn't currently loaded.
            if (_page is not null && !Type.Equals(preNavPageType, _page))
            {
                AvailableUpdatesFrame.Navigate(_page, null, transitionInfo);
            }
        }

        private void On_Navigated(object sender, NavigationEventArgs e)
        {
            // Clears the header on every navigation so no page title is shown above the frame.
            AvailableUpdatesNavigationView.Header = null;

            if (AvailableUpdatesFrame.SourcePageType != null)
            {
                // Finds the tag that belongs to the page just shown and selects that menu item, so
                // the highlight follows navigation that did not start from a click.
                var item = _pages.FirstOrDefault(p => p.Page == e.SourcePageType);

                AvailableUpdatesNavigationView.SelectedItem = AvailableUpdatesNavigationView.MenuItems
                    .OfType<NavigationViewItem>()
                    .First(n => n.Tag.Equals(item.Tag));
            }
        }

        private void PopulateSelectedDrivers(System.Collections.ObjectModel.ObservableCollection<UpdatableDriverViewModel> driverListToCheck)
        {
            foreach (var driver in driverListToCheck)
            {
                // Uses a pattern match, so only a value that is exactly true selects the item.
                if (driver.NeedUpdate is true)
                {
                    _selectedDrivers.Add(driver);
                }
            }
        }

        private void PopulateSelectedWindowsKBs(System.Collections.ObjectModel.ObservableCollection<UpdatableWindowsKBViewModel> winKBListToCheck)
        {
            foreach (var winKB in winKBListToCheck)
            {
                if (winKB.NeedUpdate is true)
                {
                    _selectedWinKBs.Add(winKB);
                }
            }
        }

        /// <summary>
        /// While focus is on one of the dialog's Close, Primary or Secondary buttons, Left and
        /// Right are marked handled, so later handlers do not act on those arrow keys; any other
        /// key is left alone.
        /// </summary>
        private void FunctionButton_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            var elementFocused = Microsoft.UI.Xaml.Input.FocusManager.GetFocusedElement(XamlRoot);

            // Requires the exact Button type, so a focused element of a subclass of Button is not
            // matched.
            if (elementFocused.GetType().Equals(typeof(Button)))
            {
                var focusedBtn = elementFocused as Button;

                if (focusedBtn is not null && 
                    (focusedBtn.Name == "CloseButton" || focusedBtn.Name == "PrimaryButton" || focusedBtn.Name == "SecondaryButton"))
                {
                    switch (e.Key)
                    {
                        case VirtualKey.Left:
                            {
                                e.Handled = true;
                                break;
                            }
                        case VirtualKey.Right:
                            {
                                e.Handled = true;
                                break;
                            }
                    }
                }
            }
        } 
    }
}
