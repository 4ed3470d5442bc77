using System;
using System.Collections.Generic;
using Microsoft.UI.Xaml.Markup;

namespace DriverCommand.DriverCommand_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider
    {
        private object get_97_NavigationViewItem_MenuItems(object instance)
        {
            return (global::System.Collections.Generic.IList<object>)((global::Microsoft.UI.Xaml.Controls.NavigationViewItem)instance).MenuItems;
        }
        private object get_98_NavigationViewItem_MenuItemsSource(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NavigationViewItem)instance).MenuItemsSource;
        }
        private void set_98_NavigationViewItem_MenuItemsSource(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NavigationViewItem)instance).MenuItemsSource = Value;
        }
        private object get_99_NavigationViewItem_SelectsOnInvoked(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NavigationViewItem)instance).SelectsOnInvoked;
        }
        private void set_99_NavigationViewItem_SelectsOnInvoked(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NavigationViewItem)instance).SelectsOnInvoked = (bool) Value;
        }
        private object get_100_NavigationViewItemBase_IsSelected(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NavigationViewItemBase)instance).IsSelected;
        }
        private void set_100_NavigationViewItemBase_IsSelected(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NavigationViewItemBase)instance).IsSelected = (bool) Value;
        }
        private object get_101_ResourcesExtension_Key(object instance)
        {
            return ((global::DriverCommand.UI.LocalizationStrings.ResourcesExtension)instance).Key;
        }
        private void set_101_ResourcesExtension_Key(object instance, object Value)
        {
            ((global::DriverCommand.UI.LocalizationStrings.ResourcesExtension)instance).Key = (global::DriverCommand.UI.LocalizationStrings.ResourcesExtension.KeyEnum) Value;
        }
        private object get_102_ResourcesExtension_Converter(object instance)
        {
            return ((global::DriverCommand.UI.LocalizationStrings.ResourcesExtension)instance).Converter;
        }
        private void set_102_ResourcesExtension_Converter(object instance, object Value)
        {
            ((global::DriverCommand.UI.LocalizationStrings.ResourcesExtension)instance).Converter = (global::Microsoft.UI.Xaml.Data.IValueConverter) Value;
        }
        private object get_103_ResourcesExtension_ConverterParameter(object instance)
        {
            return ((global::DriverCommand.UI.LocalizationStrings.ResourcesExtension)instance).ConverterParameter;
        }
        private void set_103_ResourcesExtension_ConverterParameter(object instance, object Value)
        {
            ((global::DriverCommand.UI.LocalizationStrings.ResourcesExtension)instance).ConverterParameter = Value;
        }
        private object get_104_ComboBoxHelper_KeepInteriorCornersSquare(object instance)
        {
            return global::Microsoft.UI.Xaml.Controls.Primitives.ComboBoxHelper.GetKeepInteriorCornersSquare((global::Microsoft.UI.Xaml.Controls.ComboBox)instance);
        }
        private void set_104_ComboBoxHelper_KeepInteriorCornersSquare(object instance, object Value)
        {
            global::Microsoft.UI.Xaml.Controls.Primitives.ComboBoxHelper.SetKeepInteriorCornersSquare((global::Microsoft.UI.Xaml.Controls.ComboBox)instance, (bool) Value);
        }
        private object get_105_UniformGrid_Columns(object instance)
        {
            return ((global::CommunityToolkit.WinUI.UI.Controls.UniformGrid)instance).Columns;
        }
        private void set_105_UniformGrid_Columns(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.UniformGrid)instance).Columns = (int) Value;
        }
        private object get_106_UniformGrid_FirstColumn(object instance)
        {
            return ((global::CommunityToolkit.WinUI.UI.Controls.UniformGrid)instance).FirstColumn;
        }
        private void set_106_UniformGrid_FirstColumn(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.UniformGrid)instance).FirstColumn = (int) Value;
        }
        private object get_107_UniformGrid_Orientation(object instance)
        {
            return ((global::CommunityToolkit.WinUI.UI.Controls.UniformGrid)instance).Orientation;
        }
        private void set_107_UniformGrid_Orientation(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.UniformGrid)instance).Orientation = (global::Microsoft.UI.Xaml.Controls.Orientation) Value;
        }
        private object get_108_UniformGrid_Rows(object instance)
        {
            return ((global::CommunityToolkit.WinUI.UI.Controls.UniformGrid)instance).Rows;
        }
        private void set_108_UniformGrid_Rows(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.UniformGrid)instance).Rows = (int) Value;
        }
        private object get_109_UniformGrid_AutoLayout(object instance)
        {
            return global::CommunityToolkit.WinUI.UI.Controls.UniformGrid.GetAutoLayout((global::Microsoft.UI.Xaml.FrameworkElement)instance);
        }
        private void set_109_UniformGrid_AutoLayout(object instance, object Value)
        {
            global::CommunityToolkit.WinUI.UI.Controls.UniformGrid.SetAutoLayout((global::Microsoft.UI.Xaml.FrameworkElement)instance, (System.Nullable<bool>) Value);
        }
        private object get_110_Color_A(object instance)
        {
            return ((global::Windows.UI.Color)instance).A;
        }
        private void set_110_Color_A(object instance, object Value)
        {
            global::Windows.UI.Color instanceLocal89 = ((global::Windows.UI.Color)instance);
            instanceLocal89.A = (byte) Value;
        }
        private object get_111_Color_R(object instance)
        {
            return ((global::Windows.UI.Color)instance).R;
        }
        private void set_111_Color_R(object instance, object Value)
        {
            global::Windows.UI.Color instanceLocal90 = ((global::Windows.UI.Color)instance);
            instanceLocal90.R = (byte) Value;
        }
        private object get_112_Color_G(object instance)
        {
            return ((global::Windows.UI.Color)instance).G;
        }
        private void set_112_Color_G(object instance, object Value)
        {
            global::Windows.UI.Color instanceLocal91 = ((global::Windows.UI.Color)instance);
            instanceLocal91.G = (byte) Value;
        }
        private object get_113_Color_B(object instance)
        {
            return ((global::Windows.UI.Color)instance).B;
        }
        private void set_113_Color_B(object instance, object Value)
        {
            global::Windows.UI.Color instanceLocal96 = ((global::Windows.UI.Color)instance);
            instanceLocal96.B = (byte) Value;
        }
        private object get_114_ProgressRing_IsIndeterminate(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsIndeterminate;
        }
        private void set_114_ProgressRing_IsIndeterminate(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsIndeterminate = (bool) Value;
        }
        private object get_115_ProgressRing_Value(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Value;
        }
        private void set_115_ProgressRing_Value(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Value = (double) Value;
        }
        private object get_116_ProgressRing_IsActive(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsActive;
        }
        private void set_116_ProgressRing_IsActive(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsActive = (bool) Value;
        }
        private object get_117_ProgressRing_Maximum(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Maximum;
        }
        private void set_117_ProgressRing_Maximum(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Maximum = (double) Value;
        }
        private object get_118_ProgressRing_Minimum(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Minimum;
        }
        private void set_118_ProgressRing_Minimum(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Minimum = (double) Value;
        }
        private object get_119_ProgressRing_TemplateSettings(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).TemplateSettings;
        }
        private object get_120_AvailableUpdatesDialog_SelectedDrivers(object instance)
        {
            return ((global::DriverCommand.Views.AvailableUpdatesDialog)instance).SelectedDrivers;
        }
        private object get_121_UpdatableDriverViewModel_IsPause(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)(((global::DriverCommand.Core.ViewModels.UpdatableDriverViewModel)instance)))
                .IsPause;
        }
        private object get_122_UpdatableDriverViewModel_Name(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)(((global::DriverCommand.Core.ViewModels.UpdatableDriverViewModel)instance)))
                .Name;
        }
        private object get_123_UpdatableDriverViewModel_Priority(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)(((global::DriverCommand.Core.ViewModels.UpdatableDriverViewModel)instance)))
                .Priority;
        }
        private object get_124_UpdatableDriverViewModel_ProductCode(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)(((global::DriverCommand.Core.ViewModels.UpdatableDriverViewModel)instance)))
                .ProductCode;
        }
        private object get_125_UpdatableDriverViewModel_FileSize(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)(((global::DriverCommand.Core.ViewModels.UpdatableDriverViewModel)instance)))
                .FileSize;
        }
        private object get_126_UpdatableDriverViewModel_Target(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)(((global::DriverCommand.Core.ViewModels.UpdatableDriverViewModel)instance)))
                .Target;
        }
        private object get_127_UpdatableDriverViewModel_Driver(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdatableDriverViewModel)instance)
                .Driver;
        }
        private object get_128_UpdatableDriverViewModel_PackageDownloadLink(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdatableDriverViewModel)instance)
                .PackageDownloadLink;
        }
        private object get_129_UpdatableDriverViewModel_Version(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdatableDriverViewModel)instance)
                .Version;
        }
        private object get_130_UpdatableDriverViewModel_SHA256(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdatableDriverViewModel)instance)
                .SHA256;
        }
        private object get_131_UpdatableDriverViewModel_ZipFileName(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdatableDriverViewModel)instance)
                .ZipFileName;
        }
        private object get_132_UpdatableDriverViewModel_DownloadDirectory(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdatableDriverViewModel)instance)
                .DownloadDirectory;
        }
        private object get_133_UpdatableDriverViewModel_DownloadFullFilePath(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdatableDriverViewModel)instance)
                .DownloadFullFilePath;
        }
        private object get_134_UpdatableDriverViewModel_DownloadProgress(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdatableDriverViewModel)instance)
                .DownloadProgress;
        }
        private void set_134_UpdatableDriverViewModel_DownloadProgress(object instance, object Value)
        {
            ((global::DriverCommand.Core.ViewModels.UpdatableDriverViewModel)instance)
                .DownloadProgress = (int) Value;
        }
        private object get_135_UpdatableDriverViewModel_DownloadAverageSpeed(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)(((global::DriverCommand.Core.ViewModels.UpdatableDriverViewModel)instance)))
                .DownloadAverageSpeed;
        }
        private object get_136_UpdatableDriverViewModel_EstimatedDownloadTimeRemaining(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)(((global::DriverCommand.Core.ViewModels.UpdatableDriverViewModel)instance)))
                .EstimatedDownloadTimeRemaining;
        }
        private object get_137_UpdatableDriverViewModel_DownloadSizeRemaining(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)(((global::DriverCommand.Core.ViewModels.UpdatableDriverViewModel)instance)))
                .DownloadSizeRemaining;
        }
        private object get_138_UpdatableTargetViewModel_CallToAction(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)instance)
                .CallToAction;
        }
        private void set_138_UpdatableTargetViewModel_CallToAction(object instance, object Value)
        {
            ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)instance)
                .CallToAction = (global::DriverCommand.Core.Kernel.Enumeration.DeviceCTA) Value;
        }
        private object get_139_UpdatableTargetViewModel_NeedUpdate(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)instance)
                .NeedUpdate;
        }
        private void set_139_UpdatableTargetViewModel_NeedUpdate(object instance, object Value)
        {
            ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)instance)
                .NeedUpdate = (bool) Value;
        }
        private object get_140_UpdatableTargetViewModel_StateAcquirement(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)instance)
                .StateAcquirement;
        }
        private object get_141_UpdatableTargetViewModel_State(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)instance)
                .State;
        }
        private void set_141_UpdatableTargetViewModel_State(object instance, object Value)
        {
            ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)instance)
                .State = (global::DriverCommand.Core.Kernel.Enumeration.UpdateState) Value;
        }
        private object get_142_UpdatableTargetViewModel_ErrorCode(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)instance)
                .ErrorCode;
        }
        private void set_142_UpdatableTargetViewModel_ErrorCode(object instance, object Value)
        {
            ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)instance)
                .ErrorCode = (global::DriverCommand.Core.Kernel.Enumeration.UpdateErrorCode) Value;
        }
        private object get_143_UpdatableTargetViewModel_IsCanceled(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)instance)
                .IsCanceled;
        }
        private object get_144_UpdatableTargetViewModel_Update(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)instance)
                .Update;
        }
        private object get_145_UpdatableTargetViewModel_Cancel(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)instance)
                .Cancel;
        }
        private object get_146_ObservableRecipient_IsActive(object instance)
        {
            return ((global::CommunityToolkit.Mvvm.ComponentModel.ObservableRecipient)instance)
                .IsActive;
        }
        private void set_146_ObservableRecipient_IsActive(object instance, object Value)
        {
            ((global::CommunityToolkit.Mvvm.ComponentModel.ObservableRecipient)instance)
                .IsActive = (bool) Value;
        }
        private object get_147_AvailableUpdatesDialog_SelectedWindowsKBs(object instance)
        {
            return ((global::DriverCommand.Views.AvailableUpdatesDialog)instance).SelectedWindowsKBs;
        }
        private object get_148_UpdatableWindowsKBViewModel_Target(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)(((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel)instance)))
                .Target;
        }
        private object get_149_UpdatableWindowsKBViewModel_IsPause(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)(((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel)instance)))
                .IsPause;
        }
        private object get_150_UpdatableWindowsKBViewModel_Name(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)(((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel)instance)))
                .Name;
        }
        private object get_151_UpdatableWindowsKBViewModel_Priority(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)(((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel)instance)))
                .Priority;
        }
        private object get_152_UpdatableWindowsKBViewModel_ProductCode(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)(((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel)instance)))
                .ProductCode;
        }
        private object get_153_UpdatableWindowsKBViewModel_WindowsKB(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel)instance)
                .WindowsKB;
        }
        private object get_154_UpdatableWindowsKBViewModel_PackageDownloadLink(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel)instance)
                .PackageDownloadLink;
        }
        private object get_155_UpdatableWindowsKBViewModel_Version(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel)instance)
                .Version;
        }
        private object get_156_UpdatableWindowsKBViewModel_FileSize(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)(((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel)instance)))
                .FileSize;
        }
        private object get_157_UpdatableWindowsKBViewModel_DownloadInfo(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel)instance)
                .DownloadInfo;
        }
        private void set_157_UpdatableWindowsKBViewModel_DownloadInfo(object instance, object Value)
        {
            ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel)instance)
                .DownloadInfo = (global::DriverCommand.Core.Models.UpdateComponents.DownloadRemainingInfos) Value;
        }
        private object get_158_UpdatableWindowsKBViewModel_DownloadFullFilePath(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel)instance)
                .DownloadFullFilePath;
        }
        private object get_159_UpdatableWindowsKBViewModel_DownloadProgress(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel)instance)
                .DownloadProgress;
        }
        private object get_160_UpdatableWindowsKBViewModel_DownloadAverageSpeed(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)(((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel)instance)))
                .DownloadAverageSpeed;
        }
        private object get_161_UpdatableWindowsKBViewModel_EstimatedDownloadTimeRemaining(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)(((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel)instance)))
                .EstimatedDownloadTimeRemaining;
        }
        private object get_162_UpdatableWindowsKBViewModel_DownloadSizeRemaining(object instance)
        {
            return ((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel)(((global::DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel)instance)))
                .DownloadSizeRemaining;
        }
        private object get_163_ComboBoxDialog_SelectedTime(object instance)
        {
            return ((global::DriverCommand.Views.ComboBoxDialog)instance).SelectedTime;
        }
        private object get_164_RadioButtons_Items(object instance)
        {
            return (global::System.Collections.Generic.IList<object>)((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance)
                .Items;
        }
        private object get_165_RadioButtons_MaxColumns(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance)
                .MaxColumns;
        }
        private void set_165_RadioButtons_MaxColumns(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance)
                .MaxColumns = (int) Value;
        }
        private object get_166_RadioButtons_Header(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance)
                .Header;
        }
        private void set_166_RadioButtons_Header(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance)
                .Header = Value;
        }
        private object get_167_RadioButtons_HeaderTemplate(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance)
                .HeaderTemplate;
        }
        private void set_167_RadioButtons_HeaderTemplate(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance)
                .HeaderTemplate = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        private object get_168_RadioButtons_ItemTemplate(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance)
                .ItemTemplate;
        }
        private void set_168_RadioButtons_ItemTemplate(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance)
                .ItemTemplate = Value;
        }
        private object get_169_RadioButtons_ItemsSource(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance)
                .ItemsSource;
        }
        private void set_169_RadioButtons_ItemsSource(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance)
                .ItemsSource = Value;
        }
        private object get_170_RadioButtons_SelectedIndex(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance)
                .SelectedIndex;
        }
        private void set_170_RadioButtons_SelectedIndex(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance)
                .SelectedIndex = (int) Value;
        }
        private object get_171_RadioButtons_SelectedItem(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance)
                .SelectedItem;
        }
        private void set_171_RadioButtons_SelectedItem(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance)
                .SelectedItem = Value;
        }
        private object get_172_CustomizedThreeStateCheckbox_Value(object instance)
        {
            return ((global::DriverCommand.UI.CustomComponent.CustomizedThreeStateCheckbox)instance)
                .Value;
        }
        private void set_172_CustomizedThreeStateCheckbox_Value(object instance, object Value)
        {
            ((global::DriverCommand.UI.CustomComponent.CustomizedThreeStateCheckbox)instance)
                .Value = (System.Nullable<global::System.Boolean>) Value;
        }
        private object get_173_Expander_Header(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.Expander)instance)
                .Header;
        }
        private void set_173_Expander_Header(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.Expander)instance)
                .Header = Value;
        }
        private object get_174_Expander_ExpandDirection(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.Expander)instance)
                .ExpandDirection;
        }
        private void set_174_Expander_ExpandDirection(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.Expander)instance)
                .ExpandDirection = (global::Microsoft.UI.Xaml.Controls.ExpandDirection) Value;
        }
        private object get_175_Expander_HeaderTemplate(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.Expander)instance)
                .HeaderTemplate;
        }
        private void set_175_Expander_HeaderTemplate(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.Expander)instance)
                .HeaderTemplate = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        private object get_176_Expander_HeaderTemplateSelector(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.Expander)instance)
                .HeaderTemplateSelector;
        }
        private void set_176_Expander_HeaderTemplateSelector(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.Expander)instance)
                .HeaderTemplateSelector = (global::Microsoft.UI.Xaml.Controls.DataTemplateSelector) Value;
        }
        private object get_177_Expander_IsExpanded(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.Expander)instance)
                .IsExpanded;
        }
        private void set_177_Expander_IsExpanded(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.Expander)instance)
                .IsExpanded = (bool) Value;
        }
        private object get_178_Expander_TemplateSettings(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.Expander)instance)
                .TemplateSettings;
        }
        private object get_179_DriverCategoryToMultiLanguageConverter_DateCategory(object instance)
        {
            return ((global::DriverCommand.UI.Converters.DriverCategoryToMultiLanguageConverter)instance)
                .DateCategory;
        }
        private object get_180_ProgressBar_IsIndeterminate(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ProgressBar)instance)
                .IsIndeterminate;
        }
        private void set_180_ProgressBar_IsIndeterminate(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressBar)instance)
                .IsIndeterminate = (bool) Value;
        }
        private object get_181_ProgressBar_ShowError(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ProgressBar)instance)
                .ShowError;
        }
        private void set_181_ProgressBar_ShowError(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressBar)instance)
                .ShowError = (bool) Value;
        }
        private object get_182_ProgressBar_ShowPaused(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ProgressBar)instance)
                .ShowPaused;
        }
        private void set_182_ProgressBar_ShowPaused(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressBar)instance)
                .ShowPaused = (bool) Value;
        }
        private object get_183_ProgressBar_TemplateSettings(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ProgressBar)instance)
                .TemplateSettings;
        }
    }
}
