/*
 * Runs a staged waiting game in one window: a timer fills the progress bar one percent per tick,
 * each tick slower than the last, and at 25, 50 and 75 percent the large start button is
 * relabelled to offer a new action. That button's Text is the game state, and its click handler
 * branches on the exact strings, so any label change must be matched there. Each offered action
 * arms a two-second timer whose tick reveals a small side button, guarded by the *FirstTime flags.
 * The last quarter fills only by manual clicks, after which the start button reports the counted
 * seconds and closes the form.
 */
using System;
using System.Windows.Forms;
using System.Media;

namespace WaitingGame
{
    public class Form1 : Form
    {
        // Boolean constants
        private const bool SHOW_TIME = false, EXPONENTIAL = true;

        // Components
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer timerVariable;
        private System.Windows.Forms.ProgressBar progressBarProgress;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button buttonPlayMusic;
        private System.Windows.Forms.Button buttonPause;
        private System.Windows.Forms.Button buttonClick;
        private System.Windows.Forms.Timer timerMusic;
        private System.Windows.Forms.Timer timerPause;
        private System.Windows.Forms.Timer timerClick;
        private System.Windows.Forms.Timer timerSecondsWaited;
        private System.Windows.Forms.Label labelSeconds;
        private System.Media.SoundPlayer troll;
        /// <summary>
        /// Starts true, so the music button's first click stops playback and the next one starts
        /// the loop again.
        /// </summary>
        private bool playTroll = true;
        /// <summary>
        /// Starts true, so the first click of the Pause button, which timerPause_Tick reveals
        /// already labelled Resume, restarts the progress timer.
        /// </summary>
        private bool paused = true;
        /// <summary>
        /// Each flag is set when its stage is offered and cleared by its two-second tick or by a
        /// later stage; a tick handler checks the other flags to decide whether it may still
        /// relabel the start button.
        /// </summary>
        private bool musicFirstTime = false, pauseFirstTime = false, clickFirstTime = false;
        /// <summary>
        /// clicksReq is the number of clicks the next percent costs; it grows by 3 each time a
        /// percent is earned.
        /// </summary>
        private int clicks = 0, clicksReq = 1, seconds = 0;


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        public Form1()
        {
            // Initialize components & sound.
            InitializeComponent();
            troll = new System.Media.SoundPlayer(Properties.Resources.trollSong);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerVariable = new System.Windows.Forms.Timer(this.components);
            this.progressBarProgress = new System.Windows.Forms.ProgressBar();
            this.labelTitle = new System.Windows.Forms.Label();
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonPlayMusic = new System.Windows.Forms.Button();
            this.buttonPause = new System.Windows.Forms.Button();
            this.buttonClick = new System.Windows.Forms.Button();
            this.timerMusic = new System.Windows.Forms.Timer(this.components);
            this.timerPause = new System.Windows.Forms.Timer(this.components);
            this.timerClick = new System.Windows.Forms.Timer(this.components);
            this.timerSecondsWaited = new System.Windows.Forms.Timer(this.components);
            this.labelSeconds = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // timerVariable
            // 
            this.timerVariable.Tick += new System.EventHandler(this.timerVariable_Tick);
            // 
            // progressBarProgress
            // 
            this.progressBarProgress.Location = new System.Drawing.Point(13, 200);
            this.progressBarProgress.Name = "progressBarProgress";
            this.progressBarProgress.Size = new System.Drawing.Size(259, 50);
            this.progressBarProgress.TabIndex = 0;
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("Garamond", 22F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(13, 13);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(257, 34);
            this.labelTitle.TabIndex = 1;
            this.labelTitle.Text = "The Waiting Game";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // buttonStart
            // 
            this.buttonStart.Location = new System.Drawing.Point(12, 109);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(260, 63);
            this.buttonStart.TabIndex = 4;
            this.buttonStart.Text = "Start Waiting";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // buttonPlayMusic
            // 
            this.buttonPlayMusic.Location = new System.Drawing.Point(13, 80);
            this.buttonPlayMusic.Name = "buttonPlayMusic";
            this.buttonPlayMusic.Size = new System.Drawing.Size(75, 23);
            this.buttonPlayMusic.TabIndex = 5;
            this.buttonPlayMusic.Text = "Music";
            this.buttonPlayMusic.UseVisualStyleBackColor = true;
            this.buttonPlayMusic.Visible = false;
            this.buttonPlayMusic.Click += new System.EventHandler(this.buttonPlayMusic_Click);
            // 
            // buttonPause
            // 
            this.buttonPause.Location = new System.Drawing.Point(105, 80);
            this.buttonPause.Name = "buttonPause";
            this.buttonPause.Size = new System.Drawing.Size(75, 23);
            this.buttonPause.TabIndex = 6;
            this.buttonPause.Text = "Pause";
            this.buttonPause.UseVisualStyleBackColor = true;
            this.buttonPause.Visible = false;
            this.buttonPause.Click += new System.EventHandler(this.buttonPause_Click);
            // 
            // buttonClick
            // 
            this.buttonClick.Location = new System.Drawing.Point(197, 80);
            this.buttonClick.Name = "buttonClick";
            this.buttonClick.Size = new System.Drawing.Size(75, 23);
            this.buttonClick.TabIndex = 7;
            this.buttonClick.Text = "Click";
            this.buttonClick.UseVisualStyleBackColor = true;
            this.buttonClick.Visible = false;
            this.buttonClick.Click += new System.EventHandler(this.buttonClick_Click);
            // 
            // timerMusic
            // 
            this.timerMusic.Interval = 2000;
            this.timerMusic.Tick += new System.EventHandler(this.timerMusic_Tick);
            // 
            // timerPause
            // 
            this.timerPause.Interval = 2000;
            this.timerPause.Tick += new System.EventHandler(this.timerPause_Tick);
            // 
            // timerClick
            // 
            this.timerClick.Interval = 2000;
            this.timerClick.Tick += new System.EventHandler(this.timerClick_Tick);
            // 
            // timerSecondsWaited
            // 
            this.timerSecondsWaited.Interval = 1000;
            this.timerSecondsWaited.Tick += new System.EventHandler(this.timerSecondsWaited_Tick);
            // 
            // labelSeconds
            // 
            this.labelSeconds.AutoSize = true;
            this.labelSeconds.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelSeconds.Location = new System.Drawing.Point(271, 0);
            this.labelSeconds.Name = "labelSeconds";
            this.labelSeconds.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.labelSeconds.Size = new System.Drawing.Size(13, 13);
            this.labelSeconds.TabIndex = 8;
            this.labelSeconds.Text = "0";
            this.labelSeconds.Visible = false;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.labelSeconds);
            this.Controls.Add(this.buttonClick);
            this.Controls.Add(this.buttonPause);
            this.Controls.Add(this.buttonPlayMusic);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.progressBarProgress);
            this.Name = "Form1";
            this.Text = "The Waiting Game";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region Button Handlers
        private void buttonStart_Click(object sender, EventArgs e)
        {
            // The seconds counter starts with the first click of this button.
            timerSecondsWaited.Enabled = true;
            // The current label selects the action, so these strings must stay identical to the
            // ones set in the tick handlers.
            if (buttonStart.Text == "Start Waiting")
            {
                // The button stays disabled until timerVariable_Tick relabels and re-enables it at
                // 25 percent.
                buttonStart.Enabled = false;
                buttonStart.Text = "Stop Waiting";
                timerVariable.Enabled = true;
            }
            else if (buttonStart.Text == "Play Music")
            {
                troll.PlayLooping();
                buttonStart.Text = "Trololol";
                buttonStart.Enabled = false;
                timerMusic.Enabled = true;
            }
            else if (buttonStart.Text == "Pause Waiting")
            {
                buttonStart.Text = "Paused";
                buttonStart.Enabled = false;
                // Progress stays stopped even after timerPause fires; only the Resume click in
                // buttonPause_Click restarts it.
                timerVariable.Enabled = false;
                timerPause.Enabled = true;
            }
            else if (buttonStart.Text == "Start Clicking")
            {
                buttonStart.Text = "Stop Waiting";
                buttonStart.Enabled = false;
                timerClick.Enabled = true;
            }
            else if (buttonStart.Text == "Stop Waiting")
            {
                MessageBox.Show("You spent " + seconds + " seconds waiting.");
                this.Close();
            }
        }

