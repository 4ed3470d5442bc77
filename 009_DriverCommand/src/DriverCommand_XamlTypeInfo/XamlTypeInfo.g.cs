#pragma warning disable 1591

namespace DriverCommand.DriverCommand_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider
    {
        private global::Microsoft.UI.Xaml.Markup.IXamlMember CreateXamlMember(string longMemberName)
        {
            global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember xamlMember = null;

            switch (longMemberName)
            {
                case "Microsoft.UI.Xaml.Controls.XamlControlsResources.UseCompactResources":
                    var xamlUserType1 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.XamlControlsResources");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "UseCompactResources", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_0_XamlControlsResources_UseCompactResources;
                    xamlMember.Setter = set_0_XamlControlsResources_UseCompactResources;
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.Services":
                    var xamlUserType2 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Services", "System.IServiceProvider");
                    xamlMember.Getter = get_1_ViewModelLocator_Services;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.Messsenger":
                    var xamlUserType3 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Messsenger", "CommunityToolkit.Mvvm.Messaging.IMessenger");
                    xamlMember.Getter = get_2_ViewModelLocator_Messsenger;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.ToastManager":
                    var xamlUserType4 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "ToastManager", "DriverCommand.Core.Models.IToastManager");
                    xamlMember.Getter = get_3_ViewModelLocator_ToastManager;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.Logger":
                    var xamlUserType5 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Logger", "NLog.ILogger");
                    xamlMember.Getter = get_4_ViewModelLocator_Logger;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.Dispatcher":
                    var xamlUserType6 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Dispatcher", "DalneLia.UI.Interface.IDispatcherService");
                    xamlMember.Getter = get_5_ViewModelLocator_Dispatcher;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.TaskConsumer":
                    var xamlUserType7 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "TaskConsumer", "DriverCommand.Core.Models.Update.ITaskConsumer");
                    xamlMember.Getter = get_6_ViewModelLocator_TaskConsumer;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.DeleteTaskConsumer":
                    var xamlUserType8 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "DeleteTaskConsumer", "DriverCommand.Core.Models.Delete.IDeleteTaskConsumer");
                    xamlMember.Getter = get_7_ViewModelLocator_DeleteTaskConsumer;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.ToastFactory":
                    var xamlUserType9 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "ToastFactory", "DriverCommand.Core.Models.Notification.IToastNotificationFactory");
                    xamlMember.Getter = get_8_ViewModelLocator_ToastFactory;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.FileWatcherPresentation":
                    var xamlUserType10 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "FileWatcherPresentation", "DriverCommand.Core.ViewModels.FileWatcherViewModel");
                    xamlMember.Getter = get_9_ViewModelLocator_FileWatcherPresentation;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.UpdatableHistoryPresentation":
                    var xamlUserType11 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "UpdatableHistoryPresentation", "DriverCommand.Core.ViewModels.UpdatableHistoryViewModel");
                    xamlMember.Getter = get_10_ViewModelLocator_UpdatableHistoryPresentation;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.FeedbackPresentation":
                    var xamlUserType12 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "FeedbackPresentation", "DriverCommand.Core.ViewModels.FeedbackViewModel");
                    xamlMember.Getter = get_11_ViewModelLocator_FeedbackPresentation;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.StatusPresentation":
                    var xamlUserType13 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "StatusPresentation", "DriverCommand.Core.ViewModels.StatusViewModel");
                    xamlMember.Getter = get_12_ViewModelLocator_StatusPresentation;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.SystemInfoPresentation":
                    var xamlUserType14 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "SystemInfoPresentation", "DriverCommand.Core.ViewModels.SystemInfoViewModel");
                    xamlMember.Getter = get_13_ViewModelLocator_SystemInfoPresentation;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.UpdatableDataPresentaion":
                    var xamlUserType15 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "UpdatableDataPresentaion", "DriverCommand.Core.ViewModels.UpdatableTargetManagerViewModel");
                    xamlMember.Getter = get_14_ViewModelLocator_UpdatableDataPresentaion;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.DriverSelectionPresentation":
                    var xamlUserType16 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "DriverSelectionPresentation", "DriverCommand.Core.ViewModels.UpdatableAndCancelDriverSelectionViewModel");
                    xamlMember.Getter = get_15_ViewModelLocator_DriverSelectionPresentation;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.WindowsKBSelectionPresentation":
                    var xamlUserType17 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "WindowsKBSelectionPresentation", "DriverCommand.Core.ViewModels.UpdatableAndCancelWindowsKBSelectionViewModel");
                    xamlMember.Getter = get_16_ViewModelLocator_WindowsKBSelectionPresentation;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.SettingsPresentaion":
                    var xamlUserType18 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "SettingsPresentaion", "DriverCommand.Core.ViewModels.SettingsViewModel");
                    xamlMember.Getter = get_17_ViewModelLocator_SettingsPresentaion;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.CustomizedSettingPresentaion":
                    var xamlUserType19 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "CustomizedSettingPresentaion", "DriverCommand.Core.ViewModels.CustomizedSettingViewModel");
                    xamlMember.Getter = get_18_ViewModelLocator_CustomizedSettingPresentaion;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.StartupPresentation":
                    var xamlUserType20 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "StartupPresentation", "DriverCommand.Core.ViewModels.StartupViewModel");
                    xamlMember.Getter = get_19_ViewModelLocator_StartupPresentation;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.SelfUpdatePresentation":
                    var xamlUserType21 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "SelfUpdatePresentation", "DriverCommand.Core.ViewModels.SelfUpdateViewModel");
                    xamlMember.Getter = get_20_ViewModelLocator_SelfUpdatePresentation;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.UpdatingStatusPresentation":
                    var xamlUserType22 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "UpdatingStatusPresentation", "DriverCommand.Core.ViewModels.UpdatingStatusViewModel");
                    xamlMember.Getter = get_21_ViewModelLocator_UpdatingStatusPresentation;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.FixDriversPresentation":
                    var xamlUserType23 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "FixDriversPresentation", "DriverCommand.Core.ViewModels.FixDriversViewModel");
                    xamlMember.Getter = get_22_ViewModelLocator_FixDriversPresentation;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.DialogService":
                    var xamlUserType24 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "DialogService", "DalneLia.UI.Interface.Dialog.IDialogMessageService`1<DriverCommand.Core.Kernel.Enumeration.DialogMessageType>");
                    xamlMember.Getter = get_23_ViewModelLocator_DialogService;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.ToastTitleAndContent":
                    var xamlUserType25 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "ToastTitleAndContent", "DriverCommand.Core.Models.Notification.IToastTitleAndContent");
                    xamlMember.Getter = get_24_ViewModelLocator_ToastTitleAndContent;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.ServiceConnector":
                    var xamlUserType26 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "ServiceConnector", "DriverCommand.Core.Models.Utilities.IConnection");
                    xamlMember.Getter = get_25_ViewModelLocator_ServiceConnector;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.DriverRecorder":
                    var xamlUserType27 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "DriverRecorder", "DriverCommand.Core.Models.IDriverRecord");
                    xamlMember.Getter = get_26_ViewModelLocator_DriverRecorder;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.ViewModels.ViewModelLocator.WindowsTrayIcon":
                    var xamlUserType28 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.ViewModels.ViewModelLocator");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "WindowsTrayIcon", "DalneLia.TrayIcon.IWindowsTrayIcon");
                    xamlMember.Getter = get_27_ViewModelLocator_WindowsTrayIcon;
                    xamlMember.SetIsReadOnly();
                    break;
                case "Microsoft.UI.Xaml.Thickness.Left":
                    var xamlUserType29 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Thickness");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Left", "Double");
                    xamlMember.Getter = get_28_Thickness_Left;
                    xamlMember.Setter = set_28_Thickness_Left;
                    break;
                case "Microsoft.UI.Xaml.Thickness.Top":
                    var xamlUserType30 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Thickness");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Top", "Double");
                    xamlMember.Getter = get_29_Thickness_Top;
                    xamlMember.Setter = set_29_Thickness_Top;
                    break;
                case "Microsoft.UI.Xaml.Thickness.Right":
                    var xamlUserType31 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Thickness");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Right", "Double");
                    xamlMember.Getter = get_30_Thickness_Right;
                    xamlMember.Setter = set_30_Thickness_Right;
                    break;
                case "Microsoft.UI.Xaml.Thickness.Bottom":
                    var xamlUserType32 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Thickness");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Bottom", "Double");
                    xamlMember.Getter = get_31_Thickness_Bottom;
                    xamlMember.Setter = set_31_Thickness_Bottom;
                    break;
                case "Microsoft.UI.Xaml.CornerRadius.TopLeft":
                    var xamlUserType33 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.CornerRadius");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "TopLeft", "Double");
                    xamlMember.Getter = get_32_CornerRadius_TopLeft;
                    xamlMember.Setter = set_32_CornerRadius_TopLeft;
                    break;
                case "Microsoft.UI.Xaml.CornerRadius.TopRight":
                    var xamlUserType34 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.CornerRadius");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "TopRight", "Double");
                    xamlMember.Getter = get_33_CornerRadius_TopRight;
                    xamlMember.Setter = set_33_CornerRadius_TopRight;
                    break;
                case "Microsoft.UI.Xaml.CornerRadius.BottomRight":
                    var xamlUserType35 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.CornerRadius");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "BottomRight", "Double");
                    xamlMember.Getter = get_34_CornerRadius_BottomRight;
                    xamlMember.Setter = set_34_CornerRadius_BottomRight;
                    break;
                case "Microsoft.UI.Xaml.CornerRadius.BottomLeft":
                    var xamlUserType36 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.CornerRadius");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "BottomLeft", "Double");
                    xamlMember.Getter = get_35_CornerRadius_BottomLeft;
                    xamlMember.Setter = set_35_CornerRadius_BottomLeft;
                    break;
                case "WinUIEx.WindowEx.WindowContent":
                    var xamlUserType37 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("WinUIEx.WindowEx");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "WindowContent", "Object");
                    xamlMember.Getter = get_36_WindowEx_WindowContent;
                    xamlMember.Setter = set_36_WindowEx_WindowContent;
                    break;
                case "WinUIEx.WindowEx.Title":
                    var xamlUserType38 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("WinUIEx.WindowEx");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Title", "String");
                    xamlMember.Getter = get_37_WindowEx_Title;
                    xamlMember.Setter = set_37_WindowEx_Title;
                    break;
                case "WinUIEx.WindowEx.Width":
                    var xamlUserType39 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("WinUIEx.WindowEx");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Width", "Double");
                    xamlMember.Getter = get_38_WindowEx_Width;
                    xamlMember.Setter = set_38_WindowEx_Width;
                    break;
                case "WinUIEx.WindowEx.Height":
                    var xamlUserType40 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("WinUIEx.WindowEx");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Height", "Double");
                    xamlMember.Getter = get_39_WindowEx_Height;
                    xamlMember.Setter = set_39_WindowEx_Height;
                    break;
                case "WinUIEx.WindowEx.IsResizable":
                    var xamlUserType41 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("WinUIEx.WindowEx");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsResizable", "Boolean");
                    xamlMember.Getter = get_40_WindowEx_IsResizable;
                    xamlMember.Setter = set_40_WindowEx_IsResizable;
                    break;
                case "WinUIEx.WindowEx.MinWidth":
                    var xamlUserType42 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("WinUIEx.WindowEx");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "MinWidth", "Double");
                    xamlMember.Getter = get_41_WindowEx_MinWidth;
                    xamlMember.Setter = set_41_WindowEx_MinWidth;
                    break;
                case "WinUIEx.WindowEx.MinHeight":
                    var xamlUserType43 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("WinUIEx.WindowEx");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "MinHeight", "Double");
                    xamlMember.Getter = get_42_WindowEx_MinHeight;
                    xamlMember.Setter = set_42_WindowEx_MinHeight;
                    break;
                case "WinUIEx.WindowEx.AppWindow":
                    var xamlUserType44 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("WinUIEx.WindowEx");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "AppWindow", "Microsoft.UI.Windowing.AppWindow");
                    xamlMember.Getter = get_43_WindowEx_AppWindow;
                    xamlMember.SetIsReadOnly();
                    break;
                case "WinUIEx.WindowEx.TaskBarIcon":
                    var xamlUserType45 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("WinUIEx.WindowEx");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "TaskBarIcon", "WinUIEx.Icon");
                    xamlMember.Getter = get_44_WindowEx_TaskBarIcon;
                    xamlMember.Setter = set_44_WindowEx_TaskBarIcon;
                    break;
                case "WinUIEx.WindowEx.TitleBar":
                    var xamlUserType46 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("WinUIEx.WindowEx");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "TitleBar", "Microsoft.UI.Xaml.UIElement");
                    xamlMember.Getter = get_45_WindowEx_TitleBar;
                    xamlMember.Setter = set_45_WindowEx_TitleBar;
                    break;
                case "WinUIEx.WindowEx.PersistenceId":
                    var xamlUserType47 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("WinUIEx.WindowEx");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "PersistenceId", "String");
                    xamlMember.Getter = get_46_WindowEx_PersistenceId;
                    xamlMember.Setter = set_46_WindowEx_PersistenceId;
                    break;
                case "WinUIEx.WindowEx.IsTitleBarVisible":
                    var xamlUserType48 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("WinUIEx.WindowEx");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsTitleBarVisible", "Boolean");
                    xamlMember.Getter = get_47_WindowEx_IsTitleBarVisible;
                    xamlMember.Setter = set_47_WindowEx_IsTitleBarVisible;
                    break;
                case "WinUIEx.WindowEx.IsMinimizable":
                    var xamlUserType49 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("WinUIEx.WindowEx");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsMinimizable", "Boolean");
                    xamlMember.Getter = get_48_WindowEx_IsMinimizable;
                    xamlMember.Setter = set_48_WindowEx_IsMinimizable;
                    break;
                case "WinUIEx.WindowEx.IsMaximizable":
                    var xamlUserType50 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("WinUIEx.WindowEx");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsMaximizable", "Boolean");
                    xamlMember.Getter = get_49_WindowEx_IsMaximizable;
                    xamlMember.Setter = set_49_WindowEx_IsMaximizable;
                    break;
                case "WinUIEx.WindowEx.IsShownInSwitchers":
                    var xamlUserType51 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("WinUIEx.WindowEx");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsShownInSwitchers", "Boolean");
                    xamlMember.Getter = get_50_WindowEx_IsShownInSwitchers;
                    xamlMember.Setter = set_50_WindowEx_IsShownInSwitchers;
                    break;
                case "WinUIEx.WindowEx.IsAlwaysOnTop":
                    var xamlUserType52 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("WinUIEx.WindowEx");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsAlwaysOnTop", "Boolean");
                    xamlMember.Getter = get_51_WindowEx_IsAlwaysOnTop;
                    xamlMember.Setter = set_51_WindowEx_IsAlwaysOnTop;
                    break;
                case "WinUIEx.WindowEx.Presenter":
                    var xamlUserType53 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("WinUIEx.WindowEx");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Presenter", "Microsoft.UI.Windowing.AppWindowPresenter");
                    xamlMember.Getter = get_52_WindowEx_Presenter;
                    xamlMember.SetIsReadOnly();
                    break;
                case "WinUIEx.WindowEx.PresenterKind":
                    var xamlUserType54 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("WinUIEx.WindowEx");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "PresenterKind", "Microsoft.UI.Windowing.AppWindowPresenterKind");
                    xamlMember.Getter = get_53_WindowEx_PresenterKind;
                    xamlMember.Setter = set_53_WindowEx_PresenterKind;
                    break;
                case "WinUIEx.WindowEx.Backdrop":
                    var xamlUserType55 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("WinUIEx.WindowEx");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Backdrop", "WinUIEx.SystemBackdrop");
                    xamlMember.Getter = get_54_WindowEx_Backdrop;
                    xamlMember.Setter = set_54_WindowEx_Backdrop;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.IsBackButtonVisible":
                    var xamlUserType56 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsBackButtonVisible", "Microsoft.UI.Xaml.Controls.NavigationViewBackButtonVisible");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_55_NavigationView_IsBackButtonVisible;
                    xamlMember.Setter = set_55_NavigationView_IsBackButtonVisible;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.IsSettingsVisible":
                    var xamlUserType57 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsSettingsVisible", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_56_NavigationView_IsSettingsVisible;
                    xamlMember.Setter = set_56_NavigationView_IsSettingsVisible;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.OpenPaneLength":
                    var xamlUserType58 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "OpenPaneLength", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_57_NavigationView_OpenPaneLength;
                    xamlMember.Setter = set_57_NavigationView_OpenPaneLength;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.PaneDisplayMode":
                    var xamlUserType59 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "PaneDisplayMode", "Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_58_NavigationView_PaneDisplayMode;
                    xamlMember.Setter = set_58_NavigationView_PaneDisplayMode;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.PaneToggleButtonStyle":
                    var xamlUserType60 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "PaneToggleButtonStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_59_NavigationView_PaneToggleButtonStyle;
                    xamlMember.Setter = set_59_NavigationView_PaneToggleButtonStyle;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.MenuItems":
                    var xamlUserType61 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "MenuItems", "System.Collections.Generic.IList`1<Object>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_60_NavigationView_MenuItems;
                    xamlMember.SetIsReadOnly();
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.FooterMenuItems":
                    var xamlUserType62 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "FooterMenuItems", "System.Collections.Generic.IList`1<Object>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_61_NavigationView_FooterMenuItems;
                    xamlMember.SetIsReadOnly();
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.AlwaysShowHeader":
                    var xamlUserType63 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "AlwaysShowHeader", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_62_NavigationView_AlwaysShowHeader;
                    xamlMember.Setter = set_62_NavigationView_AlwaysShowHeader;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.AutoSuggestBox":
                    var xamlUserType64 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "AutoSuggestBox", "Microsoft.UI.Xaml.Controls.AutoSuggestBox");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_63_NavigationView_AutoSuggestBox;
                    xamlMember.Setter = set_63_NavigationView_AutoSuggestBox;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.CompactModeThresholdWidth":
                    var xamlUserType65 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "CompactModeThresholdWidth", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_64_NavigationView_CompactModeThresholdWidth;
                    xamlMember.Setter = set_64_NavigationView_CompactModeThresholdWidth;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.CompactPaneLength":
                    var xamlUserType66 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "CompactPaneLength", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_65_NavigationView_CompactPaneLength;
                    xamlMember.Setter = set_65_NavigationView_CompactPaneLength;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.ContentOverlay":
                    var xamlUserType67 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "ContentOverlay", "Microsoft.UI.Xaml.UIElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_66_NavigationView_ContentOverlay;
                    xamlMember.Setter = set_66_NavigationView_ContentOverlay;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.DisplayMode":
                    var xamlUserType68 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "DisplayMode", "Microsoft.UI.Xaml.Controls.NavigationViewDisplayMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_67_NavigationView_DisplayMode;
                    xamlMember.SetIsReadOnly();
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.ExpandedModeThresholdWidth":
                    var xamlUserType69 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "ExpandedModeThresholdWidth", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_68_NavigationView_ExpandedModeThresholdWidth;
                    xamlMember.Setter = set_68_NavigationView_ExpandedModeThresholdWidth;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.FooterMenuItemsSource":
                    var xamlUserType70 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "FooterMenuItemsSource", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_69_NavigationView_FooterMenuItemsSource;
                    xamlMember.Setter = set_69_NavigationView_FooterMenuItemsSource;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.Header":
                    var xamlUserType71 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Header", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_70_NavigationView_Header;
                    xamlMember.Setter = set_70_NavigationView_Header;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.HeaderTemplate":
                    var xamlUserType72 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "HeaderTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_71_NavigationView_HeaderTemplate;
                    xamlMember.Setter = set_71_NavigationView_HeaderTemplate;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.IsBackEnabled":
                    var xamlUserType73 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsBackEnabled", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_72_NavigationView_IsBackEnabled;
                    xamlMember.Setter = set_72_NavigationView_IsBackEnabled;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.IsPaneOpen":
                    var xamlUserType74 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsPaneOpen", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_73_NavigationView_IsPaneOpen;
                    xamlMember.Setter = set_73_NavigationView_IsPaneOpen;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.IsPaneToggleButtonVisible":
                    var xamlUserType75 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsPaneToggleButtonVisible", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_74_NavigationView_IsPaneToggleButtonVisible;
                    xamlMember.Setter = set_74_NavigationView_IsPaneToggleButtonVisible;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.IsPaneVisible":
                    var xamlUserType76 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsPaneVisible", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_75_NavigationView_IsPaneVisible;
                    xamlMember.Setter = set_75_NavigationView_IsPaneVisible;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.IsTitleBarAutoPaddingEnabled":
                    var xamlUserType77 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsTitleBarAutoPaddingEnabled", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_76_NavigationView_IsTitleBarAutoPaddingEnabled;
                    xamlMember.Setter = set_76_NavigationView_IsTitleBarAutoPaddingEnabled;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.MenuItemContainerStyle":
                    var xamlUserType78 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "MenuItemContainerStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_77_NavigationView_MenuItemContainerStyle;
                    xamlMember.Setter = set_77_NavigationView_MenuItemContainerStyle;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.MenuItemContainerStyleSelector":
                    var xamlUserType79 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "MenuItemContainerStyleSelector", "Microsoft.UI.Xaml.Controls.StyleSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_78_NavigationView_MenuItemContainerStyleSelector;
                    xamlMember.Setter = set_78_NavigationView_MenuItemContainerStyleSelector;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.MenuItemTemplate":
                    var xamlUserType80 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "MenuItemTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_79_NavigationView_MenuItemTemplate;
                    xamlMember.Setter = set_79_NavigationView_MenuItemTemplate;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.MenuItemTemplateSelector":
                    var xamlUserType81 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "MenuItemTemplateSelector", "Microsoft.UI.Xaml.Controls.DataTemplateSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_80_NavigationView_MenuItemTemplateSelector;
                    xamlMember.Setter = set_80_NavigationView_MenuItemTemplateSelector;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.MenuItemsSource":
                    var xamlUserType82 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "MenuItemsSource", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_81_NavigationView_MenuItemsSource;
                    xamlMember.Setter = set_81_NavigationView_MenuItemsSource;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.OverflowLabelMode":
                    var xamlUserType83 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "OverflowLabelMode", "Microsoft.UI.Xaml.Controls.NavigationViewOverflowLabelMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_82_NavigationView_OverflowLabelMode;
                    xamlMember.Setter = set_82_NavigationView_OverflowLabelMode;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.PaneCustomContent":
                    var xamlUserType84 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "PaneCustomContent", "Microsoft.UI.Xaml.UIElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_83_NavigationView_PaneCustomContent;
                    xamlMember.Setter = set_83_NavigationView_PaneCustomContent;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.PaneFooter":
                    var xamlUserType85 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "PaneFooter", "Microsoft.UI.Xaml.UIElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_84_NavigationView_PaneFooter;
                    xamlMember.Setter = set_84_NavigationView_PaneFooter;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.PaneHeader":
                    var xamlUserType86 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "PaneHeader", "Microsoft.UI.Xaml.UIElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_85_NavigationView_PaneHeader;
                    xamlMember.Setter = set_85_NavigationView_PaneHeader;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.PaneTitle":
                    var xamlUserType87 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "PaneTitle", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_86_NavigationView_PaneTitle;
                    xamlMember.Setter = set_86_NavigationView_PaneTitle;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.SelectedItem":
                    var xamlUserType88 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "SelectedItem", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_87_NavigationView_SelectedItem;
                    xamlMember.Setter = set_87_NavigationView_SelectedItem;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.SelectionFollowsFocus":
                    var xamlUserType89 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "SelectionFollowsFocus", "Microsoft.UI.Xaml.Controls.NavigationViewSelectionFollowsFocus");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_88_NavigationView_SelectionFollowsFocus;
                    xamlMember.Setter = set_88_NavigationView_SelectionFollowsFocus;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.SettingsItem":
                    var xamlUserType90 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "SettingsItem", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_89_NavigationView_SettingsItem;
                    xamlMember.SetIsReadOnly();
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.ShoulderNavigationEnabled":
                    var xamlUserType91 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "ShoulderNavigationEnabled", "Microsoft.UI.Xaml.Controls.NavigationViewShoulderNavigationEnabled");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_90_NavigationView_ShoulderNavigationEnabled;
                    xamlMember.Setter = set_90_NavigationView_ShoulderNavigationEnabled;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationView.TemplateSettings":
                    var xamlUserType92 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "TemplateSettings", "Microsoft.UI.Xaml.Controls.NavigationViewTemplateSettings");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_91_NavigationView_TemplateSettings;
                    xamlMember.SetIsReadOnly();
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationViewItem.Icon":
                    var xamlUserType93 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Icon", "Microsoft.UI.Xaml.Controls.IconElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_92_NavigationViewItem_Icon;
                    xamlMember.Setter = set_92_NavigationViewItem_Icon;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationViewItem.CompactPaneLength":
                    var xamlUserType94 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "CompactPaneLength", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_93_NavigationViewItem_CompactPaneLength;
                    xamlMember.SetIsReadOnly();
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationViewItem.HasUnrealizedChildren":
                    var xamlUserType95 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "HasUnrealizedChildren", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_94_NavigationViewItem_HasUnrealizedChildren;
                    xamlMember.Setter = set_94_NavigationViewItem_HasUnrealizedChildren;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationViewItem.IsChildSelected":
                    var xamlUserType96 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsChildSelected", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_95_NavigationViewItem_IsChildSelected;
                    xamlMember.Setter = set_95_NavigationViewItem_IsChildSelected;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationViewItem.IsExpanded":
                    var xamlUserType97 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsExpanded", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_96_NavigationViewItem_IsExpanded;
                    xamlMember.Setter = set_96_NavigationViewItem_IsExpanded;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationViewItem.MenuItems":
                    var xamlUserType98 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "MenuItems", "System.Collections.Generic.IList`1<Object>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_97_NavigationViewItem_MenuItems;
                    xamlMember.SetIsReadOnly();
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationViewItem.MenuItemsSource":
                    var xamlUserType99 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "MenuItemsSource", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_98_NavigationViewItem_MenuItemsSource;
                    xamlMember.Setter = set_98_NavigationViewItem_MenuItemsSource;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationViewItem.SelectsOnInvoked":
                    var xamlUserType100 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "SelectsOnInvoked", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_99_NavigationViewItem_SelectsOnInvoked;
                    xamlMember.Setter = set_99_NavigationViewItem_SelectsOnInvoked;
                    break;
                case "Microsoft.UI.Xaml.Controls.NavigationViewItemBase.IsSelected":
                    var xamlUserType101 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItemBase");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsSelected", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_100_NavigationViewItemBase_IsSelected;
                    xamlMember.Setter = set_100_NavigationViewItemBase_IsSelected;
                    break;
                case "DriverCommand.UI.LocalizationStrings.ResourcesExtension.Key":
                    var xamlUserType102 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.UI.LocalizationStrings.ResourcesExtension");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Key", "DriverCommand.UI.LocalizationStrings.ResourcesExtension.KeyEnum");
                    xamlMember.Getter = get_101_ResourcesExtension_Key;
                    xamlMember.Setter = set_101_ResourcesExtension_Key;
                    break;
                case "DriverCommand.UI.LocalizationStrings.ResourcesExtension.Converter":
                    var xamlUserType103 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.UI.LocalizationStrings.ResourcesExtension");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Converter", "Microsoft.UI.Xaml.Data.IValueConverter");
                    xamlMember.Getter = get_102_ResourcesExtension_Converter;
                    xamlMember.Setter = set_102_ResourcesExtension_Converter;
                    break;
                case "DriverCommand.UI.LocalizationStrings.ResourcesExtension.ConverterParameter":
                    var xamlUserType104 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.UI.LocalizationStrings.ResourcesExtension");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "ConverterParameter", "Object");
                    xamlMember.Getter = get_103_ResourcesExtension_ConverterParameter;
                    xamlMember.Setter = set_103_ResourcesExtension_ConverterParameter;
                    break;
                case "Microsoft.UI.Xaml.Controls.Primitives.ComboBoxHelper.KeepInteriorCornersSquare":
                    var xamlUserType105 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Primitives.ComboBoxHelper");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "KeepInteriorCornersSquare", "Boolean");
                    xamlMember.SetTargetTypeName("Microsoft.UI.Xaml.Controls.ComboBox");
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = get_104_ComboBoxHelper_KeepInteriorCornersSquare;
                    xamlMember.Setter = set_104_ComboBoxHelper_KeepInteriorCornersSquare;
                    break;
                case "CommunityToolkit.WinUI.UI.Controls.UniformGrid.Columns":
                    var xamlUserType106 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.UniformGrid");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Columns", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_105_UniformGrid_Columns;
                    xamlMember.Setter = set_105_UniformGrid_Columns;
                    break;
                case "CommunityToolkit.WinUI.UI.Controls.UniformGrid.FirstColumn":
                    var xamlUserType107 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.UniformGrid");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "FirstColumn", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_106_UniformGrid_FirstColumn;
                    xamlMember.Setter = set_106_UniformGrid_FirstColumn;
                    break;
                case "CommunityToolkit.WinUI.UI.Controls.UniformGrid.Orientation":
                    var xamlUserType108 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.UniformGrid");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Orientation", "Microsoft.UI.Xaml.Controls.Orientation");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_107_UniformGrid_Orientation;
                    xamlMember.Setter = set_107_UniformGrid_Orientation;
                    break;
                case "CommunityToolkit.WinUI.UI.Controls.UniformGrid.Rows":
                    var xamlUserType109 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.UniformGrid");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Rows", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_108_UniformGrid_Rows;
                    xamlMember.Setter = set_108_UniformGrid_Rows;
                    break;
                case "CommunityToolkit.WinUI.UI.Controls.UniformGrid.AutoLayout":
                    var xamlUserType110 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.UniformGrid");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "AutoLayout", "System.Nullable`1<Boolean>");
                    xamlMember.SetTargetTypeName("Microsoft.UI.Xaml.FrameworkElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = get_109_UniformGrid_AutoLayout;
                    xamlMember.Setter = set_109_UniformGrid_AutoLayout;
                    break;
                case "Windows.UI.Color.A":
                    var xamlUserType111 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Windows.UI.Color");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "A", "Byte");
                    xamlMember.Getter = get_110_Color_A;
                    xamlMember.Setter = set_110_Color_A;
                    break;
                case "Windows.UI.Color.R":
                    var xamlUserType112 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Windows.UI.Color");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "R", "Byte");
                    xamlMember.Getter = get_111_Color_R;
                    xamlMember.Setter = set_111_Color_R;
                    break;
                case "Windows.UI.Color.G":
                    var xamlUserType113 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Windows.UI.Color");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "G", "Byte");
                    xamlMember.Getter = get_112_Color_G;
                    xamlMember.Setter = set_112_Color_G;
                    break;
                case "Windows.UI.Color.B":
                    var xamlUserType114 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Windows.UI.Color");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "B", "Byte");
                    xamlMember.Getter = get_113_Color_B;
                    xamlMember.Setter = set_113_Color_B;
                    break;
                case "Microsoft.UI.Xaml.Controls.ProgressRing.IsIndeterminate":
                    var xamlUserType115 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsIndeterminate", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_114_ProgressRing_IsIndeterminate;
                    xamlMember.Setter = set_114_ProgressRing_IsIndeterminate;
                    break;
                case "Microsoft.UI.Xaml.Controls.ProgressRing.Value":
                    var xamlUserType116 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Value", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_115_ProgressRing_Value;
                    xamlMember.Setter = set_115_ProgressRing_Value;
                    break;
                case "Microsoft.UI.Xaml.Controls.ProgressRing.IsActive":
                    var xamlUserType117 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsActive", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_116_ProgressRing_IsActive;
                    xamlMember.Setter = set_116_ProgressRing_IsActive;
                    break;
                case "Microsoft.UI.Xaml.Controls.ProgressRing.Maximum":
                    var xamlUserType118 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Maximum", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_117_ProgressRing_Maximum;
                    xamlMember.Setter = set_117_ProgressRing_Maximum;
                    break;
                case "Microsoft.UI.Xaml.Controls.ProgressRing.Minimum":
                    var xamlUserType119 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Minimum", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_118_ProgressRing_Minimum;
                    xamlMember.Setter = set_118_ProgressRing_Minimum;
                    break;
                case "Microsoft.UI.Xaml.Controls.ProgressRing.TemplateSettings":
                    var xamlUserType120 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "TemplateSettings", "Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings");
                    xamlMember.Getter = get_119_ProgressRing_TemplateSettings;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Views.AvailableUpdatesDialog.SelectedDrivers":
                    var xamlUserType121 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Views.AvailableUpdatesDialog");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "SelectedDrivers", "System.Collections.Generic.List`1<DriverCommand.Core.ViewModels.UpdatableDriverViewModel>");
                    xamlMember.Getter = get_120_AvailableUpdatesDialog_SelectedDrivers;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdatableDriverViewModel.IsPause":
                    var xamlUserType122 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdatableDriverViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsPause", "Boolean");
                    xamlMember.Getter = get_121_UpdatableDriverViewModel_IsPause;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdatableDriverViewModel.Name":
                    var xamlUserType123 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdatableDriverViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Name", "String");
                    xamlMember.Getter = get_122_UpdatableDriverViewModel_Name;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdatableDriverViewModel.Priority":
                    var xamlUserType124 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdatableDriverViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Priority", "Int32");
                    xamlMember.Getter = get_123_UpdatableDriverViewModel_Priority;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdatableDriverViewModel.ProductCode":
                    var xamlUserType125 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdatableDriverViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "ProductCode", "String");
                    xamlMember.Getter = get_124_UpdatableDriverViewModel_ProductCode;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdatableDriverViewModel.FileSize":
                    var xamlUserType126 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdatableDriverViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "FileSize", "Double");
                    xamlMember.Getter = get_125_UpdatableDriverViewModel_FileSize;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdatableDriverViewModel.Target":
                    var xamlUserType127 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdatableDriverViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Target", "DriverCommand.Core.Models.UpdatableTarget");
                    xamlMember.Getter = get_126_UpdatableDriverViewModel_Target;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdatableDriverViewModel.Driver":
                    var xamlUserType128 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdatableDriverViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Driver", "DriverCommand.Core.Models.UpdatableDriver");
                    xamlMember.Getter = get_127_UpdatableDriverViewModel_Driver;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdatableDriverViewModel.PackageDownloadLink":
                    var xamlUserType129 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdatableDriverViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "PackageDownloadLink", "String");
                    xamlMember.Getter = get_128_UpdatableDriverViewModel_PackageDownloadLink;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdatableDriverViewModel.Version":
                    var xamlUserType130 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdatableDriverViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Version", "String");
                    xamlMember.Getter = get_129_UpdatableDriverViewModel_Version;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdatableDriverViewModel.SHA256":
                    var xamlUserType131 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdatableDriverViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "SHA256", "String");
                    xamlMember.Getter = get_130_UpdatableDriverViewModel_SHA256;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdatableDriverViewModel.ZipFileName":
                    var xamlUserType132 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdatableDriverViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "ZipFileName", "String");
                    xamlMember.Getter = get_131_UpdatableDriverViewModel_ZipFileName;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdatableDriverViewModel.DownloadDirectory":
                    var xamlUserType133 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdatableDriverViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "DownloadDirectory", "String");
                    xamlMember.Getter = get_132_UpdatableDriverViewModel_DownloadDirectory;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdatableDriverViewModel.DownloadFullFilePath":
                    var xamlUserType134 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdatableDriverViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "DownloadFullFilePath", "String");
                    xamlMember.Getter = get_133_UpdatableDriverViewModel_DownloadFullFilePath;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdatableDriverViewModel.DownloadProgress":
                    var xamlUserType135 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdatableDriverViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "DownloadProgress", "Int32");
                    xamlMember.Getter = get_134_UpdatableDriverViewModel_DownloadProgress;
                    xamlMember.Setter = set_134_UpdatableDriverViewModel_DownloadProgress;
                    break;
                case "DriverCommand.Core.ViewModels.UpdatableDriverViewModel.DownloadAverageSpeed":
                    var xamlUserType136 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdatableDriverViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "DownloadAverageSpeed", "Double");
                    xamlMember.Getter = get_135_UpdatableDriverViewModel_DownloadAverageSpeed;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdatableDriverViewModel.EstimatedDownloadTimeRemaining":
                    var xamlUserType137 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdatableDriverViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "EstimatedDownloadTimeRemaining", "Double");
                    xamlMember.Getter = get_136_UpdatableDriverViewModel_EstimatedDownloadTimeRemaining;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdatableDriverViewModel.DownloadSizeRemaining":
                    var xamlUserType138 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdatableDriverViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "DownloadSizeRemaining", "Double");
                    xamlMember.Getter = get_137_UpdatableDriverViewModel_DownloadSizeRemaining;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel.CallToAction":
                    var xamlUserType139 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "CallToAction", "DriverCommand.Core.Kernel.Enumeration.DeviceCTA");
                    xamlMember.Getter = get_138_UpdatableTargetViewModel_CallToAction;
                    xamlMember.Setter = set_138_UpdatableTargetViewModel_CallToAction;
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel.NeedUpdate":
                    var xamlUserType140 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "NeedUpdate", "Boolean");
                    xamlMember.Getter = get_139_UpdatableTargetViewModel_NeedUpdate;
                    xamlMember.Setter = set_139_UpdatableTargetViewModel_NeedUpdate;
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel.StateAcquirement":
                    var xamlUserType141 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "StateAcquirement", "DriverCommand.Core.Kernel.Enumeration.UpdateState");
                    xamlMember.Getter = get_140_UpdatableTargetViewModel_StateAcquirement;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel.State":
                    var xamlUserType142 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "State", "DriverCommand.Core.Kernel.Enumeration.UpdateState");
                    xamlMember.Getter = get_141_UpdatableTargetViewModel_State;
                    xamlMember.Setter = set_141_UpdatableTargetViewModel_State;
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel.ErrorCode":
                    var xamlUserType143 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "ErrorCode", "DriverCommand.Core.Kernel.Enumeration.UpdateErrorCode");
                    xamlMember.Getter = get_142_UpdatableTargetViewModel_ErrorCode;
                    xamlMember.Setter = set_142_UpdatableTargetViewModel_ErrorCode;
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel.IsCanceled":
                    var xamlUserType144 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsCanceled", "Boolean");
                    xamlMember.Getter = get_143_UpdatableTargetViewModel_IsCanceled;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel.Update":
                    var xamlUserType145 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Update", "CommunityToolkit.Mvvm.Input.RelayCommand");
                    xamlMember.Getter = get_144_UpdatableTargetViewModel_Update;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel.Cancel":
                    var xamlUserType146 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableTargetViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Cancel", "CommunityToolkit.Mvvm.Input.RelayCommand");
                    xamlMember.Getter = get_145_UpdatableTargetViewModel_Cancel;
                    xamlMember.SetIsReadOnly();
                    break;
                case "CommunityToolkit.Mvvm.ComponentModel.ObservableRecipient.IsActive":
                    var xamlUserType147 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableRecipient");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsActive", "Boolean");
                    xamlMember.Getter = get_146_ObservableRecipient_IsActive;
                    xamlMember.Setter = set_146_ObservableRecipient_IsActive;
                    break;
                case "DriverCommand.Views.AvailableUpdatesDialog.SelectedWindowsKBs":
                    var xamlUserType148 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Views.AvailableUpdatesDialog");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "SelectedWindowsKBs", "System.Collections.Generic.List`1<DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel>");
                    xamlMember.Getter = get_147_AvailableUpdatesDialog_SelectedWindowsKBs;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel.Target":
                    var xamlUserType149 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Target", "DriverCommand.Core.Models.UpdatableTarget");
                    xamlMember.Getter = get_148_UpdatableWindowsKBViewModel_Target;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel.IsPause":
                    var xamlUserType150 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsPause", "Boolean");
                    xamlMember.Getter = get_149_UpdatableWindowsKBViewModel_IsPause;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel.Name":
                    var xamlUserType151 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Name", "String");
                    xamlMember.Getter = get_150_UpdatableWindowsKBViewModel_Name;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel.Priority":
                    var xamlUserType152 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Priority", "Int32");
                    xamlMember.Getter = get_151_UpdatableWindowsKBViewModel_Priority;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel.ProductCode":
                    var xamlUserType153 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "ProductCode", "String");
                    xamlMember.Getter = get_152_UpdatableWindowsKBViewModel_ProductCode;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel.WindowsKB":
                    var xamlUserType154 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "WindowsKB", "DriverCommand.Core.Models.UpdatableWindowsKB");
                    xamlMember.Getter = get_153_UpdatableWindowsKBViewModel_WindowsKB;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel.PackageDownloadLink":
                    var xamlUserType155 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "PackageDownloadLink", "String");
                    xamlMember.Getter = get_154_UpdatableWindowsKBViewModel_PackageDownloadLink;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel.Version":
                    var xamlUserType156 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Version", "String");
                    xamlMember.Getter = get_155_UpdatableWindowsKBViewModel_Version;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel.FileSize":
                    var xamlUserType157 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "FileSize", "Double");
                    xamlMember.Getter = get_156_UpdatableWindowsKBViewModel_FileSize;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel.DownloadInfo":
                    var xamlUserType158 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "DownloadInfo", "DriverCommand.Core.Models.UpdateComponents.DownloadRemainingInfos");
                    xamlMember.Getter = get_157_UpdatableWindowsKBViewModel_DownloadInfo;
                    xamlMember.Setter = set_157_UpdatableWindowsKBViewModel_DownloadInfo;
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel.DownloadFullFilePath":
                    var xamlUserType159 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "DownloadFullFilePath", "String");
                    xamlMember.Getter = get_158_UpdatableWindowsKBViewModel_DownloadFullFilePath;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel.DownloadProgress":
                    var xamlUserType160 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "DownloadProgress", "Int32");
                    xamlMember.Getter = get_159_UpdatableWindowsKBViewModel_DownloadProgress;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel.DownloadAverageSpeed":
                    var xamlUserType161 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "DownloadAverageSpeed", "Double");
                    xamlMember.Getter = get_160_UpdatableWindowsKBViewModel_DownloadAverageSpeed;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel.EstimatedDownloadTimeRemaining":
                    var xamlUserType162 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "EstimatedDownloadTimeRemaining", "Double");
                    xamlMember.Getter = get_161_UpdatableWindowsKBViewModel_EstimatedDownloadTimeRemaining;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel.DownloadSizeRemaining":
                    var xamlUserType163 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Core.ViewModels.UpdateComponents.UpdatableWindowsKBViewModel");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "DownloadSizeRemaining", "Double");
                    xamlMember.Getter = get_162_UpdatableWindowsKBViewModel_DownloadSizeRemaining;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.Views.ComboBoxDialog.SelectedTime":
                    var xamlUserType164 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.Views.ComboBoxDialog");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "SelectedTime", "Int32");
                    xamlMember.Getter = get_163_ComboBoxDialog_SelectedTime;
                    xamlMember.SetIsReadOnly();
                    break;
                case "Microsoft.UI.Xaml.Controls.RadioButtons.Items":
                    var xamlUserType165 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.RadioButtons");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Items", "System.Collections.Generic.IList`1<Object>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_164_RadioButtons_Items;
                    xamlMember.SetIsReadOnly();
                    break;
                case "Microsoft.UI.Xaml.Controls.RadioButtons.MaxColumns":
                    var xamlUserType166 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.RadioButtons");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "MaxColumns", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_165_RadioButtons_MaxColumns;
                    xamlMember.Setter = set_165_RadioButtons_MaxColumns;
                    break;
                case "Microsoft.UI.Xaml.Controls.RadioButtons.Header":
                    var xamlUserType167 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.RadioButtons");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Header", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_166_RadioButtons_Header;
                    xamlMember.Setter = set_166_RadioButtons_Header;
                    break;
                case "Microsoft.UI.Xaml.Controls.RadioButtons.HeaderTemplate":
                    var xamlUserType168 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.RadioButtons");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "HeaderTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_167_RadioButtons_HeaderTemplate;
                    xamlMember.Setter = set_167_RadioButtons_HeaderTemplate;
                    break;
                case "Microsoft.UI.Xaml.Controls.RadioButtons.ItemTemplate":
                    var xamlUserType169 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.RadioButtons");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "ItemTemplate", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_168_RadioButtons_ItemTemplate;
                    xamlMember.Setter = set_168_RadioButtons_ItemTemplate;
                    break;
                case "Microsoft.UI.Xaml.Controls.RadioButtons.ItemsSource":
                    var xamlUserType170 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.RadioButtons");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "ItemsSource", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_169_RadioButtons_ItemsSource;
                    xamlMember.Setter = set_169_RadioButtons_ItemsSource;
                    break;
                case "Microsoft.UI.Xaml.Controls.RadioButtons.SelectedIndex":
                    var xamlUserType171 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.RadioButtons");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "SelectedIndex", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_170_RadioButtons_SelectedIndex;
                    xamlMember.Setter = set_170_RadioButtons_SelectedIndex;
                    break;
                case "Microsoft.UI.Xaml.Controls.RadioButtons.SelectedItem":
                    var xamlUserType172 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.RadioButtons");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "SelectedItem", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_171_RadioButtons_SelectedItem;
                    xamlMember.Setter = set_171_RadioButtons_SelectedItem;
                    break;
                case "DriverCommand.UI.CustomComponent.CustomizedThreeStateCheckbox.Value":
                    var xamlUserType173 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.UI.CustomComponent.CustomizedThreeStateCheckbox");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Value", "System.Nullable`1<Boolean>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_172_CustomizedThreeStateCheckbox_Value;
                    xamlMember.Setter = set_172_CustomizedThreeStateCheckbox_Value;
                    break;
                case "Microsoft.UI.Xaml.Controls.Expander.Header":
                    var xamlUserType174 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "Header", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_173_Expander_Header;
                    xamlMember.Setter = set_173_Expander_Header;
                    break;
                case "Microsoft.UI.Xaml.Controls.Expander.ExpandDirection":
                    var xamlUserType175 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "ExpandDirection", "Microsoft.UI.Xaml.Controls.ExpandDirection");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_174_Expander_ExpandDirection;
                    xamlMember.Setter = set_174_Expander_ExpandDirection;
                    break;
                case "Microsoft.UI.Xaml.Controls.Expander.HeaderTemplate":
                    var xamlUserType176 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "HeaderTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_175_Expander_HeaderTemplate;
                    xamlMember.Setter = set_175_Expander_HeaderTemplate;
                    break;
                case "Microsoft.UI.Xaml.Controls.Expander.HeaderTemplateSelector":
                    var xamlUserType177 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "HeaderTemplateSelector", "Microsoft.UI.Xaml.Controls.DataTemplateSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_176_Expander_HeaderTemplateSelector;
                    xamlMember.Setter = set_176_Expander_HeaderTemplateSelector;
                    break;
                case "Microsoft.UI.Xaml.Controls.Expander.IsExpanded":
                    var xamlUserType178 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsExpanded", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_177_Expander_IsExpanded;
                    xamlMember.Setter = set_177_Expander_IsExpanded;
                    break;
                case "Microsoft.UI.Xaml.Controls.Expander.TemplateSettings":
                    var xamlUserType179 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "TemplateSettings", "Microsoft.UI.Xaml.Controls.ExpanderTemplateSettings");
                    xamlMember.Getter = get_178_Expander_TemplateSettings;
                    xamlMember.SetIsReadOnly();
                    break;
                case "DriverCommand.UI.Converters.DriverCategoryToMultiLanguageConverter.DateCategory":
                    var xamlUserType180 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("DriverCommand.UI.Converters.DriverCategoryToMultiLanguageConverter");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "DateCategory", "Object");
                    xamlMember.Getter = get_179_DriverCategoryToMultiLanguageConverter_DateCategory;
                    xamlMember.SetIsReadOnly();
                    break;
                case "Microsoft.UI.Xaml.Controls.ProgressBar.IsIndeterminate":
                    var xamlUserType181 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressBar");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "IsIndeterminate", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_180_ProgressBar_IsIndeterminate;
                    xamlMember.Setter = set_180_ProgressBar_IsIndeterminate;
                    break;
                case "Microsoft.UI.Xaml.Controls.ProgressBar.ShowError":
                    var xamlUserType182 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressBar");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "ShowError", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_181_ProgressBar_ShowError;
                    xamlMember.Setter = set_181_ProgressBar_ShowError;
                    break;
                case "Microsoft.UI.Xaml.Controls.ProgressBar.ShowPaused":
                    var xamlUserType183 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressBar");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "ShowPaused", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_182_ProgressBar_ShowPaused;
                    xamlMember.Setter = set_182_ProgressBar_ShowPaused;
                    break;
                case "Microsoft.UI.Xaml.Controls.ProgressBar.TemplateSettings":
                    var xamlUserType184 = (global::DriverCommand.DriverCommand_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressBar");
                    xamlMember = new global::DriverCommand.DriverCommand_XamlTypeInfo.XamlMember(this, "TemplateSettings", "Microsoft.UI.Xaml.Controls.ProgressBarTemplateSettings");
                    xamlMember.Getter = get_183_ProgressBar_TemplateSettings;
                    xamlMember.SetIsReadOnly();
                    break;
            }
            return xamlMember;
        }
    }
}

#pragma warning restore 1591
