/*
 * Packs the settings of a message dialog into Prism dialog parameters under fixed string keys.
 */
using System;
using Prism.Services.Dialogs;

namespace TelreRen.Helpers
{
    public class MessageBuilder : DialogParameters
    {
        public MessageBuilder(MessageType messageType, string title, string message, string okText = null, string cancelText = null, Action action = Action.None)
        {
            Add("MessageType", messageType);
            Add("Title", title);
            Add("Message", message);
            // Button texts that are left out are stored as null rather than omitted.
            Add("OkText", okText);
            Add("CancelText", cancelText);
            Add("Action", action);
        }
    }
}
