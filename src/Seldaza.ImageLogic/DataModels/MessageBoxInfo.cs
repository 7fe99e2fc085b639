/*
 * Holds a message box's text, caption and buttons. The constructor sets all three, and Buttons is
 * Ok when no value is passed.
 */
using Seldaza.ImageLogic.Enums;

namespace Seldaza.ImageLogic.DataModels
{
    public class MessageBoxInfo
    {
        public string Text { get; set; }
        public string Caption { get; set; }
        public MessageBoxButtonEnum Buttons { get; set; }

        public MessageBoxInfo(string text, string caption, MessageBoxButtonEnum buttons = MessageBoxButtonEnum.Ok)
        {
            Text = text;
            Caption = caption;
            Buttons = buttons;
        }
    }
}
