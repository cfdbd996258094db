/*
 * Shows a whole-second countdown in tb1 and runs a stored callback at most once per start.
 * ActiveTimer plays the show and pulse storyboards, starts a one-second DispatcherTimer and keeps
 * the callback. Each tick counts down; at zero it stops, hides itself and runs the callback.
 * DeactiveTimer stops early and runs the callback only when asked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace KaKaSongGame
{
    public partial class ActionTimer : UserControl
    {

        /// <summary>
        /// Runs on the UI thread, so the tick handler can update tb1 and the storyboards directly.
        /// </summary>
        DispatcherTimer _timer;
        int secremain;

        public ActionTimer()
        {
            InitializeComponent();
            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromSeconds(1.0);
            _timer.Tick += new EventHandler(_timer_Tick);
        }

        Action _oncomplted;

        void _timer_Tick(object sender, EventArgs e)
        {
            secremain--;
            tb1.Text = secremain.ToString();
            if (secremain == 0)
            {
                sb1.Stop();
                _timer.Stop();
                actiontimerhidesb1.Begin();
                if(_oncomplted!=null)
                {
                    _oncomplted();
                    // Cleared after running, so a later DeactiveTimer(true) cannot run the same
                    // callback again.
                    _oncomplted = null;
                }
            }
        }

        public void ActiveTimer(TimeSpan secs,Action oncompleted = null )
        {
            // A callback still pending from an earlier start runs here before the new one replaces
            // it.
            if (_oncomplted != null)
                _oncomplted();
            sb1.Begin();
            actiontimershowsb1.Begin();
            _timer.Start();
            // Fractional seconds are truncated; 2.9 seconds starts the count at 2.
            secremain = (int)secs.TotalSeconds;
            tb1.Text = secremain.ToString();
            _oncomplted = oncompleted;
        }

        public void DeactiveTimer(bool trigger)
        {
            if (trigger&&_oncomplted != null)
            {
                _oncomplted();
            }
            actiontimerhidesb1.Begin();
            _timer.Stop();
            _oncomplted = null;
        }
    }
}
