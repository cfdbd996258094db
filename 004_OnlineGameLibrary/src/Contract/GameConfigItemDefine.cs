/*
 * Describes one configurable game setting for the game service as a serializable data contract:
 * its name, description, constraint text, value type name and default value, which is typed Object
 * so any kind of value can be carried.
 */
using System;
using System.Runtime.Serialization;

namespace OnlineGameLibrary.Contract
{
    [DataContract(Namespace = "http://gameservice")]
    public class GameConfigItemDefine
    {
        [DataMember]
        public string ConfigName { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string ConfigConstrant { get; set; }
        [DataMember]
        public string ConfigValueType { get; set; }
        [DataMember]
        public Object DefaultValue { get; set; }
    }
}
