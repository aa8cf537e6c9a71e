/*
 * Dialog for adding or editing one unavailable timeslot in Singleton.Instance.UnavailableList.
 * Before showing it, the caller picks a mode with Edit(index) or AddFromTime(day, hour); otherwise
 * it adds with blank defaults. Load fills the controls from that mode. Save validates the times,
 * clamps them to 8am–9pm, checks for overlap and writes the slot into the shared list. FormClosed
 * resets the mode so a reused instance starts as a plain add.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuadaRa
{
    public class FormUnavailableTimeslot : Form
    {
        private IContainer components = null;
        private GroupBox groupBox1;
        private TextBox textBox1;
        private ComboBox comboBox1;
        public DateTimePicker dtpStart;
        public DateTimePicker dtpEnd;
        private Label label2;
        private Label label1;
        private Label label4;
        private Label label3;
        private Button btnCancel;
        private Button btnSave;

        private CUnavailableTimeslot unavailableTimeslot;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormUnavailableTimeslot));
            groupBox1 = new GroupBox();
            label4 = new Label();
            label2 = new Label();
            label3 = new Label();
            label1 = new Label();
            dtpStart = new DateTimePicker();
            dtpEnd = new DateTimePicker();
            textBox1 = new TextBox();
            comboBox1 = new ComboBox();
            btnCancel = new Button();
            btnSave = new Button();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(dtpStart);
            groupBox1.Controls.Add(dtpEnd);
            groupBox1.Controls.Add(textBox1);
            groupBox1.Controls.Add(comboBox1);
            groupBox1.Location = new Point(12, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(420, 76);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Details";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(255, 47);
            label4.Name = "label4";
            label4.Size = new Size(26, 13);
            label4.TabIndex = 6;
            label4.Text = "End";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(20, 47);
            label2.Name = "label2";
            label2.Size = new Size(26, 13);
            label2.TabIndex = 2;
            label2.Text = "Day";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(252, 21);
            label3.Name = "label3";
            label3.Size = new Size(29, 13);
            label3.TabIndex = 4;
            label3.Text = "Start";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(11, 21);
            label1.Name = "label1";
            label1.Size = new Size(35, 13);
            label1.TabIndex = 0;
            label1.Text = "Name";
            // 
            // dtpStart
            // 
            dtpStart.CustomFormat = "h:mm tt";
            dtpStart.Format = DateTimePickerFormat.Custom;
            dtpStart.Location = new Point(287, 18);
            dtpStart.Name = "dtpStart";
            dtpStart.ShowUpDown = true;
            dtpStart.Size = new Size(80, 20);
            dtpStart.TabIndex = 5;
            dtpStart.Value = new DateTime(2007, 3, 25, 0, 0, 0, 0);
            // 
            // dtpEnd
            // 
            dtpEnd.CustomFormat = "h:mm tt";
            dtpEnd.Format = DateTimePickerFormat.Custom;
            dtpEnd.Location = new Point(287, 45);
            dtpEnd.Name = "dtpEnd";
            dtpEnd.ShowUpDown = true;
            dtpEnd.Size = new Size(80, 20);
            dtpEnd.TabIndex = 7;
            dtpEnd.Value = new DateTime(2007, 3, 25, 0, 0, 0, 0);
            // 
            // textBox1
            // 
            textBox1.Location = new Point(52, 18);
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(150, 20);
            textBox1.TabIndex = 1;
            // 
            // comboBox1
            // 
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.FormattingEnabled = true;
            comboBox1.Items.AddRange(new object[] {
                "Sunday",
                "Monday",
                "Tuesday",
                "Wednesday",
                "Thursday",
                "Friday",
                "Saturday"});
            comboBox1.Location = new Point(52, 44);
            comboBox1.Name = "comboBox1";
            comboBox1.Size = new Size(150, 21);
            comboBox1.TabIndex = 3;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(225, 99);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(207, 23);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            btnSave.Location = new Point(12, 99);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(207, 23);
            btnSave.TabIndex = 1;
            btnSave.Text = "OK";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += new EventHandler(btnSave_Click);
            // 
            // FormUnavailableTimeslot
            // 
            AcceptButton = btnSave;
            AutoScaleMode = AutoScaleMode.None;
            CancelButton = btnCancel;
            ClientSize = new Size(444, 134);
            Controls.Add(btnCancel);
            Controls.Add(btnSave);
            Controls.Add(groupBox1);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormUnavailableTimeslot";
            ShowInTaskbar = false;
            Text = "Unavailable Timeslot";
            FormClosed += new FormClosedEventHandler(FormUnavailableTimeslot_FormClosed);
            Load += new EventHandler(FormUnavailableTimeslot_Load);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// -1 means adding. Any other value is the index of the slot being edited in
        /// UnavailableList.
        /// </summary>
        private int EditIndex = -1;

        public void Edit(int unavailableIndex)
        {
            EditIndex = unavailableIndex;
        }

        private void FormUnavailableTimeslot_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clears both mode flags so the next showing of this instance does not inherit the
            // previous mode.
            EditIndex = -1;
            FromTime = false;
        }

        public FormUnavailableTimeslot()
        {
            InitializeComponent();
            unavailableTimeslot = new CUnavailableTimeslot();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (comboBox1.SelectedIndex == -1)
            {
                MessageBox.Show("Please select a day.", "Unavailable Timeslot", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                comboBox1.Focus();
                return;
            }

            DateTime start, end;
            // Only hour and minute are taken, placed on DateTime's default date, so the pickers'
            // dates are ignored and comparisons are pure time-of-day.
            start = new DateTime() + new TimeSpan(dtpStart.Value.Hour, dtpStart.Value.Minute, 0);
            end = new DateTime() + new TimeSpan(dtpEnd.Value.Hour, dtpEnd.Value.Minute, 0);

            if (start >= end)
            {
                MessageBox.Show("Start time must be before end time.", "Unavailable Timeslot", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (end <= (new DateTime()).AddHours(8))
            {
                MessageBox.Show("End time must be after 8am.", "Unavailable Timeslot", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                dtpEnd.Focus();
                return;
            }
            if (start >= (new DateTime()).AddHours(21))
            {
                MessageBox.Show("Start time must be before 9pm.", "Unavailable Timeslot", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                dtpStart.Focus();
                return;
            }
            // Clamps to the 8am–9pm window. The checks above guarantee end > 8:00 and start <
            // 21:00, so the result stays non-empty. Example: 7:30–10:00 becomes 8:00–10:00, and
            // 20:00–22:00 becomes 20:00–21:00.
            if (start < (new DateTime()).AddHours(8)) start = start.Date.AddHours(8);
            if (end > (new DateTime()).AddHours(21)) end = end.Date.AddHours(21);
            CUnavailableTimeslot backupTimeslot;
            if (EditIndex > -1)
            {
                // The edited slot is cloned and removed before the occupancy check, so FreeBetween
                // runs against a list without it.
                backupTimeslot = Singleton.Instance.UnavailableList[EditIndex].Clone();
                Singleton.Instance.UnavailableList.RemoveAt(EditIndex);
            }
            else
            {
                backupTimeslot = new CUnavailableTimeslot();
            }
            unavailableTimeslot = new CUnavailableTimeslot(textBox1.Text, comboBox1.SelectedIndex,
                start.Hour, start.Minute, end.Hour, end.Minute);

            if (!Singleton.Instance.FreeBetween(unavailableTimeslot.Day, unavailableTimeslot.StartHr, unavailableTimeslot.StartMin, unavailableTimeslot.EndHr, unavailableTimeslot.EndMin, true))
            {
                MessageBox.Show("Time slot is currently occupied.", "Unavailable Timeslot", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Forget
                if (EditIndex > -1)
                {
                    // Puts the backup back at its original index. It is appended when that index
                    // is now past the end.
                    if (EditIndex == Singleton.Instance.UnavailableList.Count)
                    {
                        Singleton.Instance.UnavailableList.Add(backupTimeslot);
                    }
                    else Singleton.Instance.UnavailableList.Insert(EditIndex, backupTimeslot);
                }
                return;
            }

            if (EditIndex > -1)
            {
                // A successful edit puts the new slot at the old slot's position.
                if (EditIndex == Singleton.Instance.UnavailableList.Count)
                {
                    Singleton.Instance.UnavailableList.Add(unavailableTimeslot);
                }
                else Singleton.Instance.UnavailableList.Insert(EditIndex, unavailableTimeslot);
            }
            else
            {
                Singleton.Instance.UnavailableList.Add(unavailableTimeslot);
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void FormUnavailableTimeslot_Load(object sender, EventArgs e)
        {
            if (EditIndex > -1)
            {
                textBox1.Text = Singleton.Instance.UnavailableList[EditIndex].Name;
                comboBox1.SelectedIndex = Singleton.Instance.UnavailableList[EditIndex].Day;
                // Rebuilds picker times from stored hour and minute as minutes past midnight. For
                // example, StartHr 13 and StartMin 30 gives 810 minutes, shown as 1:30 PM.
                dtpStart.Value = dtpStart.Value.Date.AddMinutes(Singleton.Instance.UnavailableList[EditIndex].StartHr * 60 + Singleton.Instance.UnavailableList[EditIndex].StartMin);
                dtpEnd.Value = dtpEnd.Value.Date.AddMinutes(Singleton.Instance.UnavailableList[EditIndex].EndHr * 60 + Singleton.Instance.UnavailableList[EditIndex].EndMin);
            }
            else
            {
                textBox1.Clear();
                // When AddFromTime has preset the day and times, those values are kept. Otherwise
                // the day is cleared and the times default to the full 8am–9pm window.
                if (!FromTime)
                {
                    comboBox1.SelectedIndex = -1;
                    dtpStart.Value = dtpStart.MinDate.Date.AddHours(8);
                    dtpEnd.Value = dtpEnd.MinDate.Date.AddHours(21);
                }
            }
            textBox1.Focus();
        }

        /// <summary>
        /// Set by AddFromTime so that Load keeps the preset controls. Cleared on close.
        /// </summary>
        private bool FromTime = false;

        /// <summary>
        /// Presets an add of a one-hour slot on the given day, because Load does not overwrite
        /// these values while FromTime is set. For example, day 2 with firstHour 14 gives 2:00 PM
        /// to 3:00 PM.
        /// </summary>
        public void AddFromTime(int day, int firstHour)
        {
            EditIndex = -1;
            FromTime = true;
            comboBox1.SelectedIndex = day;
            dtpStart.Value = dtpStart.MinDate.Date.AddHours(firstHour);
            dtpEnd.Value = dtpStart.MinDate.Date.AddHours(firstHour+1);
        }
    }
}
