/*
 * Plugs the game into the library's loader. The export attribute gives its identity name,
 * CreateGame returns a new SampleGame1 for each call, and the welcome screen is a plain text
 * block.
 */
using OnlineGameLibrary.Game;
using OnlineGameLibrary.Contract;
using System.Windows;
using System.Windows.Controls;

namespace SampleGame.Client
{
    [ExportGameLoader(IdentityName = "jsb")]
    public class SampleGameLoader : IGameLoader
    {
        public GameBase CreateGame(GameRoom gameroom, Player curplayer, IPlayerDuplexChannel channel)
        {
            return new SampleGame1(gameroom, curplayer, channel);
        }

        public UIElement CreateWelcomeScreen()
        {
            return new TextBlock { Text = "no welcome screen" };
        }
    }
}
