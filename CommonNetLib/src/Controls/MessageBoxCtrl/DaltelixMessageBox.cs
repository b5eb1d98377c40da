/*
 * Every Show overload ends in the six-part one, which joins the non-empty parts into one text and
 * passes it, with buttons and icon chosen from the message type, to the WPF MessageBox. The
 * shorter overloads fill the unused parts with empty strings, which the join then drops.
 */
using System;
using System.Linq;
using System.Windows;

namespace CommonNetLib.Controls.MessageBoxCtrl
{
    /// <summary>
    /// Message box of the library. The message type chooses buttons and icon: Warning asks OK or
    /// Cancel, Question and ActionIndependentQuestion ask Yes or No, all others only confirm with
    /// OK. The text parts that are not empty are shown one below the other.
    /// </summary>
    public static class DaltelixMessageBox
    {
        #region public methods

        public static MessageBoxResult Show(MessageType messageType, string message)
        {
            // Empty details are filtered out, so the box shows only the message.
            return Show(messageType, message, string.Empty);
        }

        public static MessageBoxResult Show(MessageType messageType, string message, string details)
        {
            // The message takes the title slot. For example, message "A" and details "B" show "A",
            // a blank line, then "B".
            return Show(messageType, message, string.Empty, string.Empty, string.Empty, details);
        }

        public static MessageBoxResult Show(MessageType messageType, string title, string reason, string advice, string question, string details)
        {
            // A double newline leaves a blank line between parts. Null and empty parts are both
            // skipped, so all-empty input gives an empty text.
            var text = string.Join(Environment.NewLine + Environment.NewLine,
                new[] { title, reason, advice, question, details }.Where(part => !string.IsNullOrEmpty(part)));

            // The caption is always empty.
            return MessageBox.Show(text, string.Empty, GetButtons(messageType), GetImage(messageType));
        }

        #endregion // public methods

        #region private methods

        private static MessageBoxButton GetButtons(MessageType messageType)
        {
            switch (messageType)
            {
                case MessageType.Warning:
                    return MessageBoxButton.OKCancel;

                case MessageType.Question:
                case MessageType.ActionIndependentQuestion:
                    return MessageBoxButton.YesNo;

                // ActionIndependentWarning lands here with OK only, though GetImage gives it the
                // warning icon.
                default:
                    return MessageBoxButton.OK;
            }
        }

        private static MessageBoxImage GetImage(MessageType messageType)
        {
            switch (messageType)
            {
                case MessageType.Error:
                    return MessageBoxImage.Error;

                case MessageType.Warning:
                case MessageType.ActionIndependentWarning:
                    return MessageBoxImage.Warning;

                case MessageType.Question:
                case MessageType.ActionIndependentQuestion:
                    return MessageBoxImage.Question;

                // Any type not listed above gets the information icon.
                default:
                    return MessageBoxImage.Information;
            }
        }

        #endregion // private methods
    }
}
