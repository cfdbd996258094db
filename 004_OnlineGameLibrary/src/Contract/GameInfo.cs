/*
 * Serializable description of one game type: its name, a description, a client component URI, the
 * list of configurable items, an identity name and the allowed player count range. All values sit
 * in plain backing fields with no validation or change notification, so MinPlayerNumber and
 * MaxPlayerNumber are not checked against each other here.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace OnlineGameLibrary.Contract
{
    [DataContract(Namespace = "http://gameservice")]
    public class GameInfo
    {
        private string gamename;

        [DataMember]
        public string GameName
        {
            get { return gamename; }
            set { gamename = value; }
        }

        private string _description;

        [DataMember]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        private string _gameclientcomponentUri;

        [DataMember]
        public string GameClientComponentUri
        {
            get { return _gameclientcomponentUri; }
            set { 
                _gameclientcomponentUri = value; }
        }

        /// <summary>
        /// Definitions of the settings a room of this game may carry; the empty constructor leaves
        /// this list null until it is assigned.
        /// </summary>
        private List<GameConfigItemDefine> _gameconfigdefines;

        [DataMember]
        public List<GameConfigItemDefine> GameConfigDefines
        {
            get { return _gameconfigdefines; }
            set { _gameconfigdefines = value; }
        }

        private string identityname;

        [DataMember]
        public string IdentityName
        {
            get { return identityname; }
            set { identityname = value; }
        }

        private int maxplayernumber;

        [DataMember]
        public int MaxPlayerNumber
        {
            get { return maxplayernumber; }
            set { maxplayernumber = value; }
        }

        private int minplayernumber;

        [DataMember]
        public int MinPlayerNumber
        {
            get { return minplayernumber; }
            set { minplayernumber = value; }
        }

        public GameInfo()
        {
        }
    }
}
