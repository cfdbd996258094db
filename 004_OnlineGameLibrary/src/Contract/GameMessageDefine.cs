/*
 * Holds the game's message definitions in one namespace; GAME_END is declared with the GameResult
 * type.
 */
using OnlineGameLibrary.MessageEx;
using OnlineGameLibrary.Game;

namespace OnlineGameLibrary.Contract
{
    public class GameMessageDefines
	{
        public const string Namespace = "http://game";
		public static readonly MessageDefine GAME_END = new MessageDefine(Namespace, "GAME_END", typeof(GameResult));    
	}
}