        private void buttonPlayMusic_Click(object sender, EventArgs e)
        {
            playTroll = !playTroll;
            if (playTroll)
            {
                troll.PlayLooping();
            }
            else
            {
                troll.Stop();
            }
        }

        private void buttonPause_Click(object sender, EventArgs e)
        {
            if (paused)
            {
                buttonPause.Text = "Pause";
                // No restart at 75 or above, because that range belongs to the clicking stage,
                // where only buttonClick_Click advances the bar.
                if (progressBarProgress.Value != 99 && progressBarProgress.Value < 75)
                {
                    timerVariable.Enabled = true;
                }
                paused = false;
            }
            else
            {
                buttonPause.Text = "Resume";
                timerVariable.Enabled = false;
                paused = true;
            }
        }

        private void buttonClick_Click(object sender, EventArgs e)
        {
            clicks++;
            // The n-th percent costs 1 + 3(n-1) clicks, so 1, 4, 7 and so on; the 25 percents from
            // 75 to 100 take 925 clicks in total.
            if (clicks == clicksReq)
            {
                clicks = 0;
                clicksReq += 3;
                progressBarProgress.Increment(1);
            }

            // Only a full bar re-enables the start button, whose Stop Waiting branch then ends the
            // game.
            if (progressBarProgress.Value == 100)
            {
                buttonStart.Enabled = true;
                buttonStart.Text = "Stop Waiting";
            }
        }
        #endregion

