/*
 * Tells delete-event subscribers which popup type to remove; the id is set once.
 */
using System;

namespace Welsarex.PopUp
{
  using Interfaces;

  public class DeletePopupMessageArgs : EventArgs
  {
    public PopupMessageType Id { get; private set; }

    public DeletePopupMessageArgs(PopupMessageType id)
    {
      Id = id;
    }
  }
}
