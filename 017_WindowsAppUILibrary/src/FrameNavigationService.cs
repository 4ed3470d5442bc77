/*
 * Navigates the frame given to SetRootFrame to a page type, first clearing its back stack and
 * setting the text flow direction from the culture's language. SetRootFrame must be called first;
 * until then NavigateTo only logs an error.
 */
using DalneLia.UI.Interface;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Animation;
using NLog;
using System;
using System.Globalization;

namespace WindowsAppUILibrary {

    public class FrameNavigationService : INavigationService {

        private readonly static ILogger _logger = LogManager.GetCurrentClassLogger();

        private Frame _rootFrame;

        public void NavigateTo(Type navigateTarget, CultureInfo cultureInfo) {
            NavigateTo(navigateTarget, cultureInfo, null);
        }

        public void NavigateTo(Type navigateTarget, CultureInfo cultureInfo, object parameter) {
            if (_rootFrame == null) {
                _logger.Error("Root frame is null. Quit function.");
                return;
            }

            // Passing null re-navigates to the page type already shown, so the new flow direction
            // is applied to it.
            if (navigateTarget == null) { // if parameter 'navigateTarget' is null
                navigateTarget = _rootFrame.CurrentSourcePageType;
            }

            // After this, the user cannot go back to earlier pages.
            _rootFrame.BackStack.Clear();

            // Handle languages with RTL typing
            // Including Hebrew and Arabic
            if (cultureInfo.TwoLetterISOLanguageName.Equals("he", StringComparison.OrdinalIgnoreCase) ||
                cultureInfo.TwoLetterISOLanguageName.Equals("ar", StringComparison.OrdinalIgnoreCase)) {
                // "he" or "ar", compared ignoring case, makes the frame right-to-left; any other
                // language resets it to left-to-right.
                _rootFrame.FlowDirection = FlowDirection.RightToLeft;
            } else {
                _rootFrame.FlowDirection = FlowDirection.LeftToRight;
            }

            if (_rootFrame != null) {
                // This suppresses the page transition animation.
                _rootFrame.Navigate(navigateTarget, parameter, new SuppressNavigationTransitionInfo());
            }
        }

        #region setter method for assigning Frame from MainPage
        public void SetRootFrame(Frame rootFrame) {
            _rootFrame = rootFrame;
        }
        #endregion

    }

}
