/*
 * Code-behind for an FAQ page. At construction it fills a text block with a fixed table of update
 * error codes, each followed by its localized description. It also takes a messenger from a shared
 * view-model locator. When the user presses Tab on the page's last section without Shift, it uses
 * that messenger to broadcast a request to move focus to the reset-scale button.
 */
using DalneLia.CCSystem.Extensions;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models;
using DriverCommand.UI.LocalizationStrings;
using DriverCommand.UI.Utilities;
using DriverCommand.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using System;
using Windows.System;

namespace DriverCommand.Views
{
    public sealed partial class FaqPage : Page
    {
        private readonly IMessenger _messenger;
        /// <summary>
        /// Static, so the locator is fetched once for the type and shared by every FaqPage
        /// instance.
        /// </summary>
        private static ViewModelLocator _viewModelLocator = ViewModelLocatorHelper.GetViewModelLocator();
        public FaqPage()
        {
            InitializeComponent();
            // Builds one line per UpdateErrorCode: the code formatted by EnumToHexString with 8 as
            // its argument, then ": " and the localized text. Every line, including the last, ends
            // in "\n". To add a code, it must be added here by hand.
            ErrorCodeContentTextBlock.Text = UpdateErrorCode.UnableToConnectToTheInternet.EnumToHexString(8) + ": " + UI.LocalizationStrings.Resources.UnableToConnectInternet + "\n" +
                                             UpdateErrorCode.ConnectionTimeOut.EnumToHexString(8) + ": " + UI.LocalizationStrings.Resources.ConnectionTimeout + "\n" +
                                             UpdateErrorCode.DownloadedDataCorrupted.EnumToHexString(8) + ": " + UI.LocalizationStrings.Resources.DataIsCorrupted + "\n" +
                                             UpdateErrorCode.InsufficientHardDriveSpace.EnumToHexString(8) + ": " + UI.LocalizationStrings.Resources.SpaceIsNotEnough + "\n" +
                                             UpdateErrorCode.UnableToUpdateDriver.EnumToHexString(8) + ": " + UI.LocalizationStrings.Resources.UnableToUpdateDriver + "\n" +
                                             UpdateErrorCode.CannotFindFileSpecified.EnumToHexString(8) + ": " + UI.LocalizationStrings.Resources.CannotFindFileSpecified + "\n" +
                                             UpdateErrorCode.RemoteCertificateInvalid.EnumToHexString(8) + ": " + UI.LocalizationStrings.Resources.RemoteCertificateInvalid + "\n" +
                                             UpdateErrorCode.RemoteCertificateInvalidBecauseTime.EnumToHexString(8) + ": " + UI.LocalizationStrings.Resources.RemoteCertificateInvalidBecauseTime + "\n" +
                                             UpdateErrorCode.DeviceNotSupported.EnumToHexString(8) + ": " + UI.LocalizationStrings.Resources.ErrorContentNotSupportedModel + "\n" +
                                             UpdateErrorCode.CannotFindService.EnumToHexString(8) + ": " + UI.LocalizationStrings.Resources.WithoutService + "\n" +
                                             UpdateErrorCode.DatabaseError.EnumToHexString(8) + ": " + UI.LocalizationStrings.Resources.DatabaseError + "\n" +
                                             UpdateErrorCode.UnknownError.EnumToHexString(8) + ": " + UI.LocalizationStrings.Resources.UnexpectedError + "\n";
            // Uses the locator's Messsenger property exactly as it is named.
            _messenger = _viewModelLocator.Messsenger;
        }

        /// <summary>
        /// Only Tab is examined, and e.Handled is never set. The default Tab navigation therefore
        /// still runs alongside the message.
        /// </summary>
        private void LastSection_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == VirtualKey.Tab)
            {
                // The key state is a flags value. Its string form can read "Down", "Locked" or
                // "Down, Locked", so the check below searches for a substring instead of testing
                // for equality.
                var ShiftState = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift).ToString();

                // A Shift that is toggled but not held reads "Locked" without "Down" and counts as
                // not pressed. Shift+Tab, meaning backward navigation, sends nothing.
                if (!ShiftState.Contains("Down"))
                {
                    _messenger.Send(new MessageAction(MessageActionType.FocusToResetScaleButton));
                }
            }
        }
    }
}
