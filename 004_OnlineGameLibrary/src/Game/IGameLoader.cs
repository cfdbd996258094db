/*
 * A loader builds the client side of a game: a GameBase bound to a room, the current player and a
 * duplex channel, plus a UIElement welcome screen.
 */
using System.Windows;
using OnlineGameLibrary.Contract;

namespace OnlineGameLibrary.Game
{
    public interface IGameLoader
    {
        GameBase CreateGame(GameRoom gameroom, Player curplayer, IPlayerDuplexChannel channel);
        UIElement CreateWelcomeScreen();
    }

    public interface IGameLoaderAttributes
    {
        string IdentityName { get; }
    }
}
