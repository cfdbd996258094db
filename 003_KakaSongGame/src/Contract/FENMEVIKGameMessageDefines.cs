/*
 * Declares the message types of one turn. The game sends a request carrying the drawn card, or no
 * body for a puppet, and the current player answers with a placement. The game then echoes an
 * accepted answer, or a null body, under the same response define.
 */
using OnlineGameLibrary.MessageEx;
using OnlineGameLibrary.Contract;

using RalleRix.Logic;

namespace KakaSongGame.Contract
{
    public class FENMEVIKGameMessageDefines : GameMessageDefines
    {
        public static readonly MessageDefine REQUEST_PUT_CARD
            = new MessageDefine(Namespace, "REQUEST_PUT_CARD", typeof(Card));
        public static readonly MessageDefine REQUEST_PUT_PUPPET
            = new MessageDefine(Namespace, "REQUEST_PUT_PUPPET", typeof(object));
        public static readonly MessageDefine RESPONSE_PUT_CARD
            = new MessageDefine(Namespace, "RESPONSE_PUT_CARD", typeof(CardInMap));
        public static readonly MessageDefine RESPONSE_PUT_PUPPET
            = new MessageDefine(Namespace, "RESPONSE_PUT_PUPPET", typeof(PuppetOperation));

        public static readonly MessageDefine RESPONSE_INVALID_ACTION
            = new MessageDefine(Namespace, "RESPONSE_INVALID_ACTION", typeof(object));
    }
}