        #region Timer Handlers
        private void timerVariable_Tick(object sender, EventArgs e)
        {
            // Once the progress bar is full, you're done waiting. Disable the timer.
            if (progressBarProgress.Value != 100)
            {
                progressBarProgress.Increment(1);
                // The cast truncates, so starting from 100 ms the interval goes 110, 121, 133,
                // 146, and each percent takes longer than the last.
                if (EXPONENTIAL)
                {
                    // Increase waiting time exponentially.
                    timerVariable.Interval = (int)(timerVariable.Interval * 1.1);
                }
                // Offer music once 25% is reached.
                if (progressBarProgress.Value == 25)
                {
                    buttonStart.Text = "Play Music";
                    buttonStart.Enabled = true;
                    musicFirstTime = true;
                }
                // Offer pausing once 50% is reached.
                else if (progressBarProgress.Value == 50)
                {
                    buttonStart.Text = "Pause Waiting";
                    buttonStart.Enabled = true;
                    pauseFirstTime = true;
                    musicFirstTime = false;
                    if (!buttonPlayMusic.Visible)
                    {
                        buttonPlayMusic.Visible = true;
                    }
                }
                // Offer clicking once 75% is reached.
                else if (progressBarProgress.Value >= 75)
                {
                    buttonStart.Text = "Start Clicking";
                    buttonStart.Enabled = true;
                    buttonPause.Enabled = false;
                    // Stopping the timer here means the bar never moves past 75 on its own; the
                    // rest comes from the Click button.
                    timerVariable.Enabled = false;
                    clickFirstTime = true;
                    pauseFirstTime = false;
                    musicFirstTime = false;
                    if (!buttonPause.Visible) 
                    {
                        buttonPause.Visible = true;
                    }
                }
            }
            else
            {
                // This branch runs only when a tick finds the bar already full.
                timerVariable.Enabled = false;
                buttonStart.Enabled = true;
            }
        }

        private void timerMusic_Tick(object sender, EventArgs e)
        {
            timerMusic.Enabled = false;
            musicFirstTime = false;
            // If the bar reached 50 during the two seconds, pauseFirstTime is set and this tick
            // leaves the Pause Waiting label alone.
            if (!(pauseFirstTime || clickFirstTime))
            {
                buttonStart.Text = "Stop Waiting";
                buttonStart.Enabled = false;
                buttonPlayMusic.Visible = true;
            }
        }

        private void timerPause_Tick(object sender, EventArgs e)
        {
            timerPause.Enabled = false;
            pauseFirstTime = false;
            // Relabels the start button to a disabled Stop Waiting only while no other stage has
            // been offered in the meantime.
            if (!(musicFirstTime || clickFirstTime))
            {
                buttonPause.Text = "Resume";
                buttonPause.Visible = true;
                buttonStart.Text = "Stop Waiting";
                buttonStart.Enabled = false;
            }
        }

        private void timerClick_Tick(object sender, EventArgs e)
        {
            timerClick.Enabled = false;
            clickFirstTime = false;
            // Once the Click button appears, the start button stays disabled until
            // buttonClick_Click fills the bar.
            if (!(musicFirstTime || pauseFirstTime))
            {
                buttonClick.Visible = true;
                buttonStart.Text = "Keep Clicking Until You Reach 100%";
                buttonStart.Enabled = false;
            }
        }

        private void timerSecondsWaited_Tick(object sender, EventArgs e)
        {
            seconds++;
            labelSeconds.Text = "" + seconds;
        }
        #endregion
    }
}
