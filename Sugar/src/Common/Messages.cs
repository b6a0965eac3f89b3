/*
 * Routes notifications through MessageKit by folding a MessageType and an enum value into one
 * integer key, so listens, removals and posts naming the same pair meet on the same key. The
 * generic overloads go through MessageKit<T> and carry a parameter of type T, while the others use
 * the parameterless MessageKit.
 */
using System;
using Prime31.MessageKit;

namespace Sugar.Common
{
    /// <summary>
    /// Marks enum as for use with Sugar.Messages. 
    /// </summary>
    public class MessageEnum : Attribute
    {
        public MessageEnum()
        {
        }
    }

    /// <summary>
    /// Uses Prime31.MessageKit to allow communication between classes. 
    /// https://github.com/prime31/MessagingKit/
    /// </summary>
    public static class Messages
    {
        /// <summary>
        /// MessageKit&lt;T&gt; is a distinct class for each T, so a handler only receives posts
        /// made with the same type argument, and Remove needs that same T.
        /// </summary>
        public static void Listen<T>(MessageType messageType, Enum message, Action<T> handler)
        {
            var messageValue = GetMessageValue(messageType, message);
            MessageKit<T>.addObserver(messageValue, handler);
        }

        public static void Remove<T>(MessageType messageType, Enum message, Action<T> handler)
        {
            var messageValue = GetMessageValue(messageType, message);
            MessageKit<T>.removeObserver(messageValue, handler);
        }

        public static void Post<T>(MessageType messageType, Enum message, T parameter)
        {
            var messageValue = GetMessageValue(messageType, message);
            MessageKit<T>.post(messageValue, parameter);
        }

        public static void Listen(MessageType messageType, Enum message, Action handler)
        {
            var messageValue = GetMessageValue(messageType, message);
            MessageKit.addObserver(messageValue, handler);
        }

        public static void Remove(MessageType messageType, Enum message, Action handler)
        {
            var messageValue = GetMessageValue(messageType, message);
            MessageKit.removeObserver(messageValue, handler);
        }

        public static void Post(MessageType messageType, Enum message)
        {
            var messageValue = GetMessageValue(messageType, message);
            MessageKit.post(messageValue);
        }

        /// <summary>
        /// Combines the message type and message value into a unique value
        /// </summary>
        /// <returns>The message value.</returns>
        /// <param name="messageType">Message type.</param>
        /// <param name="message">Message enum.</param>
        private static int GetMessageValue(MessageType messageType, Enum message)
        {
            // Each type gets a block of 10000 keys: type 2 with enum value 7 gives 20007, so keys
            // stay distinct across types only while enum values lie from 0 to 9999.
            var messageTypeValue = (int)messageType * 10000;
            // Convert.ToInt32 takes the enum's underlying numeric value and throws
            // OverflowException if that value does not fit in an int.
            var messageEnum = Convert.ToInt32(message);
            var messageValue = messageTypeValue + messageEnum;
            return messageValue;
        }
    }
}
