/*
 * Holds the game's identity name and config keys, and builds the GameInfo that describes the game:
 * its name, client path, an allowed player count of 1 to 100, and two integer settings with
 * defaults.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using OnlineGameLibrary.Contract;
using OnlineGameLibrary.Game;
using System.ServiceModel.Channels;
using OnlineGameLibrary.MessageEx;
using KakaSongGame.Contract;
using KaKaSongGame.ViewModel;
using RalleRix.Logic;

namespace KakaSongGame
{
    public class GlobalConst
    {
        public const string GameIdentityName = "Carcassonne";
        /// <summary>
        /// These two strings are the keys KakaSongGame1 uses to read the puppet count and the
        /// waiting time from the room's ConfigDict.
        /// </summary>
        public const string PlayerPuppetCount_Config = "Player Puppets number";
        public const string PlayerWaitingTime_Config = "Player waiting time";
        public static GameInfo GetGameInfo()
        {
            // Each call builds a new GameInfo and config list, so a caller may change the result
            // without affecting later calls.
            var gameinfo = new GameInfo()
            {                
                IdentityName = GameIdentityName,
                GameName = GameIdentityName,
                Description = "Carcassonne board game. We donot have its copyright.",
                GameClientComponentUri = "Carcassonne/",
                MinPlayerNumber = 1,
                MaxPlayerNumber = 100,
                GameConfigDefines = new List<GameConfigItemDefine>() { 
                   new GameConfigItemDefine(){ConfigName = PlayerPuppetCount_Config, ConfigValueType = typeof(int).ToString(),  DefaultValue = "6",  ConfigConstrant="required,", Description="how many puppets can player have"}
                    ,new GameConfigItemDefine(){ConfigName = PlayerWaitingTime_Config, ConfigValueType = typeof(int).ToString(),  DefaultValue = 10,  ConfigConstrant="empty", Description="how much time allowed for player action (seconds)"}
                }

            };

            return gameinfo;
        }
    }
}
