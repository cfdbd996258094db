/*
 * Names the two room fields, player and config, as a serializable enum under its own contract
 * namespace.
 */
using System.Runtime.Serialization;

namespace OnlineGameLibrary.Contract
{
    [DataContract(Namespace = "http://gameroom/messagecontract")]
    public enum GameRoomField
    {
        [EnumMember]
        Player,
        [EnumMember]
        Config,
    }
}
