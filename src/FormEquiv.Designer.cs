using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuadaRa
{
    public class FormEquiv : Form
    {
        private IContainer components = null;

        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private List<int> SubjList = new List<int>();
        private List<int> TypeList = new List<int>();
        private List<int> StreamList = new List<int>();
        private List<int> EquivList = new List<int>();
        private SubjectIndexComparer subjectIndexComparer = new SubjectIndexComparer();
        private TypeIndexComparer typeIndexComparer = new TypeIndexComparer();
        private StreamIndexComparer streamIndexComparer = new StreamIndexComparer();
        private CheckBox cbHasEquiv;
        private Button btnAdd;
        private Button btnCancel;
        private ComboBox ddType;
        private ComboBox ddSubject;
        private CheckBox cbEnabled;
        private Label label1;
        private ListView lvbStream;
        private ColumnHeader columnHeader2;
        private Label label2;
        private Label label3;
        private ListView lvbEquiv;
        private ColumnHeader Stream;
        private ListView lvbClasses;
        private ColumnHeader Day;
        private ColumnHeader ClassLocation;
        private ColumnHeader StartTime;
        private ColumnHeader EndTime;

        public int StreamIndex = -1;

        public FormEquiv()
        {
            InitializeComponent();
        }

        private void FormEquiv_Load(object sender, EventArgs e)
        {
            UpdateSubjectList();
        }

        private void UpdateSubjectList()
        {
            ddSubject.Items.Clear();
            ddSubject.Items.Add("Subject");
            SubjList.Clear();
            for (int i = 0; i < Singleton.Instance.SubjectList.Count; i++)
            {
                SubjList.Add(i);
            }
            SubjList.Sort(subjectIndexComparer);
            foreach (int index in SubjList)
            {
                ddSubject.Items.Add(Singleton.Instance.SubjectList[index].name);
            }
            if (StreamIndex > -1)
            {
                ddSubject.SelectedIndex = SubjList.IndexOf(Singleton.Instance.TypeList[Singleton.Instance.StreamList[StreamIndex].type].subject) + 1;
            }
            else
            {
                ddSubject.SelectedIndex = 0;
            }
        }

        private void UpdateTypeList()
        {
            ddType.Items.Clear();
            ddType.Items.Add("Stream Type");
            if (ddSubject.SelectedIndex <= 0)
            {
                ddType.SelectedIndex = 0;
                return;
            }

            TypeList.Clear();
            TypeList.AddRange(Singleton.Instance.SubjectList[SubjList[ddSubject.SelectedIndex - 1]].types);
            TypeList.Sort(typeIndexComparer);
            foreach (int index in TypeList)
            {
                ddType.Items.Add(Singleton.Instance.TypeList[index].code + " (" + Singleton.Instance.TypeList[index].name + ")");
            }
            if (StreamIndex > -1)
            {
                ddType.SelectedIndex = TypeList.IndexOf(Singleton.Instance.StreamList[StreamIndex].type) + 1;
            }
            else
            {
                ddType.SelectedIndex = 0;
            }
        }

        private void UpdateStreamList()
        {
            if (StreamIndex == -1 && lvbStream.SelectedIndices.Count != 0)
            {
                StreamIndex = StreamList[lvbStream.SelectedIndices[0]];
            }
            lvbStream.Items.Clear();
            if (ddType.SelectedIndex <= 0)
            {
                StreamIndex = -1;
                UpdateEquivList();
                return;
            }

            StreamList.Clear();
            foreach (int index in Singleton.Instance.TypeList[TypeList[ddType.SelectedIndex - 1]].streams)
            {
                if ((!cbHasEquiv.Checked || Singleton.Instance.StreamList[index].equivalent.Count >= 1) &&
                    (!cbEnabled.Checked || Singleton.Instance.StreamEnabled(index)))
                {
                    StreamList.Add(index);
                }
            }
            StreamList.Sort(streamIndexComparer);

            foreach (int index in StreamList)
            {
                ListViewItem item = new ListViewItem(new string[] { Singleton.Instance.StreamToString(index) });
                if (index == StreamIndex)
                {
                    item.Selected = true;
                }
                lvbStream.Items.Add(item);
            }
            lvbStream.Select();
            StreamIndex = -1;
            UpdateEquivList();
        }

        private void UpdateEquivList()
        {
            lvbEquiv.Items.Clear();
            if (lvbStream.SelectedIndices.Count == 0 || lvbStream.SelectedIndices[0] == -1)
            {
                UpdateClassList();
                return;
            }

            EquivList.Clear();
            EquivList.AddRange(Singleton.Instance.StreamList[StreamList[lvbStream.SelectedIndices[0]]].equivalent);
            EquivList.Sort(streamIndexComparer);

            foreach (int index in EquivList)
            {
                ListViewItem item = new ListViewItem(new string[] { Singleton.Instance.StreamToString(index) });
                lvbEquiv.Items.Add(item);
            }
            UpdateClassList();
        }

        private void UpdateClassList()
        {
            lvbClasses.Items.Clear();
            if (lvbEquiv.SelectedIndices.Count == 0 || lvbEquiv.SelectedIndices[0] == -1L)
            {
                return;
            }

            ListClasses(lvbClasses, EquivList[lvbEquiv.SelectedIndices[0]]);
        }

        /// <summary>
        /// Lists the classes of a stream in lvbClasses, by day and time; FormFind and FormStreams
        /// list theirs through it too.
        /// </summary>
        internal static void ListClasses(ListView lvbClasses, int stream)
        {
            List<int> ClassList = new List<int>(Singleton.Instance.StreamList[stream].classes);
            ClassList.Sort(new ClassIndexComparer());

            foreach (int index in ClassList)
            {
                ListViewItem item = new ListViewItem(new string[] {
                    Singleton.Instance.days[Singleton.Instance.ClassList[index].day],
                    Singleton.Instance.ClassList[index].building + "-" + Singleton.Instance.ClassList[index].room,
                    Singleton.Instance.TimeToString(Singleton.Instance.ClassList[index].startHr, Singleton.Instance.ClassList[index].startMin),
                    Singleton.Instance.TimeToString(Singleton.Instance.ClassList[index].endHr, Singleton.Instance.ClassList[index].endMin) });
                lvbClasses.Items.Add(item);
            }
        }

        private void ddSubject_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateTypeList();
        }

        private void ddType_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateStreamList();
        }

        private void cbHasEquiv_CheckedChanged(object sender, EventArgs e)
        {
            UpdateStreamList();
        }

        private void cbEnabled_CheckedChanged(object sender, EventArgs e)
        {
            UpdateStreamList();
        }

        private void lvbStream_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateEquivList();
        }

        private void lvbEquiv_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateClassList();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Check for a valid selection
            if (lvbEquiv.SelectedIndices.Count == 0)
            {
                MessageBox.Show("No equivalent selected.", "Equivalent Stream", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Check the stream is on the timetable
            if (!Singleton.Instance.StreamEnabled(StreamList[lvbStream.SelectedIndices[0]]))
            {
                MessageBox.Show("The stream for which you are finding an equivalent is not on the timetable.", "Equivalent Stream", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Disable the existing stream
            bool selected = Singleton.Instance.StreamList[StreamList[lvbStream.SelectedIndices[0]]].selected;
            Singleton.Instance.StreamList[StreamList[lvbStream.SelectedIndices[0]]].selected = false;
            Singleton.Instance.UpdateStates();

            // Add the stream
            if (Singleton.Instance.AddStream(EquivList[lvbEquiv.SelectedIndices[0]]))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                // Refused, so the existing stream is put back as it was
                Singleton.Instance.StreamList[StreamList[lvbStream.SelectedIndices[0]]].selected = selected;
                Singleton.Instance.UpdateStates();
            }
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
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(FormEquiv));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lvbEquiv = new System.Windows.Forms.ListView();
            this.Stream = new System.Windows.Forms.ColumnHeader();
            this.lvbClasses = new System.Windows.Forms.ListView();
            this.Day = new System.Windows.Forms.ColumnHeader();
            this.ClassLocation = new System.Windows.Forms.ColumnHeader();
            this.StartTime = new System.Windows.Forms.ColumnHeader();
            this.EndTime = new System.Windows.Forms.ColumnHeader();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ddType = new System.Windows.Forms.ComboBox();
            this.ddSubject = new System.Windows.Forms.ComboBox();
            this.cbHasEquiv = new System.Windows.Forms.CheckBox();
            this.cbEnabled = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lvbStream = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.lvbEquiv);
            this.groupBox1.Controls.Add(this.lvbClasses);
            this.groupBox1.Location = new System.Drawing.Point(12, 221);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(422, 176);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Equivalent Streams";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(99, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Classes";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(45, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Streams";
            // 
            // lvbEquiv
            // 
            this.lvbEquiv.Columns.AddRange(new ColumnHeader[] {
            this.Stream});
            this.lvbEquiv.FullRowSelect = true;
            this.lvbEquiv.HeaderStyle = ColumnHeaderStyle.None;
            this.lvbEquiv.HideSelection = false;
            this.lvbEquiv.Location = new System.Drawing.Point(11, 32);
            this.lvbEquiv.MultiSelect = false;
            this.lvbEquiv.Name = "lvbEquiv";
            this.lvbEquiv.ShowGroups = false;
            this.lvbEquiv.Size = new System.Drawing.Size(80, 132);
            this.lvbEquiv.TabIndex = 1;
            this.lvbEquiv.UseCompatibleStateImageBehavior = false;
            this.lvbEquiv.View = System.Windows.Forms.View.Details;
            this.lvbEquiv.SelectedIndexChanged += new System.EventHandler(this.lvbEquiv_SelectedIndexChanged);
            // 
            // Stream
            // 
            this.Stream.Text = "Stream";
            this.Stream.Width = 50;
            // 
            // lvbClasses
            // 
            this.lvbClasses.Columns.AddRange(new ColumnHeader[] {
            this.Day,
            this.ClassLocation,
            this.StartTime,
            this.EndTime});
            this.lvbClasses.Enabled = false;
            this.lvbClasses.FullRowSelect = true;
            this.lvbClasses.HeaderStyle = ColumnHeaderStyle.None;
            this.lvbClasses.HideSelection = false;
            this.lvbClasses.Location = new System.Drawing.Point(102, 32);
            this.lvbClasses.MultiSelect = false;
            this.lvbClasses.Name = "lvbClasses";
            this.lvbClasses.ShowGroups = false;
            this.lvbClasses.Size = new System.Drawing.Size(309, 132);
            this.lvbClasses.TabIndex = 3;
            this.lvbClasses.UseCompatibleStateImageBehavior = false;
            this.lvbClasses.View = System.Windows.Forms.View.Details;
            // 
            // Day
            // 
            this.Day.Text = "Day";
            this.Day.Width = 80;
            // 
            // ClassLocation
            // 
            this.ClassLocation.Text = "Location";
            this.ClassLocation.Width = 70;
            // 
            // StartTime
            // 
            this.StartTime.Text = "Start";
            this.StartTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.StartTime.Width = 65;
            // 
            // EndTime
            // 
            this.EndTime.Text = "End";
            this.EndTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.EndTime.Width = 65;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.ddType);
            this.groupBox2.Controls.Add(this.ddSubject);
            this.groupBox2.Controls.Add(this.cbHasEquiv);
            this.groupBox2.Controls.Add(this.cbEnabled);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.lvbStream);
            this.groupBox2.Location = new System.Drawing.Point(12, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(422, 203);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Select Stream";
            // 
            // ddType
            // 
            this.ddType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddType.FormattingEnabled = true;
            this.ddType.Items.AddRange(new object[] {
            "Stream Type"});
            this.ddType.Location = new System.Drawing.Point(214, 19);
            this.ddType.Name = "ddType";
            this.ddType.Size = new System.Drawing.Size(197, 21);
            this.ddType.TabIndex = 1;
            this.ddType.SelectedIndexChanged += new System.EventHandler(this.ddType_SelectedIndexChanged);
            // 
            // ddSubject
            // 
            this.ddSubject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddSubject.FormattingEnabled = true;
            this.ddSubject.Items.AddRange(new object[] {
            "Subject"});
            this.ddSubject.Location = new System.Drawing.Point(11, 19);
            this.ddSubject.Name = "ddSubject";
            this.ddSubject.Size = new System.Drawing.Size(197, 21);
            this.ddSubject.TabIndex = 0;
            this.ddSubject.SelectedIndexChanged += new System.EventHandler(this.ddSubject_SelectedIndexChanged);
            // 
            // cbHasEquiv
            // 
            this.cbHasEquiv.AutoSize = true;
            this.cbHasEquiv.Checked = true;
            this.cbHasEquiv.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbHasEquiv.Location = new System.Drawing.Point(97, 59);
            this.cbHasEquiv.Name = "cbHasEquiv";
            this.cbHasEquiv.Size = new System.Drawing.Size(227, 17);
            this.cbHasEquiv.TabIndex = 4;
            this.cbHasEquiv.Text = "Only show streams with equivalent streams";
            this.cbHasEquiv.UseVisualStyleBackColor = true;
            this.cbHasEquiv.CheckedChanged += new System.EventHandler(this.cbHasEquiv_CheckedChanged);
            // 
            // cbEnabled
            // 
            this.cbEnabled.AutoSize = true;
            this.cbEnabled.Checked = true;
            this.cbEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbEnabled.Location = new System.Drawing.Point(97, 82);
            this.cbEnabled.Name = "cbEnabled";
            this.cbEnabled.Size = new System.Drawing.Size(174, 17);
            this.cbEnabled.TabIndex = 5;
            this.cbEnabled.Text = "Only show streams on timetable";
            this.cbEnabled.UseVisualStyleBackColor = true;
            this.cbEnabled.CheckedChanged += new System.EventHandler(this.cbEnabled_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 43);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(45, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Streams";
            // 
            // lvbStream
            // 
            this.lvbStream.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader2});
            this.lvbStream.FullRowSelect = true;
            this.lvbStream.HeaderStyle = ColumnHeaderStyle.None;
            this.lvbStream.HideSelection = false;
            this.lvbStream.Location = new System.Drawing.Point(11, 59);
            this.lvbStream.MultiSelect = false;
            this.lvbStream.Name = "lvbStream";
            this.lvbStream.ShowGroups = false;
            this.lvbStream.Size = new System.Drawing.Size(80, 132);
            this.lvbStream.TabIndex = 3;
            this.lvbStream.UseCompatibleStateImageBehavior = false;
            this.lvbStream.View = System.Windows.Forms.View.Details;
            this.lvbStream.SelectedIndexChanged += new System.EventHandler(this.lvbStream_SelectedIndexChanged);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Stream";
            this.columnHeader2.Width = 50;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(226, 408);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(208, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(12, 408);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(208, 23);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = "Swap to Equivalent Stream";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // FormEquiv
            // 
            this.AcceptButton = this.btnAdd;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(444, 443);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEquiv";
            this.ShowInTaskbar = false;
            this.Text = "Equivalent Streams";
            this.Load += new System.EventHandler(this.FormEquiv_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
