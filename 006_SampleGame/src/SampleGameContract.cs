/*
 * Declares what the rock-paper-scissors server and its players exchange: four message definitions,
 * the set of hand choices and the per-round result record. Each definition pairs a name under the
 * inherited Namespace with the body type it carries.
 */
using System;
using OnlineGameLibrary.MessageEx;
using OnlineGameLibrary.Contract;
using System.ServiceModel.Channels;
using OnlineGameLibrary.Game;



namespace SampleGame
{
    internal class SampleGameMessageDefines : OnlineGameLibrary.Contract.GameMessageDefines
    {
        public static readonly MessageDefine REQUEST_ACTION = new MessageDefine(Namespace, "REQUEST_ACTION", typeof(object));
        public static readonly MessageDefine RESPONSE_ACTION = new MessageDefine(Namespace, "RESPONSE_ACTION", typeof(SampleGameAction));
        public static readonly MessageDefine GAME_RESULT = new MessageDefine(Namespace, "RESPONSE_PUT_CARD", typeof(SampleGameResult));
        public static readonly MessageDefine GAME_BEGIN = new MessageDefine(Namespace, "GAME_BEGIN", typeof(TimeSpan));
    }
    



    public enum SampleGameAction
    {
        /// <summary>
        /// None is 0, and Rock, Paper and Scissors follow as 1, 2 and 3. The server's winner check
        /// subtracts these values, so reordering members changes who wins.
        /// </summary>
        None=0,
        Rock,//石头
        Paper,//布
        Scissors,//剪刀
    }


    public class SampleGameResult
    {
        public SampleGameAction PlayerAAction { get; set; }
        public SampleGameAction PlayerBAction { get; set; }
        public string Result { get; set; }
        public int Round { get; set; }
    }

}
