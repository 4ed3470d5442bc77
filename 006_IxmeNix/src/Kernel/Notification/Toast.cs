using IxmeNix.Parameter;
using Microsoft.Toolkit.Uwp.Notifications;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace IxmeNix.Kernel.Notification
{
    /// <summary>
    /// Represents the example toast content.
    /// </summary>
    public class ToastContentBase
    {
        /// <summary>
        /// The banner icon file name.
        /// </summary>
        protected static readonly string IconFileName = "icon.ico";

        /// <summary>
        /// Defaut banner icon file path.
        /// </summary>
        protected static string DefaultAppLogoPath;

        /// <summary>
        /// The toast content to illustrate.
        /// </summary>
        protected ToastContent Content;        

        /// <summary>
        /// [For DesktopApp] Gets the tag the toast is applied to.
        /// </summary>
        public virtual string Tag => "";

        /// <summary>
        /// [For DesktopApp] Uses the group same as the packageGroup to make the notification stack.
        /// </summary>
        public virtual string Group => "";

        /// <summary>
        /// Gets the toast expires time. If is null, it means the toast will not expire.
        /// </summary>
        public virtual DateTimeOffset? ExpirationTime => DateTimeOffset.MinValue;

        /// <summary>
        /// Folder name under Program Files in which a per-app icon is looked up.
        /// </summary>
        public string OwnerApp { get; protected set; } = "";

        public ToastContentBase()
        {
            // This runs on every construction and overwrites the shared static path with the
            // current process's folder.
            _SetDefaultAppLogoPath();
            Content = new ToastContent()
            {
                Visual = new ToastVisual()
                {
                    // Default toast
                    BindingGeneric = new ToastBindingGeneric()
                    {
                        Children =
                        {
                            // First Title in the bold text
                            new AdaptiveText()
                            {
                                Text = "Title"
                            },

                            // [Optional] Show bright description
                            new AdaptiveText()
                            {
                                Text = "Desciption"
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Gets a value indicating whether the toast expires on reboot.
        /// </summary>
        public virtual bool ExpiresOnReboot => false;

        /// <summary>
        /// Attempts to get the actual toast object.
        /// </summary>
        /// <returns>If instance is null, returns null.</returns>
        public virtual ToastContent Toast => Content;

        /// <summary>
        /// Gets XML content of toast.
        /// </summary>
        /// <returns>The XML document whica represents the instance.</returns>
        public virtual Windows.Data.Xml.Dom.XmlDocument GetXml()
        {
            // The XML is built from whatever Content holds at call time, so subclasses must run
            // InitializeContent first.
            return Content.GetXml();
        }

        /// <summary>
        /// Apply the default icon when app didn't provide any icon.
        /// </summary>
        public virtual string AppLogoPath
        {
            get
            {
                // show the updater icon by default.
                var path = DefaultAppLogoPath;

                if (!string.IsNullOrEmpty(OwnerApp))
                {
                    // For example, OwnerApp "Foo" gives "<ProgramFiles>\Foo\icon.ico". When that
                    // file is missing, the updater's own icon is used.
                    var tryLogoPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), OwnerApp, IconFileName);

                    if (File.Exists(tryLogoPath))
                        path = tryLogoPath;
                }

                return path;
            }
        }

        private static void _SetDefaultAppLogoPath()
        {
            // The icon is expected to sit next to the running executable.
            DefaultAppLogoPath = Path.Combine(Directory.GetParent(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName).FullName, IconFileName);
        }
    }

    /// <summary>
    /// Toast with title, description and logo only. A click launches with LaunchArgument.
    /// </summary>
    public abstract class PureMessageToastContentBase : ToastContentBase
    {
        protected virtual void InitializeContent()
        {
            // Properties are read when this runs, so subclasses must set them before calling it.
            Content = new ToastContent()
            {
                Visual = new ToastVisual()
                {
                    BindingGeneric = new ToastBindingGeneric()
                    {
                        Children =
                        {
                            // First Title in the bold text
                            new AdaptiveText()
                            {
                                Text = Title
                            },

                            // [Optional] Show bright description
                            new AdaptiveText()
                            {
                                Text = Desciption
                            }
                        },

                        AppLogoOverride = new ToastGenericAppLogo()
                        {
                            Source = AppLogoPath,
                            HintCrop = ToastGenericAppLogoCrop.Circle
                        }
                    }
                },
                Launch = LaunchArgument
            };
        }

        public string Title { get; protected set; }

        public string Desciption { get; protected set; }

        public string LaunchArgument { get; protected set; }
    }

    /// <summary>
    /// Toast with a selection box and two background buttons, whose clicks reach the activator
    /// without bringing up the app.
    /// </summary>
    public abstract class SelectionToastContentBase : ToastContentBase
    {
        protected virtual void InitializeContent()
        {
            // SelectedItems must be set before this runs, since Select on null throws. At least
            // three items are required, because exactly the first three are shown and fewer
            // throws.
            var mappedItems = new List<ToastSelectionBoxItem>();
            var items = SelectedItems.Select(x => new ToastSelectionBoxItem(x.Key, x.Value));
            if (items != null)
            {
                mappedItems = items.ToList();
            }

            Content = new ToastContent()
            {
                Visual = new ToastVisual()
                {
                    BindingGeneric = new ToastBindingGeneric()
                    {
                        Children =
                        {
                            // First Title in the bold text
                            new AdaptiveText()
                            {
                                Text = Title
                            },

                            // [Optional] Show bright description
                            new AdaptiveText()
                            {
                                Text = Description
                            }
                        },

                        AppLogoOverride = new ToastGenericAppLogo()
                        {
                            Source = AppLogoPath,
                            HintCrop = ToastGenericAppLogoCrop.Circle
                        }
                    }
                },

                Actions = new ToastActionsCustom()
                {
                    Inputs =
                    {
                        // The text box for users.
                        new ToastSelectionBox(SelectionBoxId)
                        {
                            Title = SelectionHeader,
                            DefaultSelectionBoxItemId = DefaultSelectionBoxItemId,

                            // Mapping to selection item.
                            Items =
                            {
                                mappedItems[0],
                                mappedItems[1],
                                mappedItems[2],
                            }
                        }
                    },
                    Buttons =
                    {
                        // Button: the left one button action
                        new ToastButton(LeftButtonContext, LeftButtonArgs)
                        {
                            ActivationType = ToastActivationType.Background
                        },

                        // Button: the right one button action
                        new ToastButton(RightButtonContext, RightButtonArgs)
                        {
                            ActivationType = ToastActivationType.Background
                        }
                    }
                },

                Scenario = Scenario
            };
        }

        /// <summary>
        /// Gets the title shows above the description.
        /// </summary>
        public string Title { get; protected set; }

        /// <summary>
        /// Gets a vector description to introduce what a selection is doing.
        /// </summary>
        public string Description { get; protected set; }

        /// <summary>
        /// Gets the selection box id which is needed for toast infrastructure.
        /// </summary>
        public string SelectionBoxId { get; protected set; }

        /// <summary>
        /// Gets the header of a selection box.
        /// </summary>
        public string SelectionHeader { get; protected set; }

        /// <summary>
        /// Gets the default selected item.
        /// </summary>
        public string DefaultSelectionBoxItemId { get; protected set; }

        /// <summary>
        /// Collects the items holding the context for the selection.
        /// </summary>
        public Dictionary<string, string> SelectedItems { get; protected set; }

        /// <summary>
        /// Gets the context of left button.
        /// </summary>
        public string LeftButtonContext { get; protected set; }

        /// <summary>
        /// Gets the context of right button.
        /// </summary>
        public string RightButtonContext { get; protected set; }

        /// <summary>
        /// Gets the arguments of left button.
        /// </summary>
        public string LeftButtonArgs { get; protected set; }

        /// <summary>
        /// Gets the arguments of right button.
        /// </summary>
        public string RightButtonArgs { get; protected set; }

        /// <summary>
        /// Gets the scenario setting what the style of the toast looking.
        /// </summary>
        public ToastScenario Scenario { get; protected set; }
    }

    /// <summary>
    /// Builds toast content from loosely typed arguments, whose meaning each factory defines.
    /// </summary>
    public abstract class ToastContentFactoryBase
    {
        public abstract ToastContentBase GenerateContent(params object[] args);
    }    
}
