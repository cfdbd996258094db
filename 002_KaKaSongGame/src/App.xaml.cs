using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Browser;
using KakaSongGame;
using KaKaSongGame.ViewModel;

namespace KaKaSongGame
{
    public partial class App : Application
    {

        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Runs the page standalone, with one local player, outside any game room.
            MainPage m = new MainPage();

            List<RalleRix.Logic.GamePlayer> plist = new List<RalleRix.Logic.GamePlayer>();
            plist.Add(new RalleRix.Logic.GamePlayer("player1", "player 1"));

            // "player1" matches the only player's ID. 5 and 10 seconds fill the puppet count and
            // waiting time. Messages sent are dropped by the empty callback.
            MainPageViewModel vm = new MainPageViewModel(plist, 
                "player1", 5, TimeSpan.FromSeconds(10), msg=> { });

            m.DataContext = vm;

            this.RootVisual = m;
        }

        private void Application_Exit(object sender, EventArgs e)
        {
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception to the browser.
            // Otherwise the Silverlight debugger will catch the error.
            if (!Debugger.IsAttached)
            {
                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                e.Handled = true;
                // Queued on the dispatcher so the report runs after this handler has returned.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            // Failures while reporting are swallowed so that reporting cannot raise a second
            // unhandled exception.
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes become single quotes and CRLF becomes a literal \n so the text
                // fits inside the double-quoted JavaScript string below.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n");

                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
