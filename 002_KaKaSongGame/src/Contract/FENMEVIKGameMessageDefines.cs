/*
 * Declares the game's message types. Each one pairs a name under the inherited Namespace with the
 * payload type it carries. Requests carry a Card or an untyped object; responses carry the placed
 * CardInMap, a PuppetOperation, or an object for an invalid action.
 */
using OnlineGameLibrary.Contract;
using OnlineGameLibrary.MessageEx;

namespace KakaSongGame.Contract
{
    public class FENMEVIKGameMessageDefines : GameMessageDefines
    {
        public static readonly MessageDefine REQUEST_PUT_CARD =
            new MessageDefine(Namespace, "REQUEST_PUT_CARD", typeof(RalleRix.Logic.Card));
        public static readonly MessageDefine REQUEST_PUT_PUPPET =
            new MessageDefine(Namespace, "REQUEST_PUT_PUPPET", typeof(object));

        public static readonly MessageDefine RESPONSE_PUT_CARD =
            new MessageDefine(Namespace, "RESPONSE_PUT_CARD", typeof(RalleRix.Logic.CardInMap));
        public static readonly MessageDefine RESPONSE_PUT_PUPPET =
            new MessageDefine(Namespace, "RESPONSE_PUT_PUPPET", typeof(PuppetOperation));
        public static readonly MessageDefine RESPONSE_INVALID_ACTION =
            new MessageDefine(Namespace, "RESPONSE_INVALID_ACTION", typeof(object));
    }
}
