/*
 * Lists the ways a finished game can be reported, as a data contract serialized by member name.
 */
using System.Runtime.Serialization;

namespace OnlineGameLibrary.Game
{
    [DataContract(Namespace = "http://gameservice")]
    public enum GameResult
    {
        [EnumMember]
        Completed,
        [EnumMember]
        Error,
        [EnumMember]
        Terminated,
        [EnumMember]
        Void,
        [EnumMember]
        GameDone,
    }
}
