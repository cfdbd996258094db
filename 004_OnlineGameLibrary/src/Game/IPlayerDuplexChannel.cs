/*
 * Abstracts a player's two-way link: raw Messages are sent out and arrive through an event.
 */
using System;
using System.ServiceModel.Channels;

namespace OnlineGameLibrary.Game
{
    public interface IPlayerDuplexChannel
    {
        event EventHandler<MessageEventArgs> MessageReceived;
        void SendMessage(Message msg);
    }
}
