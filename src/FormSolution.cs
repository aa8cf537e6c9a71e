/*
 * Lists the solutions held by Singleton.Instance that pass every filter, orders them with a
 * multi-key comparer whose key order the column headers control, and paints a preview of the
 * selected row. UpdateSolutionList rebuilds solutionList and the ListView rows together, so row i
 * always shows solutionList[i]; the preview painter and btnApply_Click both rely on that mapping.
 * Column clicks and the filter dialog each end in UpdateSolutionList. Apply changes the selected
 * flag on streams, sets DialogResult to OK and closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuadaRa
{
    /// <summary>
    /// Lists the solutions that pass every filter, sorted by solutionComparer, with a preview of
    /// the selected one, and places the chosen solution's streams on the timetable.
    /// </summary>
    public class FormSolution : Form
    {
        private IContainer components = null;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private ListView lvbSolutions;
        private Panel pnlPreview;
        private Button btnFilters;
        private Button btnApply;
        private Button btnCancel;

        /// <summary>
        /// The listed solutions, in row order.
        /// </summary>
        private List<CSolution> solutionList = new List<CSolution>();
        /// <summary>
        /// Keeps parallel Fields and Orders lists, where Fields holds column indices; its first
        /// keys are set by Default in the constructor.
        /// </summary>
        private SolutionComparer solutionComparer = new SolutionComparer();
        /// <summary>
        /// One filter dialog instance is reused each time Filters is clicked.
        /// </summary>
        private FormFilter filterForm = new FormFilter();

        public FormSolution()
        {
            InitializeComponent();

            // One column for each field, in field order, so a column's index is its field.
            foreach (string field in Singleton.Instance.SolutionFields)
            {
                lvbSolutions.Columns.Add(field, 90, HorizontalAlignment.Right);
            }
            solutionComparer.Default();
        }

        private void FormSolution_Load(object sender, EventArgs e)
        {
            UpdateSolutionList();
        }

        private void UpdateSolutionList()
        {
            // TrueForAll returns true on an empty list, so with no filters every solution is
            // listed.
            solutionList = Singleton.Instance.SolutionList.FindAll(delegate(CSolution solution)
            {
                return Singleton.Instance.FilterList.TrueForAll(delegate(CFilter filter) { return filter.Pass(solution); });
            });
            // List.Sort is not stable, so solutions that tie on every key may change places
            // between refreshes.
            solutionList.Sort(solutionComparer);

            lvbSolutions.BeginUpdate();
            lvbSolutions.Items.Clear();
            foreach (CSolution solution in solutionList)
            {
                // Cell i holds field i, which matches column i as added in the constructor.
                string[] items = new string[Singleton.Instance.SolutionFields.Count];
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = solution.FieldToString(i);
                }
                lvbSolutions.Items.Add(new ListViewItem(items));
            }
            lvbSolutions.EndUpdate();
            // Clearing the rows also clears the selection, so this repaint draws no solution until
            // a row is picked again.
            pnlPreview.Invalidate();
        }

        /// <summary>
        /// The clicked field becomes the first key, the others keeping their order behind it; a
        /// click on the first key's column reverses it.
        /// </summary>
        private void lvbSolutions_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Fields needs at least one key here. With Fields [2, 0, 1], clicking column 0 removes
            // it at position 1 and inserts it in front as ascending, giving [0, 2, 1]; clicking
            // column 0 again then flips only its order. A column not yet among the keys has
            // IndexOf -1, so it is inserted without a removal and the key count grows by one.
            if (solutionComparer.Fields[0] == e.Column)
            {
                solutionComparer.Orders[0] = solutionComparer.Orders[0] == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            }
            else
            {
                int i = solutionComparer.Fields.IndexOf(e.Column);
                if (i > -1)
                {
                    solutionComparer.RemoveAt(i);
                }
                solutionComparer.Insert(0, e.Column, SortOrder.Ascending);
            }
            UpdateSolutionList();
        }

        private void lvbSolutions_SelectedIndexChanged(object sender, EventArgs e)
        {
            pnlPreview.Invalidate();
        }

        private void pnlPreview_Paint(object sender, PaintEventArgs e)
        {
            if (lvbSolutions.SelectedIndices.Count == 0)
            {
                return;
            }
            // The selected row index maps straight into solutionList, and the solution's own Index
            // is what the preview is given, drawn over the whole panel.
            Singleton.Instance.DrawSolutionPreview(e.Graphics, new Rectangle(new Point(0, 0), pnlPreview.Size),
                                                   solutionList[lvbSolutions.SelectedIndices[0]].Index);
        }

        private void btnFilters_Click(object sender, EventArgs e)
        {
            // The list is rebuilt only when the dialog returns OK; Cancel leaves the rows as they
            // were.
            if (filterForm.ShowDialog(this) == DialogResult.OK)
            {
                UpdateSolutionList();
            }
        }

        /// <summary>
        /// Each required type's stream in the solution becomes the only selected stream of its
        /// type; Form1 then updates the states.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            if (lvbSolutions.SelectedIndices.Count == 0)
            {
                MessageBox.Show("No solution selected.", "Solutions", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            CSolution solution = solutionList[lvbSolutions.SelectedIndices[0]];

            // Combination[i] picks a position in the i-th list of UniqueStreamList, and that entry
            // is a stream index. If Combination[1] is 2, the stream is UniqueStreamList[1][2].
            // Every stream of that stream's type then gets selected set to whether it is that
            // stream, so within the type only the chosen stream stays selected.
            for (int i = 0; i < Singleton.Instance.UniqueStreamList.Count; i++)
            {
                int stream = Singleton.Instance.UniqueStreamList[i][solution.Combination[i]];

                foreach (int index in Singleton.Instance.TypeList[Singleton.Instance.StreamList[stream].type].streams)
                {
                    Singleton.Instance.StreamList[index].selected = index == stream;
                }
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
            this.lvbSolutions = new System.Windows.Forms.ListView();
            this.btnFilters = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.pnlPreview = new System.Windows.Forms.Panel();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lvbSolutions);
            this.groupBox1.Controls.Add(this.btnFilters);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(760, 259);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Solutions";
            // 
            // lvbSolutions
            // 
            this.lvbSolutions.FullRowSelect = true;
            this.lvbSolutions.HideSelection = false;
            this.lvbSolutions.Location = new System.Drawing.Point(11, 19);
            this.lvbSolutions.MultiSelect = false;
            this.lvbSolutions.Name = "lvbSolutions";
            this.lvbSolutions.ShowGroups = false;
            this.lvbSolutions.Size = new System.Drawing.Size(738, 200);
            this.lvbSolutions.TabIndex = 0;
            this.lvbSolutions.UseCompatibleStateImageBehavior = false;
            this.lvbSolutions.View = System.Windows.Forms.View.Details;
            this.lvbSolutions.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvbSolutions_ColumnClick);
            this.lvbSolutions.SelectedIndexChanged += new System.EventHandler(this.lvbSolutions_SelectedIndexChanged);
            // 
            // btnFilters
            // 
            this.btnFilters.Location = new System.Drawing.Point(11, 225);
            this.btnFilters.Name = "btnFilters";
            this.btnFilters.Size = new System.Drawing.Size(128, 23);
            this.btnFilters.TabIndex = 1;
            this.btnFilters.Text = "Filters...";
            this.btnFilters.UseVisualStyleBackColor = true;
            this.btnFilters.Click += new System.EventHandler(this.btnFilters_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.pnlPreview);
            this.groupBox2.Location = new System.Drawing.Point(12, 277);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(760, 230);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Preview";
            // 
            // pnlPreview
            // 
            this.pnlPreview.Location = new System.Drawing.Point(11, 19);
            this.pnlPreview.Name = "pnlPreview";
            this.pnlPreview.Size = new System.Drawing.Size(738, 200);
            this.pnlPreview.TabIndex = 0;
            this.pnlPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlPreview_Paint);
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(12, 518);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(377, 23);
            this.btnApply.TabIndex = 2;
            this.btnApply.Text = "Use Solution on Timetable";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(395, 518);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(377, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Return to Timetable";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FormSolution
            // 
            this.AcceptButton = this.btnApply;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(784, 553);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSolution";
            this.ShowInTaskbar = false;
            this.Text = "Solutions";
            this.Load += new System.EventHandler(this.FormSolution_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
