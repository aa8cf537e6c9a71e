/*
 * Shows the filter list held by Singleton.Instance.FilterList and lets the user add, edit or
 * remove entries. On load it copies the list into filterList, so changes stay local until OK
 * writes the copy back, and Cancel leaves the shared list unchanged. Add and Edit both go through
 * one reused FormFilterDetails dialog. After each change UpdateFilterList rebuilds every row, so
 * row N always shows filterList[N].
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuadaRa
{
    public class FormFilter : Form
    {
        private IContainer components = null;
        private GroupBox groupBox1;
        private ListView lvbFilters;
        private ColumnHeader Criteria;
        private ColumnHeader Type;
        private ColumnHeader Test;
        private ColumnHeader Value;
        private Button btnRemove;
        private Button btnEdit;
        private Button btnAdd;
        private Button btnCancel;
        private Button btnOK;

        /// <summary>
        /// Working copy edited by the dialog. It is replaced on every Load, so reopening the form
        /// discards uncommitted edits.
        /// </summary>
        List<CFilter> filterList;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormFilter));
            groupBox1 = new GroupBox();
            btnRemove = new Button();
            btnEdit = new Button();
            btnAdd = new Button();
            lvbFilters = new ListView();
            Criteria = new ColumnHeader(0);
            Type = new ColumnHeader();
            Test = new ColumnHeader();
            Value = new ColumnHeader();
            btnCancel = new Button();
            btnOK = new Button();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(btnRemove);
            groupBox1.Controls.Add(btnEdit);
            groupBox1.Controls.Add(btnAdd);
            groupBox1.Controls.Add(lvbFilters);
            groupBox1.Location = new Point(12, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(420, 259);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Filters";
            // 
            // btnRemove
            // 
            btnRemove.Location = new Point(281, 225);
            btnRemove.Name = "btnRemove";
            btnRemove.Size = new Size(128, 23);
            btnRemove.TabIndex = 3;
            btnRemove.Text = "Remove";
            btnRemove.UseVisualStyleBackColor = true;
            btnRemove.Click += new EventHandler(btnRemove_Click);
            // 
            // btnEdit
            // 
            btnEdit.Location = new Point(146, 225);
            btnEdit.Name = "btnEdit";
            btnEdit.Size = new Size(128, 23);
            btnEdit.TabIndex = 2;
            btnEdit.Text = "Edit";
            btnEdit.UseVisualStyleBackColor = true;
            btnEdit.Click += new EventHandler(btnEdit_Click);
            // 
            // btnAdd
            // 
            btnAdd.Location = new Point(11, 225);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new Size(128, 23);
            btnAdd.TabIndex = 1;
            btnAdd.Text = "Add";
            btnAdd.UseVisualStyleBackColor = true;
            btnAdd.Click += new EventHandler(btnAdd_Click);
            // 
            // lvbFilters
            // 
            lvbFilters.Columns.AddRange(new ColumnHeader[] {
                Criteria,
                Type,
                Test,
                Value});
            lvbFilters.FullRowSelect = true;
            lvbFilters.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvbFilters.HideSelection = false;
            lvbFilters.Location = new Point(11, 19);
            lvbFilters.MultiSelect = false;
            lvbFilters.Name = "lvbFilters";
            lvbFilters.ShowGroups = false;
            lvbFilters.Size = new Size(398, 200);
            lvbFilters.TabIndex = 0;
            lvbFilters.UseCompatibleStateImageBehavior = false;
            lvbFilters.View = View.Details;
            // 
            // Criteria
            // 
            Criteria.Text = "Criteria";
            Criteria.Width = 120;
            // 
            // Type
            // 
            Type.Text = "Type";
            Type.Width = 80;
            // 
            // Test
            // 
            Test.Text = "Test";
            Test.TextAlign = HorizontalAlignment.Right;
            // 
            // Value
            // 
            Value.Text = "Value";
            Value.TextAlign = HorizontalAlignment.Right;
            Value.Width = 80;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(225, 282);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(207, 23);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.Location = new Point(12, 282);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(207, 23);
            btnOK.TabIndex = 1;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // FormFilter
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(444, 317);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(groupBox1);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormFilter";
            ShowInTaskbar = false;
            Text = "Filters";
            Load += new EventHandler(FormFilter_Load);
            groupBox1.ResumeLayout(false);
            ResumeLayout(false);
        }

        public FormFilter()
        {
            InitializeComponent();
        }

        private void FormFilter_Load(object sender, EventArgs e)
        {
            // Copies the list itself, so adding or removing entries here does not touch the shared
            // list before OK.
            filterList = new List<CFilter>(Singleton.Instance.FilterList);
            UpdateFilterList();
        }

        private void UpdateFilterList()
        {

            lvbFilters.Items.Clear();

            foreach (CFilter filter in filterList)
            {
                // Columns map to Criteria, Type, Test and Value. Criteria and Test are used as
                // indexes into the Singleton's SolutionFields and Tests tables, and Exclude is
                // shown as Exclude or Include.
                string[] sa = { Singleton.Instance.SolutionFields[filter.Criteria], (filter.Exclude?"Exclude":"Include"), Singleton.Instance.Tests[(int)filter.Test], filter.ReferenceToString() };
                ListViewItem lvi = new ListViewItem(sa);
                lvbFilters.Items.Add(lvi);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Commits by replacing the shared list with this working copy.
            Singleton.Instance.FilterList = filterList;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// A single details dialog shared by Add and Edit. Its Filter property is set before each
        /// ShowDialog: null for a new filter, or the selected entry for an edit.
        /// </summary>
        FormFilterDetails detailsForm = new FormFilterDetails();

        private void btnAdd_Click(object sender, EventArgs e)
        {
            detailsForm.Filter = null;

            if (detailsForm.ShowDialog(this) == DialogResult.Cancel)
                return;

            filterList.Add(detailsForm.Filter);

            UpdateFilterList();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one index is selected. It lines up with filterList
            // because rows are built in list order.
            if (lvbFilters.SelectedIndices.Count == 0 || lvbFilters.SelectedIndices[0] == -1)
            {
                MessageBox.Show("No filter selected.", "Edit Filter", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            int i = lvbFilters.SelectedIndices[0];


            detailsForm.Filter = filterList[i];

            if (detailsForm.ShowDialog(this) == DialogResult.Cancel)
                return;

            // Removing and then inserting at i keeps the edited filter in its original position.
            filterList.RemoveAt(i);
            filterList.Insert(i, detailsForm.Filter);

            UpdateFilterList();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (lvbFilters.SelectedIndices.Count == 0 || lvbFilters.SelectedIndices[0] == -1)
            {
                MessageBox.Show("No filter selected.", "Edit Filter", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            int i = lvbFilters.SelectedIndices[0];

            filterList.RemoveAt(i);

            UpdateFilterList();

        }
    }
}
