/*
 * Holds the text, up to three button labels, action strings, argument and expiry flag of one toast
 * notification. The constructors differ in which buttons they fill: a label passed as btn goes to
 * the primary or secondary slot unless haveBtnNone is true, in which case it goes to the none slot
 * instead. Equality compares the displayed text and button labels only.
 */
namespace DriverCommand.Core.Models.Notification
{
    using IxmeNix.Kernel;
    using System.Net.Http;
    using DalneLia.Registry;
    using DalneLia.TrayIcon;
    using DriverCommand.Core.Kernel.Enumeration;
    using DriverCommand.Core.Kernel.Registry;
    using DriverCommand.Core.Kernel.Parameter;
    using DriverCommand.Core.Models.Update;
    using DriverCommand.Core.Models.Utilities;
    using Newtonsoft.Json;
    using NLog;

    /// <summary>
    /// Define the element of toast.
    /// </summary>
    public class ToastMessage
    {
        /// <summary>
        /// Text-only toast: every button label is null.
        /// </summary>
        public ToastMessage(string title, string content, string argument = "", bool expiresOnReboot = false)
        {
            this.TitleText = title;
            this.ContentText = content;
            this.BtnPrimaryText = null;
            this.BtnSecondaryText = null;
            this.BtnNoneText = null;
            this.ToastArgument = argument;
            this.ToastExpiresOnReboot = expiresOnReboot;
        }

        /// <summary>
        /// One button: with haveBtnNone false the label becomes the primary button; with true it
        /// becomes the none button and the primary stays null. The secondary is always null.
        /// </summary>
        public ToastMessage(string title, string content, string btn, bool haveBtnNone = false, string argument = "", bool expiresOnReboot = false)
        {
            this.TitleText = title;
            this.ContentText = content;
            if (haveBtnNone is false)
            {
                this.BtnPrimaryText = btn;
                this.BtnNoneText = null;
            }
            else
            {
                this.BtnPrimaryText = null;
                this.BtnNoneText = btn;
            }
            
            this.BtnSecondaryText = null;
            this.ToastArgument = argument;
            this.ToastExpiresOnReboot = expiresOnReboot;
        }

        /// <summary>
        /// Two buttons: the primary is always set, and btn fills the secondary slot, or the none
        /// slot when haveBtnNone is true. For example, (t, c, "Update", "Later", true) gives
        /// primary Update, secondary null and none Later.
        /// </summary>
        public ToastMessage(string title, string content, string btnPrimary, string btn, bool haveBtnNone = false, string argument = "", bool expiresOnReboot = false)
        {
            this.TitleText = title;
            this.ContentText = content;
            this.BtnPrimaryText = btnPrimary;
            if(haveBtnNone is false)
            {
                this.BtnSecondaryText = btn;
                this.BtnNoneText = null;
            }
            else
            {
                this.BtnSecondaryText = null;
                this.BtnNoneText = btn;
            }
            this.ToastArgument = argument;
            this.ToastExpiresOnReboot = expiresOnReboot;
        }

        /// <summary>
        /// All three labels are taken as given; passing a string rather than a bool as the fifth
        /// argument selects this overload over the haveBtnNone one.
        /// </summary>
        public ToastMessage(string title, string content, string btnPrimary, string btnSecondary, string btnNone, string argument = "", bool expiresOnReboot = false)
        {
            this.TitleText = title;
            this.ContentText = content;
            this.BtnPrimaryText = btnPrimary;
            this.BtnSecondaryText = btnSecondary;
            this.BtnNoneText = btnNone;
            this.ToastArgument = argument;
            this.ToastExpiresOnReboot = expiresOnReboot;
        }

        public string TitleText { get; private set; }

        public string ContentText { get; private set; }

        public string BtnPrimaryText { get; private set; }

        public string BtnSecondaryText { get; private set; }

        public string BtnNoneText { get; private set; }

        /// <summary>
        /// The action strings are the only publicly settable members and no constructor sets them,
        /// so they stay null until a caller assigns them.
        /// </summary>
        public string ToastActionPrimary { get; set; }

        public string ToastActionSecondary { get; set; }

        public string ToastArgument { get; private set; }

        public bool ToastExpiresOnReboot { get; private set; }

        /// <summary>
        /// ToastActionPrimary, ToastActionSecondary, ToastArgument and ToastExpiresOnReboot are not
        /// compared, so two toasts with the same text and labels but different arguments are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(obj is ToastMessage obj2)
            {
                return this.TitleText == obj2.TitleText && 
                    this.ContentText == obj2.ContentText &&
                    this.BtnPrimaryText == obj2.BtnPrimaryText &&
                    this.BtnSecondaryText == obj2.BtnSecondaryText &&
                    this.BtnNoneText == obj2.BtnNoneText;
            }

            return false;
        }
    }
}
