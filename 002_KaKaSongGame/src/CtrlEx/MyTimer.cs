/*
 * Runs actions after a delay by checking due times once per rendered frame: DelayExcute queues an
 * action with its due time, and the Rendering handler runs and removes each action whose time has
 * passed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace KaKaSongGame.CtrlEx
{
    public class MyTimer
    {
        static List<DelayAction> _delayactions;
        
        static MyTimer()
        {
            _delayactions = new List<DelayAction>();
            CompositionTarget.Rendering +=new EventHandler(CompositionTarget_Rendering);
        }

        public static void DelayExcute(TimeSpan ts, Action action)
        {
            _delayactions.Add(new DelayAction() { ExcutingTime = DateTime.Now.Add(ts), ExcutingAction = action });
        }
        static void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            var currenttime = DateTime.Now;
            // Walking backward keeps RemoveAt from shifting unvisited items; an action queued by a
            // running action is appended past i and waits for the next frame.
            for (int i = _delayactions.Count - 1; i >=0 ; i--)
            {
                if (_delayactions[i].ExcutingTime <= currenttime)
                {
                    _delayactions[i].ExcutingAction();
                    _delayactions.RemoveAt(i);
                }
            }
        }
    }

    public class DelayAction
    {
        public DateTime ExcutingTime { get; set; }
        public Action ExcutingAction { get; set; }
    }
}
