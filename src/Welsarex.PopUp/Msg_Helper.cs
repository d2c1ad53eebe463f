/*
 * Raises static events asking subscribers to show or remove popup messages by PopupMessageType; it
 * keeps no state, and Start and Dispose do nothing.
 */
using Welsarex.Language;

namespace Welsarex.PopUp
{
  using Interfaces;
  using System;

  public static class Msg_Helper
  {
    public static event EventHandler<AddPopupMessageArgs> OnPopUpMessageAdd;

    public static event EventHandler<DeletePopupMessageArgs> OnPopUpMessageDel;

    static Msg_Helper()
    {
    }

    public static void Start()
    {
    }

    public static void Dispose()
    {
    }

    public static void AddMessage(PopupMessageType id, string title, string message, string toolTip, string link, params Verb[] verbs)
    {
      // A null or empty verb list becomes one verb named from LABEL_CLOSE, with "Close" as the
      // default.
      if (verbs == null || verbs.Length == 0)
      {
        verbs = new[] { new Verb { Name = LangManager.GetValue("LABEL_CLOSE", "Close") } };
      }
      // Without subscribers the message is dropped; the sender is null because the class is
      // static.
      OnPopUpMessageAdd?.Invoke(null, new AddPopupMessageArgs(id, title, message, toolTip, link, verbs));
    }

    public static void DelMessage(PopupMessageType id)
    {
      OnPopUpMessageDel?.Invoke(null, new DeletePopupMessageArgs(id));
    }
  }
}
