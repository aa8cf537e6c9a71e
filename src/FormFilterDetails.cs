using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuadaRa
{
    /// <summary>
    /// Adds a filter when Filter is null on opening, else shows Filter to edit. OK leaves a new
    /// filter in Filter.
    /// </summary>
    public class FormFilterDetails : Form
    {
        private IContainer components = null;
        private GroupBox groupBox1;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label lblColon;
        private ComboBox ddCriteria;
        private ComboBox ddType;
        private ComboBox ddTest;
        private NumericUpDown nudHours;
        private NumericUpDown nudMins;
        private NumericUpDown nudDays;
        private DateTimePicker dtpTime;
        private Button btnOK;
        private Button btnCancel;

        public CFilter Filter;

        public FormFilterDetails()
        {
            InitializeComponent();
            ddCriteria.Items.AddRange(Singleton.Instance.SolutionFields.ToArray());
            ddTest.Items.AddRange(Singleton.Instance.Tests.ToArray());
        }

        private void FormFilterDetails_Load(object sender, EventArgs e)
        {
            CFilter filter = Filter ?? new CFilter();

            ddCriteria.SelectedIndex = filter.Criteria;
            ddType.SelectedIndex = filter.Exclude ? 1 : 0;
            ddTest.SelectedIndex = (int)filter.Test;

            nudHours.Value = 0;
            nudMins.Value = 0;
            nudDays.Value = 0;
            dtpTime.Value = dtpTime.MinDate.Date;

            // The value is shown in the control that its criteria uses, as ReferenceToString
            // formats it.
            if (filter.Criteria == 3)
            {
                nudDays.Value = filter.Reference;
            }
            else if (filter.Criteria >= 10)
            {
                dtpTime.Value = dtpTime.MinDate.Date.AddMinutes(filter.Reference);
            }
            else
            {
                nudHours.Value = filter.Reference / 60;
                nudMins.Value = filter.Reference % 60;
            }
        }

        /// <summary>
        /// Durations take hours and minutes, fields 10 to 15 a clock time and field 3 a number.
        /// </summary>
        private void ddCriteria_SelectedIndexChanged(object sender, EventArgs e)
        {
            nudDays.Visible = ddCriteria.SelectedIndex == 3;
            dtpTime.Visible = ddCriteria.SelectedIndex >= 10;
            nudHours.Visible = nudMins.Visible = lblColon.Visible = ddCriteria.SelectedIndex != 3 && ddCriteria.SelectedIndex < 10;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int criteria = ddCriteria.SelectedIndex;
            bool exclude = ddType.SelectedIndex == 1;
            TestType test = (TestType)ddTest.SelectedIndex;

            if (criteria == 3)
            {
                Filter = new CFilter(exclude, test, criteria, (int)nudDays.Value);
            }
            else if (criteria >= 10)
            {
                Filter = new CFilter(exclude, test, criteria, dtpTime.Value);
            }
            else
            {
                Filter = new CFilter(exclude, test, criteria, new TimeSpan((int)nudHours.Value, (int)nudMins.Value, 0));
            }
            DialogResult = DialogResult.OK;
            Close();
        }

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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblColon = new System.Windows.Forms.Label();
            this.ddCriteria = new System.Windows.Forms.ComboBox();
            this.ddType = new System.Windows.Forms.ComboBox();
            this.ddTest = new System.Windows.Forms.ComboBox();
            this.nudHours = new System.Windows.Forms.NumericUpDown();
            this.nudMins = new System.Windows.Forms.NumericUpDown();
            this.nudDays = new System.Windows.Forms.NumericUpDown();
            this.dtpTime = new System.Windows.Forms.DateTimePicker();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudHours)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMins)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDays)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.ddCriteria);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.ddType);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.ddTest);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.nudHours);
            this.groupBox1.Controls.Add(this.lblColon);
            this.groupBox1.Controls.Add(this.nudMins);
            this.groupBox1.Controls.Add(this.nudDays);
            this.groupBox1.Controls.Add(this.dtpTime);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(300, 130);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Filter";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Criteria";
            // 
            // ddCriteria
            // 
            this.ddCriteria.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddCriteria.FormattingEnabled = true;
            this.ddCriteria.Location = new System.Drawing.Point(70, 19);
            this.ddCriteria.Name = "ddCriteria";
            this.ddCriteria.Size = new System.Drawing.Size(219, 21);
            this.ddCriteria.TabIndex = 1;
            this.ddCriteria.SelectedIndexChanged += new System.EventHandler(this.ddCriteria_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(31, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Type";
            // 
            // ddType
            // 
            this.ddType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddType.FormattingEnabled = true;
            this.ddType.Items.AddRange(new object[] {
            "Include",
            "Exclude"});
            this.ddType.Location = new System.Drawing.Point(70, 46);
            this.ddType.Name = "ddType";
            this.ddType.Size = new System.Drawing.Size(219, 21);
            this.ddType.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(11, 76);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(28, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Test";
            // 
            // ddTest
            // 
            this.ddTest.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddTest.FormattingEnabled = true;
            this.ddTest.Location = new System.Drawing.Point(70, 73);
            this.ddTest.Name = "ddTest";
            this.ddTest.Size = new System.Drawing.Size(60, 21);
            this.ddTest.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(11, 103);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(34, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Value";
            // 
            // nudHours
            // 
            this.nudHours.Location = new System.Drawing.Point(70, 100);
            this.nudHours.Maximum = new decimal(new int[] {
            168,
            0,
            0,
            0});
            this.nudHours.Name = "nudHours";
            this.nudHours.Size = new System.Drawing.Size(50, 20);
            this.nudHours.TabIndex = 7;
            // 
            // lblColon
            // 
            this.lblColon.AutoSize = true;
            this.lblColon.Location = new System.Drawing.Point(122, 103);
            this.lblColon.Name = "lblColon";
            this.lblColon.Size = new System.Drawing.Size(10, 13);
            this.lblColon.TabIndex = 8;
            this.lblColon.Text = ":";
            // 
            // nudMins
            // 
            this.nudMins.Location = new System.Drawing.Point(134, 100);
            this.nudMins.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.nudMins.Name = "nudMins";
            this.nudMins.Size = new System.Drawing.Size(50, 20);
            this.nudMins.TabIndex = 9;
            // 
            // nudDays
            // 
            this.nudDays.Location = new System.Drawing.Point(70, 100);
            this.nudDays.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.nudDays.Name = "nudDays";
            this.nudDays.Size = new System.Drawing.Size(50, 20);
            this.nudDays.TabIndex = 10;
            this.nudDays.Visible = false;
            // 
            // dtpTime
            // 
            this.dtpTime.CustomFormat = "h:mm tt";
            this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTime.Location = new System.Drawing.Point(70, 100);
            this.dtpTime.Name = "dtpTime";
            this.dtpTime.ShowUpDown = true;
            this.dtpTime.Size = new System.Drawing.Size(80, 20);
            this.dtpTime.TabIndex = 11;
            this.dtpTime.Visible = false;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(12, 153);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(147, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(165, 153);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(147, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FormFilterDetails
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(324, 188);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormFilterDetails";
            this.ShowInTaskbar = false;
            this.Text = "Filter";
            this.Load += new System.EventHandler(this.FormFilterDetails_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudHours)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMins)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDays)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
