/*
 * Dialog for picking one stream through a cascade: subject combo, then type combo, then a stream
 * list, then a read-only list of the chosen stream's classes. Each level keeps its own index list,
 * sorted by its comparer. Combo item k stands for list entry k - 1, because item 0 is a
 * placeholder, while stream row i is StreamList[i]. Setting a combo's SelectedIndex raises its
 * change handler, which rebuilds the next level, so one change flows down to the class list. When
 * FindAlternative has been called, the combos open on that stream's subject and type, and Add
 * swaps the streams, restoring the old one if AddStream refuses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuadaRa
{
    public class FormStreams : Form
    {
        private IContainer components = null;

        private GroupBox groupBox1;
        private GroupBox groupBox2;
        /// <summary>
        /// Subject, type and stream indices in display order, matching the combos after their
        /// placeholders and the stream rows.
        /// </summary>
        private List<int> SubjList = new List<int>();
        private List<int> TypeList = new List<int>();
        private List<int> StreamList = new List<int>();
        private SubjectIndexComparer subjectIndexComparer = new SubjectIndexComparer();
        private TypeIndexComparer typeIndexComparer = new TypeIndexComparer();
        private StreamIndexComparer streamIndexComparer = new StreamIndexComparer();
        private Button btnAdd;
        private Button btnCancel;
        private ComboBox ddType;
        private ComboBox ddSubject;
        private Label label1;
        private ListView lvbStream;
        private ColumnHeader columnHeader2;
        private ListView lvbClasses;
        private ColumnHeader Day;
        private ColumnHeader ClassLocation;
        private ColumnHeader StartTime;
        private ColumnHeader EndTime;

        /// <summary>
        /// The stream on the timetable that Add swaps out, or -1 to add without swapping.
        /// </summary>
        private int altStream = -1;

        public FormStreams()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call this before showing the form. It opens on the stream's subject and type, and Add
        /// then swaps the stream for the chosen one.
        /// </summary>
        public void FindAlternative(int streamIndex)
        {
            // Only this method sets altStream, so the swap mode lasts for the rest of this form's
            // life.
            altStream = streamIndex;
        }

        private void FormStreams_Load(object sender, EventArgs e)
        {
            UpdateSubjectList();
        }

        private void UpdateSubjectList()
        {
            ddSubject.Items.Clear();
            // The placeholder keeps index 0, so real subjects start at 1. Setting SelectedIndex at
            // the end raises the change handler, which fills the type combo.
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
            if (altStream > -1)
            {
                // The + 1 skips the placeholder. If the subject is not found, IndexOf gives -1 and
                // the combo falls back to the placeholder at 0.
                ddSubject.SelectedIndex = SubjList.IndexOf(Singleton.Instance.TypeList[Singleton.Instance.StreamList[altStream].type].subject) + 1;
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
            // With the placeholder or no subject selected, only the type placeholder is left, and
            // selecting it clears the stream list through the type handler.
            if (ddSubject.SelectedIndex <= 0)
            {
                ddType.SelectedIndex = 0;
                return;
            }

            TypeList.Clear();
            // SelectedIndex - 1 undoes the placeholder offset to reach the subject's position in
            // SubjList.
            TypeList.AddRange(Singleton.Instance.SubjectList[SubjList[ddSubject.SelectedIndex - 1]].types);
            TypeList.Sort(typeIndexComparer);
            foreach (int index in TypeList)
            {
                ddType.Items.Add(Singleton.Instance.TypeList[index].code + " (" + Singleton.Instance.TypeList[index].name + ")");
            }
            if (altStream > -1)
            {
                // As with subjects, a type not found gives -1 + 1, which selects the placeholder.
                ddType.SelectedIndex = TypeList.IndexOf(Singleton.Instance.StreamList[altStream].type) + 1;
            }
            else
            {
                ddType.SelectedIndex = 0;
            }
        }

        private void UpdateStreamList()
        {
            lvbStream.Items.Clear();
            StreamList.Clear();
            // At the type placeholder StreamList stays empty, so the stream list shows no rows.
            if (ddType.SelectedIndex > 0)
            {
                StreamList.AddRange(Singleton.Instance.TypeList[TypeList[ddType.SelectedIndex - 1]].streams);
                StreamList.Sort(streamIndexComparer);
            }

            foreach (int index in StreamList)
            {
                lvbStream.Items.Add(new ListViewItem(new string[] { Singleton.Instance.StreamToString(index) }));
            }
            // Clearing the rows drops the stream selection, so this call empties the class list.
            UpdateClassList();
        }

        private void UpdateClassList()
        {
            lvbClasses.Items.Clear();
            if (lvbStream.SelectedIndices.Count == 0)
            {
                return;
            }

            // The row index maps back through StreamList to the stream index that
            // FormEquiv.ListClasses is given.
            FormEquiv.ListClasses(lvbClasses, StreamList[lvbStream.SelectedIndices[0]]);
        }

        private void ddSubject_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateTypeList();
        }

        private void ddType_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateStreamList();
        }

        private void lvbStream_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateClassList();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Check for a valid selection
            if (lvbStream.SelectedIndices.Count == 0)
            {
                MessageBox.Show("No stream selected.", "Add Stream", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Disable the stream being swapped out
            bool selected = altStream > -1 && Singleton.Instance.StreamList[altStream].selected;
            // The old flag is kept so it can be put back. The stream is deselected and the states
            // are recomputed before AddStream runs, so the new stream is tried without the old one
            // selected.
            if (altStream > -1)
            {
                Singleton.Instance.StreamList[altStream].selected = false;
                Singleton.Instance.UpdateStates();
            }

            // Add the stream
            if (Singleton.Instance.AddStream(StreamList[lvbStream.SelectedIndices[0]]))
            {
                // AddStream returned true, so the swap stands.
                DialogResult = DialogResult.OK;
                Close();
            }
            else if (altStream > -1)
            {
                // Refused, so the stream being swapped out is put back as it was
                Singleton.Instance.StreamList[altStream].selected = selected;
                // The states are recomputed again after the flag is restored.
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lvbClasses = new System.Windows.Forms.ListView();
            this.Day = new System.Windows.Forms.ColumnHeader();
            this.ClassLocation = new System.Windows.Forms.ColumnHeader();
            this.StartTime = new System.Windows.Forms.ColumnHeader();
            this.EndTime = new System.Windows.Forms.ColumnHeader();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ddType = new System.Windows.Forms.ComboBox();
            this.ddSubject = new System.Windows.Forms.ComboBox();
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
            this.groupBox1.Controls.Add(this.lvbClasses);
            this.groupBox1.Location = new System.Drawing.Point(12, 221);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(422, 176);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Classes";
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
            this.lvbClasses.Location = new System.Drawing.Point(11, 19);
            this.lvbClasses.MultiSelect = false;
            this.lvbClasses.Name = "lvbClasses";
            this.lvbClasses.ShowGroups = false;
            this.lvbClasses.Size = new System.Drawing.Size(400, 145);
            this.lvbClasses.TabIndex = 0;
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
            this.lvbStream.Size = new System.Drawing.Size(400, 132);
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
            this.btnAdd.Text = "Add Stream to Timetable";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // FormStreams
            // 
            this.AcceptButton = this.btnAdd;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(444, 443);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormStreams";
            this.ShowInTaskbar = false;
            this.Text = "Streams";
            this.Load += new System.EventHandler(this.FormStreams_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
