/*
 * Code-behind for a settings page that hands user input to view models taken from a shared
 * locator. The apply button saves through a command, then slides a hint border into view. The file
 * button opens a .config picker and passes the chosen path and an unpack flag to the settings view
 * model. The time picker pushes its value into the custom-setting view model. Key handlers send a
 * focus-to-heading message when Tab leaves the page's last control, and turn arrow keys on the
 * date selector into directional focus moves.
 */
using System;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models;
using DriverCommand.UI.Utilities;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using DalneLia.FileSystem;
using Windows.System;
using Windows.Storage.Pickers;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media;
using System.Threading.Tasks;
using NLog;
using Microsoft.UI.Input;
using DriverCommand.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using WinRT.Interop;

namespace DriverCommand.Views
{
    public sealed partial class CustomizedSettingsPage : Page
    {
        /// <summary>
        /// Static, so every instance of the page shares one locator, fetched once when the type is
        /// first used.
        /// </summary>
        private readonly static ViewModelLocator _viewModelLocator = ViewModelLocatorHelper.GetViewModelLocator();
        private readonly IMessenger _messenger;
        public CustomizedSettingsPage()
        {
            this.InitializeComponent();
            // The key handlers send through this messenger, so it must be set here before any of
            // them run.
            _messenger = _viewModelLocator.Messsenger;
        }

        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            // The setting is saved, and the success hint played, only when SaveSetting can run: at
            // least one category and severity, and for a weekly or monthly check a day or date and
            // a time.
            var saveSetting = _viewModelLocator.CustomizedSettingPresentaion.SaveSetting;
            if (saveSetting.CanExecute(null))
            {
                saveSetting.Execute(null);
                ShowSuccessHintAnimation(SuccessHintBoreder);
            }
        }

        private async void DownloadPathButton_Click(object sender, RoutedEventArgs e)
        {
            // The handler is detached while the picker is open and reattached afterwards, so
            // repeated clicks cannot open a second picker.
            var register = new RoutedEventHandler(DownloadPathButton_Click);
            var button = sender as Button;
            button.Click -= register;
            await ImportITSettingsPathAsync();
            button.Click += register;
        }

        private async Task ImportITSettingsPathAsync()
        {
            var unPacking = false;
            // In a desktop app the picker must be tied to a window handle through
            // InitializeWithWindow before PickSingleFileAsync is called.
            var windowHandle = WindowNative.GetWindowHandle(MainWindow.Handle);
            var openPicker = new FileOpenPicker();
            openPicker.FileTypeFilter.Add(".config");
            InitializeWithWindow.Initialize(openPicker, windowHandle);
            var resultFile = await openPicker.PickSingleFileAsync();
            // A cancelled picker returns null, and nothing is changed.
            if (resultFile != null)
            {
                // A checked import radio button leaves unPacking false; any other state sets it
                // true.
                if (!(ImportRadioButton as ToggleButton).IsChecked.Value)
                {
                    unPacking = true; 
                }

                _viewModelLocator.SettingsPresentaion.TryToChangeITSettings(resultFile.Path, unPacking);
            }
        }

        private void ShowSuccessHintAnimation(Border myGrid)
        {
            // A new CompositeTransform is set on every call, so the TranslateY property path below
            // has a target; it replaces any earlier transform.
            myGrid.RenderTransform = new CompositeTransform();
            Storyboard storyboard = new Storyboard();
            // With AutoReverse and a 3 s storyboard, the border moves down 58 px in 0.5 s and
            // holds until 3 s. The reverse pass then holds until 5.5 s and slides back by 6 s.
            storyboard.AutoReverse = true;
            storyboard.Duration = new Duration(System.TimeSpan.FromSeconds(3));
            DoubleAnimation doubleAnimation = new DoubleAnimation();
            doubleAnimation.From = 0;
            doubleAnimation.To = 58;
            doubleAnimation.Duration = new Duration(System.TimeSpan.FromMilliseconds(500));
            Storyboard.SetTarget(doubleAnimation, myGrid);
            Storyboard.SetTargetProperty(doubleAnimation, "(UIElement.RenderTransform).(CompositeTransform.TranslateY)");
            storyboard.Children.Add(doubleAnimation);
            storyboard.Begin();
        }

        private void SelectTimeComboBox_SelectedTimeChanged(TimePicker sender, TimePickerSelectedValueChangedEventArgs args)
        {
            _viewModelLocator.CustomizedSettingPresentaion.CustomTime = sender.SelectedTime;
        }

        private void ResetButton_Click(object sender, RoutedEventArgs e)
        {
            // When a time was selected, clearing it raises SelectedTimeChanged, and the handler
            // above then clears CustomTime as well.
            SelectTimeComboBox.SelectedTime = null;
        }

        private void LastSection_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            // A Button sender always redirects a forward Tab. For any other sender this happens
            // only while ApplyButton is disabled, since a disabled button cannot take focus next.
            if (sender as Button != null)
            {
                if (e.Key == VirtualKey.Tab)
                {
                    // The key state is matched as text, so both "Down" and "Down, Locked" count as
                    // Shift held. Shift+Tab moves backwards and sends nothing.
                    var shiftStates = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift).ToString();
                    if (!shiftStates.Contains("Down"))
                    {
                        _messenger.Send(new MessageAction(MessageActionType.SendFocusToHeading));
                    }
                }
            }
            else
            {
                if (ApplyButton.IsEnabled == false && e.Key == VirtualKey.Tab)
                {
                    var shiftStates = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift).ToString();
                    if (!shiftStates.Contains("Down"))
                    {
                        _messenger.Send(new MessageAction(MessageActionType.SendFocusToHeading));
                    }
                }
            }
        }

        private void SelectDate_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            // Searching from the root content of the combo box's XamlRoot lets focus move to any
            // element in that window content.
            var findNextElementOptions = new FindNextElementOptions
            {
                SearchRoot = SelectDateComboBox.XamlRoot.Content
            };
            switch (e.Key)
            {
                case VirtualKey.Right:
                    FocusManager.TryMoveFocus(FocusNavigationDirection.Right, findNextElementOptions);
                    // Marking the key handled keeps the combo box from acting on the arrow itself;
                    // other keys pass through untouched.
                    e.Handled = true;
                    break;
                case VirtualKey.Left:
                    FocusManager.TryMoveFocus(FocusNavigationDirection.Left, findNextElementOptions);
                    e.Handled = true;

                    break;
                case VirtualKey.Up:
                    FocusManager.TryMoveFocus(FocusNavigationDirection.Up, findNextElementOptions);
                    e.Handled = true;

                    break;
                case VirtualKey.Down:
                    FocusManager.TryMoveFocus(FocusNavigationDirection.Down, findNextElementOptions);
                    e.Handled = true;

                    break;
            }
        }
    }
}
