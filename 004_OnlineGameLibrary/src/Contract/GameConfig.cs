/*
 * Serializable per-game settings: GameIdentityName names the game they belong to, and ConfigDict
 * holds any number of named values of any type, keyed by string.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace OnlineGameLibrary.Contract
{
    [DataContract(Namespace = "http://gameservice")]
    public class GameConfig
    {
        public GameConfig()
        {
            // New instances start with an empty dictionary; DataContractSerializer does not run
            // constructors, so a deserialized instance gets the dictionary from the data.
            ConfigDict = new Dictionary<string, object>();
        }

        private string gameidentityname;

        [DataMember]
        public string GameIdentityName
        {
            get { return gameidentityname; }
            set { gameidentityname = value; }
        }

        private Dictionary<string, object> _configdict;

        [DataMember]
        public Dictionary<string, object> ConfigDict
        {
            get { return _configdict; }
            set { _configdict = value; }
        }
    }
}
