// Stand-in for the game server's OnlineGameLibrary.Game.GameBase, IGameCreator and
// ExportGameCreatorAttribute: what the server gives the games it loads, with the members the games
// call. The server itself is not in the project.
using System;
using System.ComponentModel.Composition;
using OnlineGameLibrary.Contract;

namespace OnlineGameLibrary.Game
{
    /// <summary>
    /// Base of a server-side game: the server creates it for a room, starts it with BeginRun and
    /// stops it with StopRun.
    /// </summary>
    public abstract class GameBase
    {
        protected GameRoom GameRoom;

        public GameInfo GameInfo { get; set; }

        public GameBase(GameRoom gameroom)
        {
            GameRoom = gameroom;
        }

        /// <summary>
        /// Runs the game and returns; the game reports its end through onend.
        /// </summary>
        public abstract void BeginRun(Action<GameEndEventArgs> onend);

        public abstract void StopRun();

        public abstract void OnPlayerLeave(string playerid);
    }

    /// <summary>
    /// A game plug-in exports one of these; the server picks it by IdentityName.
    /// </summary>
    public interface IGameCreator
    {
        GameInfo GetGameInfo();
        GameBase CreateGame(GameRoom gameroom);
    }

    /// <summary>
    /// Exports a class as IGameCreator with IdentityName as MEF metadata.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ExportGameCreatorAttribute : ExportAttribute
    {
        public ExportGameCreatorAttribute()
            : base(typeof(IGameCreator))
        {
        }

        private string identityname;

        public string IdentityName
        {
            get { return identityname; }
            set { identityname = value; }
        }
    }
}
