/*
 * Holds the texts, button labels, callbacks and priority of one dialog. The constructors fix the
 * title, the first content text and the button labels, choosing one, two or three buttons by which
 * labels they fill. The hyperlink form sets only the primary button label. The other texts, the
 * callbacks, the token and the priority can still be set after construction. Equals compares every
 * text and button field and the three callbacks, but not Token or Priority.
 */
using System;
using System.Collections.Generic;

namespace DalneLia.UI.Interface.Dialog
{
  public class DialogMessage
  {
    public string   TitleText          { get; private set; }
    public string   ContentText1       { get; private set; }
    public string   ContentTextHyperlinkText   { get; set; }
    public string   ContentTextHyperlink       { get; set; }
    public string   ContentText2       { get; set; }
    public string   ContentText3       { get; set; }
    public string   BtnPrimaryText     { get; private set; }
    public string   BtnSecondaryText   { get; private set; }
    public string   BtnNoneText        { get; private set; }
    public String   Token              { get; set; }

    public Action   PostActionPrimary  { get; set; }
    public Action   PostActionSecondary { get; set; }
    public Action   PostActionNone      { get; set; }
    /// <summary>
    /// QueuedDialogMessage copies this value when it is built, so changing it afterwards does not
    /// change an already queued entry's priority.
    /// </summary>
    public DialogPriority Priority {get; set;}= DialogPriority.Medium;

    #region === Constructors ===
    //a dialog box with one Button
    public DialogMessage(string title, string content, string btnNone)
    {
      this.TitleText = title;
      this.ContentText1 = content;
      // The one-button form gives only the none button a label and leaves the primary and
      // secondary labels null.
      this.BtnPrimaryText = null;
      this.BtnSecondaryText = null;
      this.BtnNoneText = btnNone;
    }

    //a dialog box with two Buttons 
    public DialogMessage(string title, string content, string btnPrimary, string btnNone)
    {
      this.TitleText = title;
      this.ContentText1 = content;
      this.BtnPrimaryText = btnPrimary;
      this.BtnSecondaryText = null;
      this.BtnNoneText = btnNone;
    }

    //a dialog box with three Buttons 
    public DialogMessage(string title, string content, string btnPrimary, string btnSecondary, string btnNone)
    {
      this.TitleText = title;
      this.ContentText1 = content;
      this.BtnPrimaryText = btnPrimary;
      this.BtnSecondaryText = btnSecondary;
      this.BtnNoneText = btnNone;
    }

    //a dialog box with a hyperlink
    public DialogMessage(string title, string content1, string hyperlinkText, string hyperlink, string content2, string btnPrimary)
    {
      this.TitleText = title;
      this.ContentText1 = content1;
      this.ContentTextHyperlinkText = hyperlinkText;
      this.ContentTextHyperlink = hyperlink;
      this.ContentText2 = content2;
      // No secondary or none label is set here, so both stay null.
      this.BtnPrimaryText = btnPrimary;
    }
    #endregion === Constructors ===

    public override bool Equals(object obj)
    {
      // The as cast yields null for a null argument or any other type, so Equals then returns
      // false.
      var other = obj as DialogMessage;

      return other != null &&
             TitleText == other.TitleText &&
             ContentText1 == other.ContentText1 &&
             ContentTextHyperlinkText == other.ContentTextHyperlinkText &&
             ContentTextHyperlink == other.ContentTextHyperlink &&
             ContentText2 == other.ContentText2 &&
             ContentText3 == other.ContentText3 &&
             BtnPrimaryText == other.BtnPrimaryText &&
             BtnSecondaryText == other.BtnSecondaryText &&
             BtnNoneText == other.BtnNoneText &&
             EqualityComparer<Action>.Default.Equals(PostActionPrimary, other.PostActionPrimary) &&
             EqualityComparer<Action>.Default.Equals(PostActionSecondary, other.PostActionSecondary) &&
             EqualityComparer<Action>.Default.Equals(PostActionNone, other.PostActionNone);
    }
  }
}
