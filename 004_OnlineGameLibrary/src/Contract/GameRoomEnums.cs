/*
 * Declares the room states and player states that are exchanged with the game service as data
 * contracts. Each member is marked EnumMember, so it serializes by its name.
 */
using System.Runtime.Serialization;

namespace OnlineGameLibrary.Contract
{
    [DataContract(Namespace = "http://gameservice")]
    public enum GameState
    {
        [EnumMember]
        Begin,
        [EnumMember]
        Running,
        [EnumMember]
        End,
    }

    [DataContract(Namespace = "http://gameservice")]
    public enum PlayerState
    {
        [EnumMember]
        Leave,
        [EnumMember]
        Rebot,
        [EnumMember]
        Initializing,
        [EnumMember]
        Ready,
        [EnumMember]
        Play,
    }
}
