/*
 * Message definitions, each pairing an action name in the inherited Namespace with the type of
 * body it carries.
 */
using System;
using OnlineGameLibrary.Contract;
using OnlineGameLibrary.MessageEx;

namespace SampleGame {
    class SampleGameMessageDefines : GameMessageDefines {
        public static readonly MessageDefine REQUEST_ACTION = new MessageDefine(Namespace, "REQUEST_ACTION", typeof(Object));
        public static readonly MessageDefine RESPONSE_ACTION = new MessageDefine(Namespace, "RESPONSE_ACTION", typeof(SampleGameAction));
        /// <summary>
        /// Its action string is RESPONSE_PUT_CARD; the client matches on this define's Action, not
        /// on the field name.
        /// </summary>
        public static readonly MessageDefine GAME_RESULT = new MessageDefine(Namespace, "RESPONSE_PUT_CARD", typeof(SampleGameResult));

        public static readonly MessageDefine GAME_BEGIN = new MessageDefine(Namespace, "GAME_BEGIN", typeof(TimeSpan));

    }
}
