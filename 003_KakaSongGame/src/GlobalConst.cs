/*
 * Supplies the game's identity name, its two config keys, and the GameInfo that lists player
 * limits and configurable settings. KaKaSongGame1 reads its room config through these same key
 * constants, so renaming a key here changes what the game looks up.
 */
using System;
using System.Collections.Generic;
using OnlineGameLibrary.Contract;

namespace KakaSongGame
{
    public class GlobalConst
    {
        public const string GameIdentityName = "Carcassonne";
        /// <summary>
        /// Used as dictionary keys by the KaKaSongGame1 constructor, which casts each stored value
        /// directly to Int32.
        /// </summary>
        public const string PlayerPuppetCount_Config = "Player Puppets number";
        public const string PlayerWaitingTime_Config = "Player waiting time";

        public static OnlineGameLibrary.Contract.GameInfo GetGameInfo()
        {
            // A new GameInfo is built on each call, so callers never share or mutate one instance.
            var gameinfo = new OnlineGameLibrary.Contract.GameInfo
            {
                IdentityName = GameIdentityName,
                GameName = GameIdentityName,
                Description = "Carcassonne board game. We donot have its copyright.",
                GameClientComponentUri = "Carcassonne/",
                MinPlayerNumber = 1,
                MaxPlayerNumber = 100,
                GameConfigDefines = new List<GameConfigItemDefine>() 
                    {
                    new GameConfigItemDefine()
                        {ConfigName=PlayerPuppetCount_Config, ConfigValueType = typeof(Int32).ToString(),
                        DefaultValue="6", ConfigConstrant="required,", Description="how many puppets can player have"},
                    new GameConfigItemDefine()
                        {ConfigName=PlayerWaitingTime_Config, ConfigValueType = typeof(Int32).ToString(),
                            DefaultValue=10, ConfigConstrant="empty", Description="how much time allowed for player action (seconds)"}
                }
            };

            return gameinfo;
        }
    }
}
