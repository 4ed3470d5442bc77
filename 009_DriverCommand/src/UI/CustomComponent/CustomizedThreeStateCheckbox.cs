/*
 * A CheckBox whose nullable Value dependency property mirrors IsChecked, so a binding can drive or
 * read a true, false or null state. Setting Value pushes it into IsChecked while _ValueIsChanging
 * is raised. The Checked, Unchecked and Indeterminate handlers copy changes of IsChecked back into
 * Value, but only when that flag is down. The flag is what keeps a change coming in through Value
 * from being written straight back into Value by those handlers.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;

namespace DriverCommand.UI.CustomComponent
{
    public class CustomizedThreeStateCheckbox : CheckBox
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(CustomizedThreeStateCheckbox), new PropertyMetadata(null, (s, e) =>
            {
                if (s is CustomizedThreeStateCheckbox checkbox)
                {
                    try
                    {
                        // If we set IsChecked then our handlers copy the value to Value. This flag avoids setting Value when it's the same anyway.
                        checkbox._ValueIsChanging = true;
                        // A null Value sets IsChecked to null, even though IsThreeState is false.
                        var newValue = (bool?)e.NewValue;
                        // Comparing first skips the assignment, and the Checked or Unchecked round
                        // trip it would fire, when the state already matches.
                        if (checkbox.IsChecked != newValue)
                            checkbox.IsChecked = newValue;
                    }
                    finally
                    {
                        checkbox._ValueIsChanging = false;
                    }
                }
            }));

        private bool _ValueIsChanging;

        public CustomizedThreeStateCheckbox()
        {
            IsThreeState = false; // We will manually set Indeterminate if .Value is null.
            // Starts in the null state so it agrees with Value's null default.
            IsChecked = null;

            Checked += BindableCheckBox_Checked;
            Unchecked += BindableCheckBox_Unchecked;
            Indeterminate += BindableCheckBox_Indeterminate;

            // Set CheckBox when property is changed.
            RegisterPropertyChangedCallback(ToggleButton.IsCheckedProperty, (s, e) =>
            {
                if (s is CustomizedThreeStateCheckbox checkbox && !checkbox._ValueIsChanging)
                {
                    var newValue = (bool?)s.GetValue(e);
                    if (checkbox.IsChecked != newValue)
                        checkbox.IsChecked = newValue;
                }
            });
        }

        public bool? Value
        {
            get { return (bool?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Each handler writes the box's new state into Value only when the change did not start
        /// from Value itself.
        /// </summary>
        private void BindableCheckBox_Indeterminate(object sender, RoutedEventArgs e)
        {
            if (!_ValueIsChanging)
            {
                this.Value = null;
            }
        }

        private void BindableCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!_ValueIsChanging)
            {
                this.Value = false;
            }
        }

        private void BindableCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!_ValueIsChanging)
            {
                this.Value = true;
            }
        }
    }
}
