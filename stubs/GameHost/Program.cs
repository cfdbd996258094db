// Stand-in for the game server's part in starting a game, and no more: it finds the game's creator
// by identity name through MEF in the game assemblies beside it, makes a room of two players and a
// config from the game's config defines, starts the game and prints what each player receives.
// Nobody answers the game's requests: the players are clients, which are Silverlight.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading;
using OnlineGameLibrary.Contract;
using OnlineGameLibrary.Game;
using OnlineGameLibrary.MessageEx;

namespace GameHost
{
    class Program
    {
        static int Main(string[] args)
        {
            var container = new CompositionContainer(new DirectoryCatalog(AppContext.BaseDirectory));
            var creators = container.GetExports<IGameCreator, IDictionary<string, object>>()
                .ToDictionary(e => (string)e.Metadata["IdentityName"], e => e.Value);
            if (args.Length < 2 || !creators.ContainsKey(args[0]))
            {
                Console.WriteLine("usage: GameHost <identity name> <seconds> [\"<config name>=<value>\" ...]");
                Console.WriteLine("games: " + string.Join(", ", creators.Keys));
                return 1;
            }
            IGameCreator creator = creators[args[0]];
            int seconds = int.Parse(args[1]);
            var values = args.Skip(2).Select(a => a.Split('=', 2)).ToDictionary(a => a[0], a => a[1]);

            GameInfo info = creator.GetGameInfo();
            var config = new GameConfig() { GameIdentityName = info.IdentityName };
            foreach (var define in info.GameConfigDefines ?? new List<GameConfigItemDefine>())
            {
                object value = values.ContainsKey(define.ConfigName) ? values[define.ConfigName] : define.DefaultValue;
                config.ConfigDict[define.ConfigName] = Convert.ChangeType(value, Type.GetType(define.ConfigValueType));
            }
            var room = new GameRoom() { GameId = Guid.NewGuid(), GameInfo = info, GameConfig = config, GameState = GameState.Running };
            for (int i = 1; i <= 2; i++)
            {
                var player = new Player() { PlayerID = "player" + i, PlayerDisplayName = "Player " + i, PlayerState = PlayerState.Play };
                player.Channel.MessageReceived += (s, e) => Console.WriteLine("{0} receives {1}", player.PlayerID, e.Message.GetAction());
                room.Players.Add(player);
            }

            GameBase game = creator.CreateGame(room);
            var ended = new ManualResetEvent(false);
            game.BeginRun(e =>
            {
                Console.WriteLine("game ended: " + e.Result);
                ended.Set();
            });
            if (!ended.WaitOne(TimeSpan.FromSeconds(seconds)))
            {
                game.StopRun();
                Console.WriteLine("stopped after {0} seconds", seconds);
            }
            return 0;
        }
    }
}
