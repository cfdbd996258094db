/*
 * Holds a player's identity and the counters the game updates, and raises PropertyChanged so a
 * bound view can refresh. The setters are internal, so only code in this assembly, such as region
 * ownership and scoring, changes the values.
 */
using System.ComponentModel;

namespace RalleRix.Logic
{
    public class GamePlayer : INotifyPropertyChanged
    {
        
        public GamePlayer(string playerid, string playername)
        {
            this.ID = playerid;
            this.Name = playername;
        }
        public event PropertyChangedEventHandler PropertyChanged;

        void onPropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }
        public string ID { get; internal set; }
        public string Name { get; internal set; }
        /// <summary>
        /// Incremented when the player claims a region, and decremented when a road merge displaces
        /// their claim.
        /// </summary>
        int ownedregioncount;
        public int OwnedRegionCount
        {
            get { return ownedregioncount; }
            internal set
            {
                // An event is raised only on an actual change, so assigning the same count, for
                // example adding zero points, sends no notification.
                if (ownedregioncount != value)
                {
                    ownedregioncount = value;
                    onPropertyChanged("OwnedRegionCount");
                }
            }
        }
        int puppetremain;
        public int PuppetRemain
        {
            get { return puppetremain; }
            internal set
            {
                if (puppetremain != value)
                {
                    puppetremain = value;
                    onPropertyChanged("PuppetRemain");
                }
            }
        }
        int score;
        public int Score
        {
            get { return score; }
            internal set
            {
                if (score != value)
                {
                    score = value;
                    onPropertyChanged("Score");
                }
            }
        }
    }
}
