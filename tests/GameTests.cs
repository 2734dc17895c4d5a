/*
 * Checks the waiting game's form stage by stage, with real time replaced by direct calls. Each
 * fact gets a fresh Form1 that the constructor shows and Dispose frees. Tests press buttons with
 * PerformClick and call private timer tick handlers through reflection. The helpers look up
 * controls by name in form.Controls and look up timers and handlers by private member name, so
 * renaming any of these in Form1 breaks the tests only at run time. FillTo and StartClicking bring
 * the bar to the 25, 50, 75 and 100 boundaries, where the facts assert button text, enablement,
 * visibility and timer state.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WaitingGame.Tests
{
    /// <summary>
    /// Drives Form1 as Program creates it: buttons are pressed with PerformClick, and a timer's tick is
    /// raised by invoking the form's own handler, since the real intervals take minutes.
    /// </summary>
    public class GameTests : IDisposable
    {
        /// <summary>
        /// xunit builds a new GameTests for every fact, so each test starts from a brand new form
        /// with the bar at zero.
        /// </summary>
        private readonly Form1 form = new Form1();

        public GameTests()
        {
            // Showing the form matters because a child control's Visible reads false while its
            // parent form is hidden, and several facts assert Visible.
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        private Button Button(string name)
        {
            // Only direct children are searched; an unknown name yields null, and the test then
            // fails at the first member access rather than here.
            return (Button)form.Controls[name];
        }

        private int Bar
        {
            get { return ((ProgressBar)form.Controls["progressBarProgress"]).Value; }
        }

        private Timer Timer(string name)
        {
            // Timers are components rather than controls, so they are read from Form1's private
            // instance fields; an unknown name makes GetField return null and GetValue throw.
            return (Timer)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private void Tick(string timer)
        {
            // Handler names are the timer field name plus _Tick, for example timerVariable becomes
            // timerVariable_Tick.
            Raise(timer + "_Tick");
        }

        private void Raise(string handler)
        {
            // The handler receives a null sender, so this only works for handlers that ignore the
            // sender.
            typeof(Form1).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { null, EventArgs.Empty });
        }

        private void FillTo(int value)
        {
            // Each tick is expected to add one to the bar, so reaching 75 from 0 takes 75 calls;
            // if ticks stop raising the bar below value, this loop never ends.
            while (Bar < value)
            {
                Tick("timerVariable");
            }
        }

        private void StartClicking()
        {
            // Starts waiting, fills to 75, accepts the Start Clicking prompt and ticks the click
            // stage timer, leaving the bar at 75 with the click button showing.
            Button("buttonStart").PerformClick();
            FillTo(75);
            Button("buttonStart").PerformClick();
            Tick("timerClick");
        }

        [Fact]
        public void StartShowsTitleAndStartButton()
        {
            Assert.Equal("The Waiting Game", form.Text);
            Assert.Equal("The Waiting Game", form.Controls["labelTitle"].Text);
            Assert.Equal("Start Waiting", Button("buttonStart").Text);
            Assert.True(Button("buttonStart").Enabled);
            Assert.Equal(0, Bar);
        }

        [Fact]
        public void StartWaitingFillsTheBarEverSlower()
        {
            // One press is expected to start both the filling timer and the seconds counter and to
            // grey the button until a stage prompt appears.
            Button("buttonStart").PerformClick();
            Assert.Equal("Stop Waiting", Button("buttonStart").Text);
            Assert.False(Button("buttonStart").Enabled);
            Assert.True(Timer("timerVariable").Enabled);
            Assert.True(Timer("timerSecondsWaited").Enabled);

            int interval = Timer("timerVariable").Interval;
            Tick("timerVariable");
            Assert.Equal(1, Bar);
            Assert.True(Timer("timerVariable").Interval > interval);
        }

        [Fact]
        public void PlayMusicAtQuarterShowsMusicButton()
        {
            Button("buttonStart").PerformClick();
            FillTo(25);
            Assert.Equal("Play Music", Button("buttonStart").Text);

            Button("buttonStart").PerformClick();
            Assert.Equal("Trololol", Button("buttonStart").Text);
            Tick("timerMusic");
            Assert.True(Button("buttonPlayMusic").Visible);
            Assert.Equal("Stop Waiting", Button("buttonStart").Text);
            Assert.False(Button("buttonStart").Enabled);
        }

        [Fact]
        public void PauseAtHalfStopsAndResumesFilling()
        {
            Button("buttonStart").PerformClick();
            FillTo(50);
            Assert.Equal("Pause Waiting", Button("buttonStart").Text);
            Assert.True(Button("buttonPlayMusic").Visible);

            Button("buttonStart").PerformClick();
            Assert.Equal("Paused", Button("buttonStart").Text);
            Assert.False(Timer("timerVariable").Enabled);
            Tick("timerPause");
            Assert.True(Button("buttonPause").Visible);
            Assert.Equal("Resume", Button("buttonPause").Text);

            Button("buttonPause").PerformClick();
            Assert.Equal("Pause", Button("buttonPause").Text);
            Assert.True(Timer("timerVariable").Enabled);
            Button("buttonPause").PerformClick();
            Assert.Equal("Resume", Button("buttonPause").Text);
            Assert.False(Timer("timerVariable").Enabled);
        }

        [Fact]
        public void ClickingFromThreeQuartersToFull()
        {
            Button("buttonStart").PerformClick();
            FillTo(75);
            Assert.Equal("Start Clicking", Button("buttonStart").Text);
            Assert.False(Timer("timerVariable").Enabled);

            Button("buttonStart").PerformClick();
            Tick("timerClick");
            Assert.True(Button("buttonClick").Visible);
            Assert.Equal("Keep Clicking Until You Reach 100%", Button("buttonStart").Text);

            // The first 924 clicks from 75 only reach 99 and leave Start disabled; the 925th click
            // reaches 100 and re-enables Start as Stop Waiting.
            for (int i = 0; i < 924; i++)
            {
                Button("buttonClick").PerformClick();
            }
            Assert.Equal(99, Bar);
            Assert.False(Button("buttonStart").Enabled);
            Button("buttonClick").PerformClick();
            Assert.Equal(100, Bar);
            Assert.Equal("Stop Waiting", Button("buttonStart").Text);
            Assert.True(Button("buttonStart").Enabled);
        }

        [Fact]
        public void FinishShowsSecondsWaitedAndCloses()
        {
            StartClicking();
            for (int i = 0; i < 925; i++)
            {
                Button("buttonClick").PerformClick();
            }
            // Two ticks of the seconds counter produce the 2 in the expected message.
            Tick("timerSecondsWaited");
            Tick("timerSecondsWaited");

            // The message box is modal: a timer on this thread reads and dismisses it.
            string message = null;
            // The timer must be started before the click, because PerformClick blocks inside the
            // modal box and this timer only fires from the box's own message loop.
            var dismiss = new Timer { Interval = 200 };
            dismiss.Tick += (sender, e) =>
            {
                foreach (Form open in Application.OpenForms)
                {
                    // Any open form other than the game form is taken to be the message box.
                    if (open != form)
                    {
                        // Mono's message box keeps its text in this field.
                        message = (string)open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open);
                        dismiss.Stop();
                        open.Close();
                        return;
                    }
                }
            };
            dismiss.Start();
            // This call returns only after the box is closed, and the form is then expected to
            // have disposed itself.
            Button("buttonStart").PerformClick();
            dismiss.Dispose();

            Assert.Equal("You spent 2 seconds waiting.", message);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void StaleStageTickKeepsLaterPrompt()
        {
            Button("buttonStart").PerformClick();
            FillTo(25);
            // The music prompt is accepted and the bar filled to 50 before the music timer ticks,
            // so that late tick must not overwrite the pause prompt.
            Button("buttonStart").PerformClick();
            FillTo(50);
            Tick("timerMusic");
            Assert.Equal("Pause Waiting", Button("buttonStart").Text);
            Assert.True(Button("buttonStart").Enabled);

            Button("buttonStart").PerformClick();
            FillTo(75);
            // A pause tick arriving after the bar reached 75 must likewise leave the Start
            // Clicking prompt in place.
            Tick("timerPause");
            Assert.Equal("Start Clicking", Button("buttonStart").Text);
            Assert.True(Button("buttonStart").Enabled);
        }

        [Fact]
        public void ResumeDoesNotRestartFillingAtThreeQuarters()
        {
            Button("buttonStart").PerformClick();
            FillTo(75);
            // The pause button is greyed from 75 on, so its handler is raised directly.
            Raise("buttonPause_Click");
            // Resuming at 75 switches the label back but must not restart filling.
            Assert.Equal("Pause", Button("buttonPause").Text);
            Assert.False(Timer("timerVariable").Enabled);
        }

        [Fact]
        public void TooFewClicksDoNotMoveTheBar()
        {
            StartClicking();
            // The first click moves the bar to 76, the next three leave it there, and the fifth
            // reaches 77.
            Button("buttonClick").PerformClick();
            Assert.Equal(76, Bar);
            Button("buttonClick").PerformClick();
            Button("buttonClick").PerformClick();
            Button("buttonClick").PerformClick();
            Assert.Equal(76, Bar);
            Button("buttonClick").PerformClick();
            Assert.Equal(77, Bar);
        }
    }
}
