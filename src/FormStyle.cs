/*
 * Edits subject colours in a working list and writes them back to the subjects only when OK is
 * clicked, so Cancel discards the edits. Rows are shown in SubjList order, which is subject order
 * sorted by the comparer. Row i therefore refers to subject SubjList[i], and that index is used to
 * reach both the working colour and the subject.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuadaRa
{
    public class FormStyle : Form
    {
        private IContainer components = null;
        private GroupBox groupBox1;
        private ListView lvbSubjects;
        private ColumnHeader SubjectName;
        private ColumnHeader SubjectColour;
        private Button btnColour;
        private Button btnOK;
        private Button btnCancel;
        private ColorDialog colorDialog1;

        /// <summary>
        /// Subject indices in row order.
        /// </summary>
        private List<int> SubjList = new List<int>();
        /// <summary>
        /// Working copy of each subject's colour, at the same index as Singleton.Instance.SubjectList.
        /// The subjects change only on OK.
        /// </summary>
        private List<Color> colourList = new List<Color>();
        private SubjectIndexComparer subjectIndexComparer = new SubjectIndexComparer();

        public FormStyle()
        {
            InitializeComponent();
        }

        private void FormStyle_Load(object sender, EventArgs e)
        {
            // The working colours and the row order are rebuilt from the current subjects before
            // the rows are filled.
            colourList.Clear();
            SubjList.Clear();
            for (int i = 0; i < Singleton.Instance.SubjectList.Count; i++)
            {
                colourList.Add(Singleton.Instance.SubjectList[i].colour);
                SubjList.Add(i);
            }
            SubjList.Sort(subjectIndexComparer);
            UpdateSubjectList();
        }

        private void UpdateSubjectList()
        {
            lvbSubjects.Items.Clear();
            foreach (int index in SubjList)
            {
                ListViewItem item = new ListViewItem(new string[] { Singleton.Instance.SubjectList[index].name, "" });
                // Without this the item's own style would apply to every cell and the colour
                // cell's BackColor would not show.
                item.UseItemStyleForSubItems = false;
                item.SubItems[1].BackColor = colourList[index];
                lvbSubjects.Items.Add(item);
            }
        }

        private void btnColour_Click(object sender, EventArgs e)
        {
            if (lvbSubjects.SelectedIndices.Count == 0)
            {
                MessageBox.Show("No subject selected.", "Edit Colours", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            int i = lvbSubjects.SelectedIndices[0];

            // The dialog opens on the working colour for the row's subject, found through
            // SubjList.
            colorDialog1.Color = colourList[SubjList[i]];
            if (colorDialog1.ShowDialog(this) != DialogResult.OK)
                return;

            colourList[SubjList[i]] = colorDialog1.Color;
            // Only the one cell is repainted, so the row order and the selection stay as they are.
            lvbSubjects.Items[i].SubItems[1].BackColor = colorDialog1.Color;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // colourList has one entry per subject, built at Load in subject order, so index i
            // here is subject i, not a row.
            for (int i = 0; i < colourList.Count; i++)
            {
                Singleton.Instance.SubjectList[i].colour = colourList[i];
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
            this.lvbSubjects = new System.Windows.Forms.ListView();
            this.SubjectName = new System.Windows.Forms.ColumnHeader();
            this.SubjectColour = new System.Windows.Forms.ColumnHeader();
            this.btnColour = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lvbSubjects);
            this.groupBox1.Controls.Add(this.btnColour);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(300, 247);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Subject Colours";
            // 
            // lvbSubjects
            // 
            this.lvbSubjects.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.SubjectName,
            this.SubjectColour});
            this.lvbSubjects.FullRowSelect = true;
            this.lvbSubjects.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvbSubjects.HideSelection = false;
            this.lvbSubjects.Location = new System.Drawing.Point(11, 19);
            this.lvbSubjects.MultiSelect = false;
            this.lvbSubjects.Name = "lvbSubjects";
            this.lvbSubjects.Size = new System.Drawing.Size(278, 188);
            this.lvbSubjects.TabIndex = 0;
            this.lvbSubjects.UseCompatibleStateImageBehavior = false;
            this.lvbSubjects.View = System.Windows.Forms.View.Details;
            // 
            // SubjectName
            // 
            this.SubjectName.Text = "Subject";
            this.SubjectName.Width = 170;
            // 
            // SubjectColour
            // 
            this.SubjectColour.Text = "Colour";
            this.SubjectColour.Width = 80;
            // 
            // btnColour
            // 
            this.btnColour.Location = new System.Drawing.Point(11, 213);
            this.btnColour.Name = "btnColour";
            this.btnColour.Size = new System.Drawing.Size(278, 23);
            this.btnColour.TabIndex = 1;
            this.btnColour.Text = "Change Colour...";
            this.btnColour.UseVisualStyleBackColor = true;
            this.btnColour.Click += new System.EventHandler(this.btnColour_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(12, 270);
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
            this.btnCancel.Location = new System.Drawing.Point(165, 270);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(147, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // colorDialog1
            // 
            this.colorDialog1.FullOpen = true;
            // 
            // FormStyle
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(324, 305);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormStyle";
            this.ShowInTaskbar = false;
            this.Text = "Colours";
            this.Load += new System.EventHandler(this.FormStyle_Load);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
