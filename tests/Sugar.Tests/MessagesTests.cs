using System;
using Sugar;
using Sugar.Common;
using Xunit;

namespace Sugar.Tests
{
    public class MessagesTests
    {
        [Fact]
        public void PostReachesItsListenerOnlyForItsTypeAndMessage()
        {
            int started = 0;
            Action handler = () => started++;
            Messages.Listen(MessageType.Application, ApplicationMessage.Start, handler);
            try
            {
                Messages.Post(MessageType.Application, ApplicationMessage.Start);
                Messages.Post(MessageType.CloudMine, ApplicationMessage.Start);
                Assert.Equal(1, started);
            }
            finally
            {
                Messages.Remove(MessageType.Application, ApplicationMessage.Start, handler);
            }
            Messages.Post(MessageType.Application, ApplicationMessage.Start);
            Assert.Equal(1, started);
        }

        [Fact]
        public void TypedPostCarriesItsPayloadAndAHandlerMayRemoveItself()
        {
            var received = "";
            Action<string> handler = null;
            handler = value =>
            {
                received += value;
                Messages.Remove(MessageType.Debug, ApplicationMessage.Start, handler);
            };
            Messages.Listen(MessageType.Debug, ApplicationMessage.Start, handler);
            Messages.Post(MessageType.Debug, ApplicationMessage.Start, "a");
            Messages.Post(MessageType.Debug, ApplicationMessage.Start, "b");
            Assert.Equal("a", received);
        }
    }
}
