/*
 * Checks Msg_Helper's static events. Added attaches a listener, runs the call and detaches it in
 * finally, so the captured arguments exist only if the event was raised during the call.
 * AddMessage hands its values and verbs to listeners, and DelMessage passes on the message id.
 */
using System;
using Interfaces;
using Welsarex.Language;
using Welsarex.PopUp;
using Xunit;

namespace Welsarex.Tests
{
    public class MsgHelperTests
    {
        private static AddPopupMessageArgs Added(Action raise)
        {
            AddPopupMessageArgs added = null;
            EventHandler<AddPopupMessageArgs> listener = (sender, e) => added = e;
            Msg_Helper.OnPopUpMessageAdd += listener;
            try
            {
                raise();
            }
            finally
            {
                Msg_Helper.OnPopUpMessageAdd -= listener;
            }
            // Returns null when the call raised no event.
            return added;
        }

        [Fact]
        public void A_message_without_verbs_reaches_listeners_with_a_single_Close_verb()
        {
            // The names and English are loaded first because the default verb gets its name from
            // the loaded language.
            Utils.Init("WelsarexTests", "LibraryTests");
            LangManager.SetLangCode("en");
            LangManager.Start(Utils.CompanyName, Utils.ProductName);

            AddPopupMessageArgs added = Added(() => Msg_Helper.AddMessage(PopupMessageType.Alert, "New Device", "Headset", null, null));

            Assert.Equal(PopupMessageType.Alert, added.Id);
            Assert.Equal("Headset", added.Message);
            // Assert.Single also fails if more than one verb was supplied.
            Assert.Equal("Close", Assert.Single(added.Verbs).Name);
        }

        [Fact]
        public void Given_verbs_are_handed_on_as_they_are()
        {
            var use = new Verb { Name = "Use" };
            var close = new Verb { Name = "Close" };

            // The arguments after the link are the verbs; here there are two, and both are passed
            // on.
            AddPopupMessageArgs added = Added(() => Msg_Helper.AddMessage(PopupMessageType.SIP_403, "t", "m", "tip", "link", use, close));

            // The same instances arrive in the given order, not copies.
            Assert.Equal(new[] { use, close }, added.Verbs);
            Assert.Equal("tip", added.ToolTip);
            Assert.Equal("link", added.Link);
        }

        [Fact]
        public void DelMessage_raises_the_delete_event_with_the_id()
        {
            DeletePopupMessageArgs deleted = null;
            EventHandler<DeletePopupMessageArgs> listener = (sender, e) => deleted = e;
            Msg_Helper.OnPopUpMessageDel += listener;
            try
            {
                Msg_Helper.DelMessage(PopupMessageType.GENERIC_NO_NETWORK);
            }
            finally
            {
                Msg_Helper.OnPopUpMessageDel -= listener;
            }

            Assert.Equal(PopupMessageType.GENERIC_NO_NETWORK, deleted.Id);
        }
    }
}
