/*
 * Event data wrapping one received WCF message, passed to GameBase through the channel's
 * MessageReceived event.
 */
using System;
using System.ServiceModel.Channels;

namespace OnlineGameLibrary.Game
{
    public class MessageEventArgs:EventArgs
    {
        private Message _message;

        public Message Message
        {
            get { return _message; }
            set { _message = value; }
        }
    }
}
