/*
 * A user control that shows a running engine launcher's log lines and progress, and lets the user
 * halt it, suspend or resume it, and change its process priority while it is suspended.
 * AttachEngineRun shuts down any previous launcher, registers LogMessageCB and StatusCB as
 * callbacks, clears the display and starts the new one; DetachEngineRun clears the display and
 * unregisters the callbacks. The callbacks marshal every control update onto the UI thread with
 * Invoke. Status changes toggle the buttons and raise RunEngineFinished at the end, while progress
 * lines are dispatched by a six-letter tag prefix. Help ID requests go to an optional external
 * provider.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace LANNOLOR.SetupEditorEx.Gui
{
    public partial class LannolorSeRunLogView : UserControl, IHelpProvider
	{
        /// <summary>
        /// Occurs after the run has completed.
        /// </summary>
        public event EventHandler<EventArgs> RunEngineFinished;

        /// <summary>
        /// Gets or sets the Engine Launcher
        /// </summary>
        public LannolorEngineSimpleLauncher EngLauncher { get; private set; }

        /// <summary>
        /// Gets or sets the provider of external help.
        /// </summary>
        [ Bindable(false),
          Browsable(false),
          DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
        public IHelpProvider HelpProvider { get; set; }
        /// <summary>
        /// With no external provider, returns false and leaves helpID unchanged; otherwise the
        /// provider's answer and ID are passed through.
        /// </summary>
        bool IHelpProvider.GetHelpID(Control ctrl, ref int helpID)
        {
            if (this.HelpProvider == null)
                return false;
            return this.HelpProvider.GetHelpID(ctrl, ref helpID);
        }
        
		public LannolorSeRunLogView()
		{
			InitializeComponent();

			// No help provider until a caller assigns one.
			this.HelpProvider = null;
		}

        public void AttachEngineRun(LannolorEngineSimpleLauncher launcher)
        {
            // A null launcher is ignored, and any current launcher stays attached.
            if (launcher == null) return;

            // check if previous with another Launcher
            if (this.EngLauncher != null)
            {
                // The previous launcher is ended and its monitor stopped before being replaced, so
                // two launchers never report into this view at once.
                this.EngLauncher.End(false);
                this.EngLauncher.StopMonitor();
            }

            // cpawn new Launcher
            this.EngLauncher = launcher;
            // Callbacks are wired and the display reset before Start, so output from the new run
            // lands on cleared controls.
            this.EngLauncher.EngineRTInfoCB = new LannolorEngineSimpleLauncher.EngineRTInfoCBDelegate(LogMessageCB);
            this.EngLauncher.EngineStatusCB = new LannolorEngineSimpleLauncher.EngineStatusCBDelegate(StatusCB);
            ResetControls();
            this.EngLauncher.Start ();
        }
 
        public void DetachEngineRun()
        {
            // Does nothing when no launcher is attached. EngLauncher keeps its reference
            // afterwards, so a later AttachEngineRun still calls End and StopMonitor on it.
            if (this.EngLauncher == null) return;

            /* reset GUI */
            ResetControls();

            // Must stop monitor thread and remove EngineRTInfoCB delegate 
            // before reconnect and start the new EngLauncher.
            this.EngLauncher.StopMonitor();
            // Once both delegates are cleared, the launcher no longer refers to this view's
            // handlers.
            this.EngLauncher.EngineRTInfoCB = null;
            this.EngLauncher.EngineStatusCB = null;
        }

        // Used for callback to let ui setup after modeler is started up and ended.
        public void StatusCB(LannolorEngineSimpleLauncher.EngineStatusType type)
        {
            // Invoke runs each block synchronously on the UI thread, so the launcher's calling
            // thread waits until the controls are updated.
            switch (type)
            {
                case LannolorEngineSimpleLauncher.EngineStatusType.SimStart:
                    this.Invoke((MethodInvoker)delegate
                    {
                        buttonHalt.Enabled = true;
                        buttonSuspendResume.Enabled = true;
                        TrackBarCPUPriority.Enabled = false;
                        // Shows the launcher's current priority; TrackBar throws if the value lies
                        // outside its 1 to 6 range.
                        TrackBarCPUPriority.Value = this.EngLauncher.PrcPriority;
                        this.buttonHalt.BackColor = System.Drawing.Color.Red;
                        this.buttonSuspendResume.BackColor = System.Drawing.Color.Yellow;
                    });
                    break;
                case LannolorEngineSimpleLauncher.EngineStatusType.SimEnd:
                    // RunEngineFinished is raised inside this UI-thread block, so subscribers may
                    // touch controls directly.
                    this.Invoke((MethodInvoker)delegate
                    {
                        // Fills the bar to its Maximum of 1000 regardless of the last reported
                        // progress.
                        this.progressBarLog.Value = this.progressBarLog.Maximum;
                        this.buttonHalt.Enabled = false;
                        this.buttonSuspendResume.Enabled = false;
                        this.TrackBarCPUPriority.Enabled = false;
                        this.buttonHalt.BackColor = System.Drawing.Color.DarkGray;
                        this.buttonSuspendResume.BackColor = System.Drawing.Color.LightGray;

                        // Should not clean up nor disconnect from results. This will give a red X and error in the run log.

                        if (RunEngineFinished != null)
                            RunEngineFinished(this, new EventArgs());

                    });
                    break;
                default:
                    break;
            }
        }

		/// <summary>
		/// Handle External Info Message from Simulation Engine.
		/// </summary>
        public void LogMessageCB(LannolorEngineSimpleLauncher.EngineRTInfoType type, string[] sa)
		{
            // Event types other than these two are ignored.
            switch (type)
            {
                case LannolorEngineSimpleLauncher.EngineRTInfoType.LogUpdate:
                    // Response to log out information
                    this.listBoxLog.Invoke((Action)delegate
                    {
                        listBoxLog.Items.AddRange(sa);
                        // Scrolls so the newest appended line is visible.
                        listBoxLog.TopIndex = listBoxLog.Items.Count - 1;
                    });
                    break;

                case LannolorEngineSimpleLauncher.EngineRTInfoType.ProgreUpdate:
                    // Response to simple progress information
                    this.Invoke((Action)delegate
                    {
                        foreach (string s in sa)
                        {
                            // Each entry is a six-letter tag, one separator character at index 6,
                            // then a payload from index 7; Length > 7 needs at least one payload
                            // character. For example, "COMSPD 1.5" puts "1.5" in the speed box.
                            // TIMLFT, STALBL, MESLBL and unknown tags are skipped.
                            if (s.Length > 7 && s.StartsWith("STATUS"))
                            {
                                // Response to simple run time information
                                textBoxTime.Text = s.Substring(7).Trim();
                            }
                            else if (s.Length > 7 && s.StartsWith("COMSPD"))
                            {
                                textBoxSpeed.Text = s.Substring(7).Trim();
                            }
                            else if (s.Length > 7 && s.StartsWith("PROGRE"))
                            {
                                // The payload is not trimmed, but Convert.ToInt32 accepts
                                // surrounding whitespace; "PROGRE 250" sets 250 of 1000. Values
                                // outside 0 to 1000 make the ProgressBar throw.
                                progressBarLog.Value = System.Convert.ToInt32(s.Substring(7));
                            }
                            else if (s.Length > 7 && s.StartsWith("TIMLFT"))
                            {
                            }
                            else if (s.Length > 7 && s.StartsWith("STALBL"))
                            {
                            }
                            else if (s.Length > 7 && s.StartsWith("MESSAG"))
                            {
                                    textBoxMessage.Text = s.Substring(7).Trim();
                            }
                            else if (s.Length > 7 && s.StartsWith("MESLBL"))
                            {
                            }
                            else if (s.Length > 7 && s.StartsWith("SIGNAL"))
                            {
                                string signalName = s.Substring(7).Trim();
                                // Matches on prefix; the modal box blocks the UI thread, and
                                // through Invoke the calling thread too, until it is dismissed.
                                if (signalName.StartsWith("AutoCalibrationEnd"))
                                {
                                    // Display modal message box about ending End
                                    System.Windows.Forms.MessageBox.Show(Properties.Resources.LannolorEngineSimpleLauncher_AutoCalibrationEnd,
                                                                         Properties.Resources.LannolorEngineSimpleLauncher_AutocalibrationComplete,
                                                                         System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                                }
                            }
                        }
                    });
                    break;
            }
        }

		/// <summary>
		/// Resets the slider to 1 without touching its tooltip, so that text may still describe an
		/// earlier priority.
		/// </summary>
		public void ResetControls()
		{
			// ========================
			// Downside Output Display
			// ========================
			// Clear display
			this.listBoxLog.Items.Clear();
			// ==================
			// Runtime Indicator
			// ==================
			this.progressBarLog.Value = this.progressBarLog.Minimum;
			this.TrackBarCPUPriority.Value = 1;
			this.textBoxTime.Text = string.Empty;
			this.textBoxSpeed.Text = string.Empty;
            this.textBoxMessage.Text = string.Empty;
            this.textBoxEndTime.Text = string.Empty;
		}

		private void buttonHalt_Click(object sender, EventArgs e)
        {
            // The buttons are enabled only after SimStart, so a launcher is attached by then; the
            // argument passed to End is true when the engine is not suspended.
            this.EngLauncher.End(!EngLauncher.IsEngineSuspend);
		}

		private void buttonSuspendResume_Click(object sender, EventArgs e)
		{
			// Suspending enables the priority slider, and resuming disables it again, so priority
			// can only be changed while the engine is paused.
			if (this.EngLauncher.IsEngineSuspend)
			{
				// TrackBarCPUPriority is not enable before calling
				// LannolorEngineSimpleLauncher.Resume().
				this.EngLauncher.Resume();
                toolTip.SetToolTip(this.buttonSuspendResume, Properties.Resources.LannolorEngineSimpleLauncher_Suspend);
                this.buttonSuspendResume.BackColor = System.Drawing.Color.Yellow;
				TrackBarCPUPriority.Enabled = false;
			}
			else
			{
                this.EngLauncher.Suspend();
                toolTip.SetToolTip(this.buttonSuspendResume, Properties.Resources.LannolorEngineSimpleLauncher_Resume);
                this.buttonSuspendResume.BackColor = System.Drawing.Color.Green;
				TrackBarCPUPriority.Enabled = true;
			}
		}

		private void TrackBarCPUPriority_Scroll(object sender, EventArgs e)
		{
			// The priority is applied only while the engine has not exited. The raw slider
			// position 1 to 6 goes to PrcPriority, and the tooltip names it, from Idle at 1 to
			// RealTime at 6.
			if (EngLauncher.IsEngineExit == false)
			{
				this.EngLauncher.PrcPriority = TrackBarCPUPriority.Value;
				switch (TrackBarCPUPriority.Value)
				{
					case 1:
                        toolTip.SetToolTip(this.TrackBarCPUPriority, Properties.Resources.LannolorEngineSimpleLauncher_Idle); break;
					case 2:
                        toolTip.SetToolTip(this.TrackBarCPUPriority, Properties.Resources.LannolorEngineSimpleLauncher_BelowNormal); break;
					case 3:
                        toolTip.SetToolTip(this.TrackBarCPUPriority, Properties.Resources.LannolorEngineSimpleLauncher_Normal); break;
					case 4:
                        toolTip.SetToolTip(this.TrackBarCPUPriority, Properties.Resources.LannolorEngineSimpleLauncher_AboveNormal); break;
					case 5:
                        toolTip.SetToolTip(this.TrackBarCPUPriority, Properties.Resources.LannolorEngineSimpleLauncher_High); break;
					case 6:
                        toolTip.SetToolTip(this.TrackBarCPUPriority, Properties.Resources.LannolorEngineSimpleLauncher_RealTime); break;
					default:
						break;
				}
			}
		}
    }
}
