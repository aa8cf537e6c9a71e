/*
 * Lets the user move each stream type between a Required list and an Ignored list, with both lists
 * grouped by subject. On load, each type's required flag is copied from the shared Singleton into
 * reqList. The arrow buttons flip one flag and rebuild both lists from reqList. Save Changes
 * writes every flag back to TypeList and closes the form, while Return to Timetable leaves
 * TypeList untouched. The subject groups must exist before UpdateLists runs, because each item
 * finds its group by subject name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace QuadaRa
{
    /// <summary>
    /// Summary description for FormStreamSettings.
    /// </summary>
    public class FormStreamSettings : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ListView lvbRequired;
        private System.Windows.Forms.ColumnHeader Code;
        private System.Windows.Forms.ColumnHeader TypeName;
        private System.Windows.Forms.ListView lvbIgnored;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button btnIgnore;
        private System.Windows.Forms.Button btnRequire;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblReq;
        private System.Windows.Forms.Label lblIgnore;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// Required variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Working copy of the required flags, where entry i belongs to TypeList[i]; edits stay
        /// here until Save Changes copies them back.
        /// </summary>
        private List<bool> reqList;

        public FormStreamSettings()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            reqList = new List<bool>();
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormStreamSettings));
            this.lvbRequired = new System.Windows.Forms.ListView();
            this.Code = new System.Windows.Forms.ColumnHeader();
            this.TypeName = new System.Windows.Forms.ColumnHeader();
            this.lvbIgnored = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.btnIgnore = new System.Windows.Forms.Button();
            this.btnRequire = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblIgnore = new System.Windows.Forms.Label();
            this.lblReq = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvbRequired
            // 
            this.lvbRequired.AllowColumnReorder = true;
            this.lvbRequired.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Code,
            this.TypeName});
            this.lvbRequired.FullRowSelect = true;
            this.lvbRequired.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvbRequired.Location = new System.Drawing.Point(11, 37);
            this.lvbRequired.MultiSelect = false;
            this.lvbRequired.Name = "lvbRequired";
            this.lvbRequired.Size = new System.Drawing.Size(200, 200);
            this.lvbRequired.TabIndex = 1;
            this.lvbRequired.UseCompatibleStateImageBehavior = false;
            this.lvbRequired.View = System.Windows.Forms.View.Details;
            // 
            // Code
            // 
            this.Code.Text = "Code";
            this.Code.Width = 40;
            // 
            // TypeName
            // 
            this.TypeName.Text = "Type";
            this.TypeName.Width = 120;
            // 
            // lvbIgnored
            // 
            this.lvbIgnored.AllowColumnReorder = true;
            this.lvbIgnored.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvbIgnored.FullRowSelect = true;
            this.lvbIgnored.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvbIgnored.Location = new System.Drawing.Point(273, 37);
            this.lvbIgnored.MultiSelect = false;
            this.lvbIgnored.Name = "lvbIgnored";
            this.lvbIgnored.Size = new System.Drawing.Size(200, 200);
            this.lvbIgnored.TabIndex = 3;
            this.lvbIgnored.UseCompatibleStateImageBehavior = false;
            this.lvbIgnored.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Code";
            this.columnHeader1.Width = 40;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Type";
            this.columnHeader2.Width = 120;
            // 
            // btnIgnore
            // 
            this.btnIgnore.Location = new System.Drawing.Point(217, 111);
            this.btnIgnore.Name = "btnIgnore";
            this.btnIgnore.Size = new System.Drawing.Size(50, 23);
            this.btnIgnore.TabIndex = 4;
            this.btnIgnore.Text = ">>>>";
            this.btnIgnore.UseVisualStyleBackColor = true;
            this.btnIgnore.Click += new System.EventHandler(this.btnIgnore_Click);
            // 
            // btnRequire
            // 
            this.btnRequire.Location = new System.Drawing.Point(217, 140);
            this.btnRequire.Name = "btnRequire";
            this.btnRequire.Size = new System.Drawing.Size(50, 23);
            this.btnRequire.TabIndex = 5;
            this.btnRequire.Text = "<<<<";
            this.btnRequire.UseVisualStyleBackColor = true;
            this.btnRequire.Click += new System.EventHandler(this.button2_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblIgnore);
            this.groupBox1.Controls.Add(this.lblReq);
            this.groupBox1.Controls.Add(this.lvbRequired);
            this.groupBox1.Controls.Add(this.btnRequire);
            this.groupBox1.Controls.Add(this.lvbIgnored);
            this.groupBox1.Controls.Add(this.btnIgnore);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(484, 248);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Subject Streams for Timetable";
            // 
            // lblIgnore
            // 
            this.lblIgnore.AutoSize = true;
            this.lblIgnore.Location = new System.Drawing.Point(270, 21);
            this.lblIgnore.Name = "lblIgnore";
            this.lblIgnore.Size = new System.Drawing.Size(43, 13);
            this.lblIgnore.TabIndex = 2;
            this.lblIgnore.Text = "Ignored";
            // 
            // lblReq
            // 
            this.lblReq.AutoSize = true;
            this.lblReq.Location = new System.Drawing.Point(11, 21);
            this.lblReq.Name = "lblReq";
            this.lblReq.Size = new System.Drawing.Size(50, 13);
            this.lblReq.TabIndex = 0;
            this.lblReq.Text = "Required";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(12, 271);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(239, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "Save Changes";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(257, 271);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(239, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Return to Timetable";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FormStreamSettings
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(508, 306);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormStreamSettings";
            this.ShowInTaskbar = false;
            this.Text = "Stream Settings";
            this.Load += new System.EventHandler(this.FormStreamSettings_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private void UpdateLists()
        {
            // Both lists are rebuilt from reqList on every call, so the two views always show each
            // type exactly once.
            lvbRequired.Items.Clear();
            lvbIgnored.Items.Clear();
            for (int i = 0; i < reqList.Count; i++)
            {
                // The first column shows the type's code as text and the second shows its name.
                string[] items = { Singleton.Instance.TypeList[i].code.ToString(), Singleton.Instance.TypeList[i].name };
                if (reqList[i])
                {
                    // The group is looked up by the type's subject string, which must match a
                    // subject name added as a group key in the Load handler.
                    lvbRequired.Items.Add(new ListViewItem(items, lvbRequired.Groups[Singleton.Instance.TypeList[i].subject]));
                    // Tag keeps the TypeList index, so a selected row maps back to its reqList
                    // entry even after grouping changes the display order.
                    lvbRequired.Items[lvbRequired.Items.Count - 1].Tag = i;
                }
                else
                {
                    lvbIgnored.Items.Add(new ListViewItem(items, lvbIgnored.Groups[Singleton.Instance.TypeList[i].subject]));
                    lvbIgnored.Items[lvbIgnored.Items.Count - 1].Tag = i;
                }        
            }
        }

        private void btnIgnore_Click(object sender, System.EventArgs e)
        {
            // MultiSelect is off, so at most one row can be selected; with no selection the flags
            // stay as they were, but the lists are still rebuilt.
            if (lvbRequired.SelectedIndices.Count > 0)
            {
                reqList[(int)lvbRequired.SelectedItems[0].Tag] = false;
            }
            UpdateLists();
        }

        private void button2_Click(object sender, System.EventArgs e)
        {
            if (lvbIgnored.SelectedIndices.Count > 0)
            {
                reqList[(int)lvbIgnored.SelectedItems[0].Tag] = true;
            }
            UpdateLists();
        }

        private void FormStreamSettings_Load(object sender, System.EventArgs e)
        {
            lvbRequired.Groups.Clear();
            lvbIgnored.Groups.Clear();
            foreach (CSubject S in Singleton.Instance.SubjectList)
            {
                lvbRequired.Groups.Add(S.name, S.name);
                lvbIgnored.Groups.Add(S.name, S.name);
            }
            // Clearing first stops a repeated Load from adding a second set of flags after the
            // first.
            reqList.Clear();

            for (int i = 0; i < Singleton.Instance.TypeList.Count; i++)
            {
                // One flag per type, in TypeList order; for example, three types give reqList
                // entries 0, 1 and 2.
                reqList.Add(Singleton.Instance.TypeRequired(i));
            }
            UpdateLists();
            this.Focus();
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // This relies on reqList still matching TypeList index for index, as it was built in
            // Load.
            for (int i = 0; i < reqList.Count; i++)
            {
                Singleton.Instance.TypeList[i].required = reqList[i];
            }
            Close();
        }
    }
}
