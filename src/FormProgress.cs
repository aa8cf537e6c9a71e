/*
 * Builds one list of candidate streams for each required type from the shared Singleton timetable.
 * It then steps through every combination of one candidate per type and stores each one that has
 * no unavailable times or incompatibilities as a CSolution. Analysing those solutions reads
 * UniqueStreamList, so the candidate lists must exist first. Both lists are cleared together at
 * the start of each run. On success the form sets DialogResult to OK and closes itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuadaRa
{
    /// <summary>
    /// Enumerates valid stream combinations and analyses them synchronously once shown, updating the
    /// bars by hand since the message loop is blocked.
    /// </summary>
    public class FormProgress : Form
    {
        private IContainer components;
        private Label lblAnalyse;
        private ProgressBar progressBar2;
        private TextBox textBox1;
        private ProgressBar progressBar1;
        private Label lblCalculate;
        private TextBox textBox2;
        private Button btnCancel;

        public FormProgress()
        {
            InitializeComponent();
        }

        #region Event Handling

        private void FormProgress_Load(object sender, EventArgs e)
        {
            // Resets both bars and texts because the same form instance can be shown again.
            progressBar1.Value = 0;
            textBox1.Clear();
            progressBar2.Value = 0;
            textBox2.Clear();
            // Load comes each time the reused form is shown, where Mono raises Shown only the
            // first time, so the work is queued from here to run once the form is up.
            BeginInvoke(new EventHandler(FormProgress_Shown), this, EventArgs.Empty);
        }
        
        private void FormProgress_Shown(object sender, EventArgs e)
        {
            // Paints the form before the long synchronous work begins.
            this.Update();
            // Without a timetable the method returns without setting DialogResult, so the form
            // stays open showing the message.
            if (!Singleton.Instance.HasTimetable)
            {
                textBox1.Text = "No timetable loaded.";
                return;
            }
            Singleton.Instance.SolutionList.Clear();
            Singleton.Instance.UniqueStreamList.Clear();

            //Identify compatible streams
            int totalPossible = 1;
            for (int i = 0; i < Singleton.Instance.TypeList.Count; i++)
            {
                if (Singleton.Instance.TypeList[i].required)
                {
                    Singleton.Instance.UniqueStreamList.Add(new List<int>());
                    List<int> streamSkip = new List<int>();
                    // streamSkip holds the equivalents of streams already kept. Remove both
                    // detects such a stream and uses up one skip entry, so only the first of a set
                    // of equivalent streams becomes a candidate.
                    foreach (int j in Singleton.Instance.TypeList[i].streams)
                    {
                        // A fixed stream, forced by unavailable times alone, becomes the only
                        // choice for its type. A stream placed on the timetable is one choice
                        // among the others.
                        if (Singleton.Instance.StreamFixed(j))
                        {
                            Singleton.Instance.UniqueStreamList[Singleton.Instance.UniqueStreamList.Count - 1].Clear();
                            Singleton.Instance.UniqueStreamList[Singleton.Instance.UniqueStreamList.Count - 1].Add(j);
                            break;
                        }
                        else if (!streamSkip.Remove(j))
                        {
                            Singleton.Instance.UniqueStreamList[Singleton.Instance.UniqueStreamList.Count - 1].Add(j);
                            streamSkip.AddRange(Singleton.Instance.StreamList[j].equivalent);
                        }
                    }
                    // A required type with no candidates makes totalPossible 0, and no combination
                    // is tried.
                    totalPossible *= Singleton.Instance.UniqueStreamList[Singleton.Instance.UniqueStreamList.Count - 1].Count;
                }
            }

            // steps is a mixed-radix counter with one digit per candidate list. The last digit
            // changes fastest, and each digit indexes its UniqueStreamList row.
            List<int> steps = new List<int>();
            for (int i = 0; i < Singleton.Instance.UniqueStreamList.Count; i++)
            {
                steps.Add(0);
            }

            DateTime startTime = DateTime.Now;
            int validSolutions = 0;
            // type is the first digit that still needs checking. The digits before it were already
            // checked against each other. A value of -1 means the counter must advance first.
            int type = 0;
            int divide, progress = 0, rollback;
            bool valid;
            for (int i = 0; i < totalPossible; i++)
            {
                // The bar has 296 / 8 = 37 steps, so it moves each time i passes another 1/37 of
                // totalPossible. The long cast keeps the product from overflowing int.
                if (i >= (int)((long)(progress + 1) * totalPossible / (progressBar1.Maximum / progressBar1.Step)))
                {
                    progress = (int)((long)(progressBar1.Maximum / progressBar1.Step) * i / totalPossible);
                    progressBar1.Value = progress * progressBar1.Step;
                    this.Update();
                }
                if (type == -1)
                {
                    type = 0;
                    // Advances the counter from the last digit, carrying leftwards. The digit that
                    // changed becomes the first to recheck.
                    for (int j = steps.Count - 1; j >= 0; j--)
                    {
                        steps[j]++;
                        if (steps[j] == Singleton.Instance.UniqueStreamList[j].Count)
                        {
                            steps[j] = 0;
                        }
                        else
                        {
                            type = j;
                            break;
                        }
                    }
                }
                valid = true;
                // Checks each digit from type onward: its stream must not clash with unavailable
                // times, and no earlier digit's incompatible list may contain it.
                for (int j = type; valid && j < steps.Count; j++)
                {
                    if (Singleton.Instance.UnavailableDuringStream(Singleton.Instance.UniqueStreamList[j][steps[j]]))
                    {
                        valid = false;
                    }
                    for (int k = 0; valid && k < j; k++)
                    {
                        if (Singleton.Instance.StreamList[Singleton.Instance.UniqueStreamList[k][steps[k]]].incompatible.Contains(Singleton.Instance.UniqueStreamList[j][steps[j]]))
                        {
                            valid = false;
                            break;
                        }
                    }
                    if (!valid)
                    {
                        type = 0;
                        // Advances the failing digit, carrying leftwards, and resets all later
                        // digits to zero. This skips every combination with the failing prefix.
                        for (int k = j; k >= 0; k--)
                        {
                            steps[k]++;
                            if (steps[k] == Singleton.Instance.UniqueStreamList[k].Count)
                            {
                                steps[k] = 0;
                            }
                            else
                            {
                                type = k;
                                break;
                            }
                        }
                        rollback = 1;
                        for (int k = j + 1; k < steps.Count; k++)
                        {
                            rollback *= Singleton.Instance.UniqueStreamList[k].Count;
                            steps[k] = 0;
                        }
                        // With 2, 3 and 4 candidates, a failure at digit 1 skips the 4
                        // combinations that share that prefix. So rollback is 4, i grows by 3
                        // here, and the loop's increment adds the last one. This keeps i equal to
                        // the counter's rank.
                        i += rollback - 1;
                    }
                }
                if (valid)
                {
                    // CSolution copies steps, so the counter can keep advancing.
                    Singleton.Instance.SolutionList.Add(new CSolution(i, validSolutions, steps));
                    type = -1;
                    validSolutions++;
                }
            }
            TimeSpan TimeSpan_Processing = DateTime.Now - startTime;
            progressBar1.Value = progressBar1.Maximum;
            textBox1.Text = "Identified " + validSolutions + " valid solutions from " + totalPossible + " possibilities in " + TimeSpan_Processing.TotalSeconds.ToString("0.00") + "s.";
            this.Update();

            //Analyse solutions
            startTime = DateTime.Now;
            // When validSolutions is 0 the loop below never runs, so the divisions inside it are
            // never reached.
            divide = 1;
            for (int i = 0; i < Singleton.Instance.SolutionList.Count; i++)
            {
                // Uses the first bar's step count, which the designer makes equal to the second
                // bar's.
                if (i > divide * validSolutions / (progressBar1.Maximum / progressBar1.Step))
                {
                    divide = (progressBar1.Maximum / progressBar1.Step) * i / validSolutions;
                    progressBar2.Value = divide * progressBar2.Step;
                    this.Update();
                }
                // Analyse reads UniqueStreamList, which was built above and must stay unchanged
                // until this loop finishes.
                Singleton.Instance.SolutionList[i].Analyse();
            }
            TimeSpan_Processing = DateTime.Now - startTime;
            textBox2.Text = "Finished analysing " + validSolutions + " solutions " + TimeSpan_Processing.TotalSeconds.ToString("0.00") + "s.";
            this.Update();

            //Finish up
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each bar has Maximum 296 and Step 8, which gives the 37 progress steps used above. The
        /// Load handler is attached here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormProgress));
            this.lblAnalyse = new Label();
            this.progressBar2 = new ProgressBar();
            this.textBox1 = new TextBox();
            this.progressBar1 = new ProgressBar();
            this.lblCalculate = new Label();
            this.textBox2 = new TextBox();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblAnalyse
            // 
            this.lblAnalyse.AutoSize = true;
            this.lblAnalyse.Location = new Point(12, 107);
            this.lblAnalyse.Name = "lblAnalyse";
            this.lblAnalyse.Size = new Size(146, 13);
            this.lblAnalyse.TabIndex = 3;
            this.lblAnalyse.Text = "Analysing possible solutions...";
            // 
            // progressBar2
            // 
            this.progressBar2.Location = new Point(12, 128);
            this.progressBar2.Maximum = 296;
            this.progressBar2.Name = "progressBar2";
            this.progressBar2.Size = new Size(301, 23);
            this.progressBar2.Step = 8;
            this.progressBar2.TabIndex = 4;
            // 
            // textBox1
            // 
            this.textBox1.Enabled = false;
            this.textBox1.Location = new Point(12, 59);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(301, 40);
            this.textBox1.TabIndex = 2;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new Point(12, 30);
            this.progressBar1.Maximum = 296;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(301, 23);
            this.progressBar1.Step = 8;
            this.progressBar1.TabIndex = 1;
            // 
            // lblCalculate
            // 
            this.lblCalculate.AutoSize = true;
            this.lblCalculate.Location = new Point(12, 9);
            this.lblCalculate.Name = "lblCalculate";
            this.lblCalculate.Size = new Size(123, 13);
            this.lblCalculate.TabIndex = 0;
            this.lblCalculate.Text = "Calculating possibilities...";
            // 
            // textBox2
            // 
            this.textBox2.Enabled = false;
            this.textBox2.Location = new Point(12, 157);
            this.textBox2.Multiline = true;
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new Size(301, 40);
            this.textBox2.TabIndex = 5;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(12, 208);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(301, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FormProgress
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(325, 243);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.lblCalculate);
            this.Controls.Add(this.lblAnalyse);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.progressBar2);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormProgress";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Processing Data";
            this.Load += new EventHandler(this.FormProgress_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
