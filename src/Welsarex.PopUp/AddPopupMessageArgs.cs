/*
 * Carries one popup message from Msg_Helper.AddMessage to its add-event subscribers; every
 * property is set only by the constructor.
 */
using System;

namespace Welsarex.PopUp
{
  using Interfaces;

  public class AddPopupMessageArgs : EventArgs
  {
    public PopupMessageType Id { get; private set; }

    public string Title { get; private set; }
    public string Message { get; private set; }

    public string ToolTip { get; private set; }

    public string Link { get; private set; }

    public Verb[] Verbs { get; private set; }

    public AddPopupMessageArgs(PopupMessageType id, string title, string message, string toolTip, string link,
      params Verb[] verbs)
    {
      Id = id;
      Title = title;
      Message = message;
      ToolTip = toolTip;
      Link = link;
      // The array reference is stored as given, not copied.
      Verbs = verbs;
    }
  }
}
