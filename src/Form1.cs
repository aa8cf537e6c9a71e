/*
 * Main window of a timetable program. It paints the shared timetable held by Singleton.Instance
 * onto panel1 and passes menu and right-click commands to child dialogs that are built once and
 * reused. After most dialogs it calls UpdateStates and repaints the panel. Two importers read
 * HTML-table timetable files line by line. They fill subject, type, stream and class lists that
 * point to one another by list index, then set colours and rebuild the derived data. A right-click
 * stores the clicked day, hour and minute in fields that the context-menu handlers read later. The
 * print commands store the chosen colour mode in printColour, which PrintPage reads for every
 * page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace QuadaRa
{
	/// <summary>
	/// The form which contains all forms.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Designer container. contextMenuStrip1 is registered with it, so Dispose releases it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		//Child forms which are created once and constantly reused
		private FormStyle styleForm;
		private FormFind findForm;
		/// <summary>
		/// A second FormFind, kept apart from findForm so that the day and time presets written
		/// before a time search do not carry over into the add-by-time dialog.
		/// </summary>
		private FormFind findTimeForm;
		private FormStreamSettings streamSettingsForm;
		private FormStreams streamsForm;
		/// <summary>
		/// A separate FormStreams for alternatives, because FindAlternative prepares it for one
		/// stream while streamsForm is used for subject browsing.
		/// </summary>
		private FormStreams altStreamsForm;
		/// <summary>
		/// Given a StreamIndex before each showing. equivForm below is shown without one.
		/// </summary>
		private FormEquiv findEquivForm;
		private FormEquiv equivForm;
		private FormSolution solutionForm;
		/// <summary>
		/// Shown before solutionForm. If it returns Cancel, the solutions window never opens.
		/// </summary>
		private FormProgress progressForm;
		/// <summary>
		/// One instance serves the add from menu, add at a clicked time, and edit paths.
		/// AddFromTime or Edit prepares it before ShowDialog.
		/// </summary>
		private FormUnavailableTimeslot unavailableForm;
		private FormAbout aboutForm;

		/// <summary>
		/// Timetable position of the last right-click that opened the context menu. Every
		/// context-menu handler searches the timetable at this position, not at the current cursor.
		/// </summary>
		Int32 clickDay, clickHour, clickMins;

		/// <summary>
		/// Whether the timetable prints in colour, asked before each print or preview starts.
		/// </summary>
		Boolean printColour;

		/// <summary>
		/// Constructor.
		/// </summary>
		public Form1()
		{
			// Must run first, because it creates pageSetupDialog1 and binds it to printDocument1
			// before the page settings below are changed.
			InitializeComponent();

			//Create forms
			styleForm = new FormStyle();
			findForm = new FormFind();
			findTimeForm = new FormFind();
			streamSettingsForm = new FormStreamSettings();
			streamsForm = new FormStreams();
			altStreamsForm = new FormStreams();
			equivForm = new FormEquiv();
			findEquivForm = new FormEquiv();
			solutionForm = new FormSolution();
			progressForm = new FormProgress();
			unavailableForm = new FormUnavailableTimeslot();
			aboutForm = new FormAbout();

			clickDay = clickHour = clickMins = 0;

			pageSetupDialog1.PageSettings.Landscape = true;
			// Margins are in hundredths of an inch, so 39 on every side is about 1 cm. Since the
			// dialog is bound to printDocument1, these become that document's default page
			// settings for print and preview.
			pageSetupDialog1.PageSettings.Margins = new System.Drawing.Printing.Margins(39, 39, 39, 39);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only managed components are released, and only when called through Dispose rather
			// than from a finaliser.
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
		/// <summary>
		/// The menu text does not follow these field names: saveToolStripMenuItem shows "&amp;Open"
		/// and saveAsToolStripMenuItem shows "&amp;Save". Both are created disabled and have no
		/// Click handler.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ToolStripMenuItem dataToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem importFromHTMLToolStripMenuItem;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem addAClassToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem coloursAndStylesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem subjectStreamsToolStripMenuItem;
		/// <summary>
		/// contextMenuStrip1_Opening enables its items by position: 0 find class, 1 alternatives, 2
		/// equivalents, 3 remove, 4 separator, 5 to 7 unavailable-timeslot commands. Reordering the
		/// AddRange list in InitializeComponent changes which item each line controls.
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem deleteClassToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem streamSettingsToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pageSetupToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem printPreviewToolStripMenuItem;
		/// <summary>
		/// One document shared by the print, page setup and preview dialogs, so page setup changes
		/// reach both printing and preview.
		/// </summary>
		private System.Drawing.Printing.PrintDocument printDocument1;
		private System.Windows.Forms.PrintDialog printDialog1;
		private System.Windows.Forms.PageSetupDialog pageSetupDialog1;
		private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
		private System.Windows.Forms.ToolStripMenuItem findClassAtThisTimeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem findAlternativeStreamToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem viewEquivalentStreamsToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripMenuItem exportImageToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem colourToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem greyscaleToolStripMenuItem;
		/// <summary>
		/// Passed to ExportImage by both export commands. Its filter offers PNG, JPEG, GIF and BMP.
		/// </summary>
		private System.Windows.Forms.SaveFileDialog saveFileDialogImg;
		private System.Windows.Forms.ToolStripMenuItem viewEquivalentStreamsToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem optimiserToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem viewSolutionsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem addUnavailableTimeslotToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripMenuItem addUnavailableTimeslotToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem removeUnavailableTimeslotToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editUnavToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem importSInetXLSFileToolStripMenuItem;
		/// <summary>
		/// Opens .xls or .csv files for ImportXLS.
		/// </summary>
		private System.Windows.Forms.OpenFileDialog openFileDialog2;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.exportImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.colourToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.greyscaleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.pageSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.printPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.dataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.importFromHTMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.addAClassToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.subjectStreamsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewEquivalentStreamsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.addUnavailableTimeslotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.streamSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.coloursAndStylesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.optimiserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewSolutionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.panel1 = new System.Windows.Forms.Panel();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.findClassAtThisTimeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.findAlternativeStreamToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewEquivalentStreamsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteClassToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.addUnavailableTimeslotToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.editUnavToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeUnavailableTimeslotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.printDialog1 = new System.Windows.Forms.PrintDialog();
			this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
			this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
			this.saveFileDialogImg = new System.Windows.Forms.SaveFileDialog();
			this.importSInetXLSFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openFileDialog2 = new System.Windows.Forms.OpenFileDialog();
			this.menuStrip1.SuspendLayout();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.dataToolStripMenuItem,
            this.optimiserToolStripMenuItem,
            this.helpToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.menuStrip1.Size = new System.Drawing.Size(800, 24);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.saveAsToolStripMenuItem1,
            this.toolStripSeparator5,
            this.exportImageToolStripMenuItem,
            this.toolStripSeparator3,
            this.pageSetupToolStripMenuItem,
            this.printPreviewToolStripMenuItem,
            this.printToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
			this.fileToolStripMenuItem.Text = "&File";
			// 
			// newToolStripMenuItem
			// 
			this.newToolStripMenuItem.Name = "newToolStripMenuItem";
			this.newToolStripMenuItem.ShortcutKeyDisplayString = "";
			this.newToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Control)));
			this.newToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
			this.newToolStripMenuItem.Text = "&New";
			this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
			// 
			// saveToolStripMenuItem
			// 
			this.saveToolStripMenuItem.Enabled = false;
			this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
			this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control)));
			this.saveToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
			this.saveToolStripMenuItem.Text = "&Open";
			// 
			// saveAsToolStripMenuItem
			// 
			this.saveAsToolStripMenuItem.Enabled = false;
			this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			this.saveAsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control)));
			this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
			this.saveAsToolStripMenuItem.Text = "&Save";
			// 
			// saveAsToolStripMenuItem1
			// 
			this.saveAsToolStripMenuItem1.Enabled = false;
			this.saveAsToolStripMenuItem1.Name = "saveAsToolStripMenuItem1";
			this.saveAsToolStripMenuItem1.Size = new System.Drawing.Size(151, 22);
			this.saveAsToolStripMenuItem1.Text = "Save &As";
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(148, 6);
			// 
			// exportImageToolStripMenuItem
			// 
			this.exportImageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.colourToolStripMenuItem,
            this.greyscaleToolStripMenuItem});
			this.exportImageToolStripMenuItem.Name = "exportImageToolStripMenuItem";
			this.exportImageToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
			this.exportImageToolStripMenuItem.Text = "Export &Image";
			// 
			// colourToolStripMenuItem
			// 
			this.colourToolStripMenuItem.Name = "colourToolStripMenuItem";
			this.colourToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
			this.colourToolStripMenuItem.Text = "&Colour";
			this.colourToolStripMenuItem.Click += new System.EventHandler(this.colourToolStripMenuItem_Click);
			// 
			// greyscaleToolStripMenuItem
			// 
			this.greyscaleToolStripMenuItem.Name = "greyscaleToolStripMenuItem";
			this.greyscaleToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
			this.greyscaleToolStripMenuItem.Text = "&Greyscale";
			this.greyscaleToolStripMenuItem.Click += new System.EventHandler(this.greyscaleToolStripMenuItem_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(148, 6);
			// 
			// pageSetupToolStripMenuItem
			// 
			this.pageSetupToolStripMenuItem.Name = "pageSetupToolStripMenuItem";
			this.pageSetupToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
			this.pageSetupToolStripMenuItem.Text = "Page Set&up";
			this.pageSetupToolStripMenuItem.Click += new System.EventHandler(this.pageSetupToolStripMenuItem_Click);
			// 
			// printPreviewToolStripMenuItem
			// 
			this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
			this.printPreviewToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
			this.printPreviewToolStripMenuItem.Text = "Print Pre&view";
			this.printPreviewToolStripMenuItem.Click += new System.EventHandler(this.printPreviewToolStripMenuItem_Click);
			// 
			// printToolStripMenuItem
			// 
			this.printToolStripMenuItem.Name = "printToolStripMenuItem";
			this.printToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control)));
			this.printToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
			this.printToolStripMenuItem.Text = "&Print";
			this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
			// 
			// dataToolStripMenuItem
			// 
			this.dataToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importFromHTMLToolStripMenuItem,
            this.importSInetXLSFileToolStripMenuItem,
            this.toolStripSeparator1,
            this.addAClassToolStripMenuItem,
            this.subjectStreamsToolStripMenuItem,
            this.viewEquivalentStreamsToolStripMenuItem1,
            this.toolStripSeparator4,
            this.addUnavailableTimeslotToolStripMenuItem,
            this.toolStripSeparator2,
            this.streamSettingsToolStripMenuItem,
            this.coloursAndStylesToolStripMenuItem});
			this.dataToolStripMenuItem.Name = "dataToolStripMenuItem";
			this.dataToolStripMenuItem.Size = new System.Drawing.Size(65, 20);
			this.dataToolStripMenuItem.Text = "&Timetable";
			// 
			// importFromHTMLToolStripMenuItem
			// 
			this.importFromHTMLToolStripMenuItem.Name = "importFromHTMLToolStripMenuItem";
			this.importFromHTMLToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
			this.importFromHTMLToolStripMenuItem.Text = "&Import SI-net &HTML File";
			this.importFromHTMLToolStripMenuItem.Click += new System.EventHandler(this.importFromHTMLToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(201, 6);
			// 
			// addAClassToolStripMenuItem
			// 
			this.addAClassToolStripMenuItem.Name = "addAClassToolStripMenuItem";
			this.addAClassToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
			this.addAClassToolStripMenuItem.Text = "Add Stream by &Time";
			this.addAClassToolStripMenuItem.Click += new System.EventHandler(this.addAClassToolStripMenuItem_Click);
			// 
			// subjectStreamsToolStripMenuItem
			// 
			this.subjectStreamsToolStripMenuItem.Name = "subjectStreamsToolStripMenuItem";
			this.subjectStreamsToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
			this.subjectStreamsToolStripMenuItem.Text = "Add Stream by &Subject";
			this.subjectStreamsToolStripMenuItem.Click += new System.EventHandler(this.subjectStreamsToolStripMenuItem_Click);
			// 
			// viewEquivalentStreamsToolStripMenuItem1
			// 
			this.viewEquivalentStreamsToolStripMenuItem1.Name = "viewEquivalentStreamsToolStripMenuItem1";
			this.viewEquivalentStreamsToolStripMenuItem1.Size = new System.Drawing.Size(204, 22);
			this.viewEquivalentStreamsToolStripMenuItem1.Text = "View &Equivalent Streams";
			this.viewEquivalentStreamsToolStripMenuItem1.Click += new System.EventHandler(this.viewEquivalentStreamsToolStripMenuItem1_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(201, 6);
			// 
			// addUnavailableTimeslotToolStripMenuItem
			// 
			this.addUnavailableTimeslotToolStripMenuItem.Name = "addUnavailableTimeslotToolStripMenuItem";
			this.addUnavailableTimeslotToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
			this.addUnavailableTimeslotToolStripMenuItem.Text = "Add &Unavailable Timeslot";
			this.addUnavailableTimeslotToolStripMenuItem.Click += new System.EventHandler(this.addUnavailableTimeslotToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(201, 6);
			// 
			// streamSettingsToolStripMenuItem
			// 
			this.streamSettingsToolStripMenuItem.Name = "streamSettingsToolStripMenuItem";
			this.streamSettingsToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
			this.streamSettingsToolStripMenuItem.Text = "Edit St&ream Settings";
			this.streamSettingsToolStripMenuItem.Click += new System.EventHandler(this.streamSettingsToolStripMenuItem_Click);
			// 
			// coloursAndStylesToolStripMenuItem
			// 
			this.coloursAndStylesToolStripMenuItem.Name = "coloursAndStylesToolStripMenuItem";
			this.coloursAndStylesToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
			this.coloursAndStylesToolStripMenuItem.Text = "Edit &Colours";
			this.coloursAndStylesToolStripMenuItem.Click += new System.EventHandler(this.coloursAndStylesToolStripMenuItem_Click);
			// 
			// optimiserToolStripMenuItem
			// 
			this.optimiserToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewSolutionsToolStripMenuItem});
			this.optimiserToolStripMenuItem.Name = "optimiserToolStripMenuItem";
			this.optimiserToolStripMenuItem.Size = new System.Drawing.Size(60, 20);
			this.optimiserToolStripMenuItem.Text = "&Optimise";
			// 
			// viewSolutionsToolStripMenuItem
			// 
			this.viewSolutionsToolStripMenuItem.Name = "viewSolutionsToolStripMenuItem";
			this.viewSolutionsToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
			this.viewSolutionsToolStripMenuItem.Text = "&Compute Solutions";
			this.viewSolutionsToolStripMenuItem.Click += new System.EventHandler(this.viewSolutionsToolStripMenuItem_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
			this.helpToolStripMenuItem.Text = "&Help";
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
			this.aboutToolStripMenuItem.Text = "&About";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// panel1
			// 
			this.panel1.BackColor = this.BackColor;
			this.panel1.Location = new System.Drawing.Point(0, 24);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(800, 561);
			this.panel1.TabIndex = 1;
			this.panel1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseClick);
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.findClassAtThisTimeToolStripMenuItem,
            this.findAlternativeStreamToolStripMenuItem,
            this.viewEquivalentStreamsToolStripMenuItem,
            this.deleteClassToolStripMenuItem,
            this.toolStripSeparator6,
            this.addUnavailableTimeslotToolStripMenuItem1,
            this.editUnavToolStripMenuItem,
            this.removeUnavailableTimeslotToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.contextMenuStrip1.Size = new System.Drawing.Size(225, 164);
			this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
			// 
			// findClassAtThisTimeToolStripMenuItem
			// 
			this.findClassAtThisTimeToolStripMenuItem.Name = "findClassAtThisTimeToolStripMenuItem";
			this.findClassAtThisTimeToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
			this.findClassAtThisTimeToolStripMenuItem.Text = "Find Class at this &Time...";
			this.findClassAtThisTimeToolStripMenuItem.Click += new System.EventHandler(this.findClassAtThisTimeToolStripMenuItem_Click);
			// 
			// findAlternativeStreamToolStripMenuItem
			// 
			this.findAlternativeStreamToolStripMenuItem.Name = "findAlternativeStreamToolStripMenuItem";
			this.findAlternativeStreamToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
			this.findAlternativeStreamToolStripMenuItem.Text = "&Alternative Streams...";
			this.findAlternativeStreamToolStripMenuItem.Click += new System.EventHandler(this.findAlternativeStreamToolStripMenuItem_Click);
			// 
			// viewEquivalentStreamsToolStripMenuItem
			// 
			this.viewEquivalentStreamsToolStripMenuItem.Name = "viewEquivalentStreamsToolStripMenuItem";
			this.viewEquivalentStreamsToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
			this.viewEquivalentStreamsToolStripMenuItem.Text = "E&quivalent Streams..";
			this.viewEquivalentStreamsToolStripMenuItem.Click += new System.EventHandler(this.viewEquivalentStreamsToolStripMenuItem_Click);
			// 
			// deleteClassToolStripMenuItem
			// 
			this.deleteClassToolStripMenuItem.Name = "deleteClassToolStripMenuItem";
			this.deleteClassToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
			this.deleteClassToolStripMenuItem.Text = "&Remove Stream";
			this.deleteClassToolStripMenuItem.Click += new System.EventHandler(this.deleteClassToolStripMenuItem_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(221, 6);
			// 
			// addUnavailableTimeslotToolStripMenuItem1
			// 
			this.addUnavailableTimeslotToolStripMenuItem1.Name = "addUnavailableTimeslotToolStripMenuItem1";
			this.addUnavailableTimeslotToolStripMenuItem1.Size = new System.Drawing.Size(224, 22);
			this.addUnavailableTimeslotToolStripMenuItem1.Text = "&Add Unavailable Timeslot...";
			this.addUnavailableTimeslotToolStripMenuItem1.Click += new System.EventHandler(this.addUnavailableTimeslotToolStripMenuItem1_Click);
			// 
			// editUnavToolStripMenuItem
			// 
			this.editUnavToolStripMenuItem.Name = "editUnavToolStripMenuItem";
			this.editUnavToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
			this.editUnavToolStripMenuItem.Text = "&Edit Unavailable Timeslot...";
			this.editUnavToolStripMenuItem.Click += new System.EventHandler(this.editUnavailableTimeslotToolStripMenuItem_Click);
			// 
			// removeUnavailableTimeslotToolStripMenuItem
			// 
			this.removeUnavailableTimeslotToolStripMenuItem.Name = "removeUnavailableTimeslotToolStripMenuItem";
			this.removeUnavailableTimeslotToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
			this.removeUnavailableTimeslotToolStripMenuItem.Text = "&Remove Unavailable Timeslot";
			this.removeUnavailableTimeslotToolStripMenuItem.Click += new System.EventHandler(this.removeUnavailableTimeslotToolStripMenuItem_Click);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "HTML SI-net Timetable (.htm, .html)|*.htm;*.html";
			this.openFileDialog1.RestoreDirectory = true;
			this.openFileDialog1.Title = "Import SI-net Timetable";
			// 
			// printDocument1
			// 
			this.printDocument1.DocumentName = "Timetable";
			this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
			// 
			// printDialog1
			// 
			this.printDialog1.Document = this.printDocument1;
			this.printDialog1.UseEXDialog = true;
			// 
			// pageSetupDialog1
			// 
			this.pageSetupDialog1.Document = this.printDocument1;
			this.pageSetupDialog1.EnableMetric = true;
			// 
			// printPreviewDialog1
			// 
			this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
			this.printPreviewDialog1.Document = this.printDocument1;
			this.printPreviewDialog1.Enabled = true;
			this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog1.Icon")));
			this.printPreviewDialog1.Name = "printPreviewDialog1";
			this.printPreviewDialog1.ShowIcon = false;
			this.printPreviewDialog1.Visible = false;
			// 
			// saveFileDialogImg
			// 
			this.saveFileDialogImg.Filter = "PNG Image (.png)|*.png|JPEG Image (.jpg, .jpeg)|*.jpg;*.jpeg|GIF Image (.gif)|*.g" +
	"if|Bitmap Image (.bmp)|*.bmp";
			this.saveFileDialogImg.Title = "Export Image";
			// 
			// importSInetXLSFileToolStripMenuItem
			// 
			this.importSInetXLSFileToolStripMenuItem.Name = "importSInetXLSFileToolStripMenuItem";
			this.importSInetXLSFileToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
			this.importSInetXLSFileToolStripMenuItem.Text = "Import SI-net &XLS File";
			this.importSInetXLSFileToolStripMenuItem.Click += new System.EventHandler(this.importSInetXLSFileToolStripMenuItem_Click);
			// 
			// openFileDialog2
			// 
			this.openFileDialog2.Filter = "XLS SI-net Timetable (.xls, .csv)|*.xls;*.csv";
			this.openFileDialog2.RestoreDirectory = true;
			this.openFileDialog2.Title = "Import SI-net Timetable";
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 595);
			this.Controls.Add(this.menuStrip1);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.MaximizeBox = false;
			this.Name = "Form1";
			this.Text = "ALNOBEX Timetable Manager";
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Draws into a rectangle the size of the whole panel from its top-left corner. The third
		/// argument is the colour flag that PrintPage fills from printColour. The last argument is
		/// false here and true when printing.
		/// </summary>
		private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			//Draw the timetable
			Singleton.Instance.DrawTimetable( e.Graphics, new Rectangle(new Point(0,0),panel1.Size), true, false );
		}

		/// <summary>
		/// A cancelled file dialog returns before ImportHTML, so the current timetable is kept.
		/// </summary>
		private void importFromHTMLToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			//When the user has selected a SI-net HTML timetable file

			//Select file
			if(openFileDialog1.ShowDialog(this) != DialogResult.OK)
				return;
			ImportHTML(openFileDialog1.FileName);
		}

		/// <summary>
		/// Imports the SI-net HTML timetable file at path, in place of the current timetable.
		/// </summary>
		public void ImportHTML(String path)
		{
			// The test is case-insensitive: "TT.HTML" passes. A rejected path returns before
			// WipeSlate, so the loaded timetable stays.
			if( !( path.ToLower().EndsWith(".htm") || path.ToLower().EndsWith(".html") ) )
			{
				MessageBox.Show("Please select a file with extension .htm or .html.","File Extension",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				return;
			}
			//Read file
			StreamReader stream = new StreamReader(path);
			String line;
			Int32 start, length;
			String tmp;

			//Current data and day
			Int32 cellNum = 0;
			// dayFound becomes true at a day's closing table tag and stops rows being read until
			// the next day heading. curDay stays -1 until a recognised heading, so rows before the
			// first heading are ignored.
			Boolean dayFound = false;
			Int32 curDay = -1;
			Int32 curType = -1;
			Int32 curSubject = -1;
			String curTypeCode = "";
			Int32 curStream = -1;

			// The StreamReader is opened first, so a path that cannot be opened throws before the
			// current data is cleared.
			Singleton.Instance.WipeSlate();

			while( (line = stream.ReadLine())!=null )
			{
				// A day heading is a line that contains both "day" and "colspan". Reaching one
				// re-opens reading by clearing dayFound.
				if( line.Contains("day") && line.Contains("colspan") )
				{//Find start of day
					dayFound = false;
					// The search for '>' starts 7 characters before "day", which reaches back past
					// "Wednes", the longest day prefix. Example: in "<td colspan=9>Monday</td>",
					// with "day" at index i, '>' is at i-4. start is then i-3 and length is 6,
					// giving "Monday".
					start = line.IndexOf('>', line.IndexOf("day")-7) + 1;
					length = line.IndexOf("day") + 3 - start;
					tmp = line.Substring(start, length);
					// Any other text sets curDay to -1, so that table's rows are skipped.
					switch(tmp){
						case "Sunday":
							curDay = 0;
							break;
						case "Monday":
							curDay = 1;
							break;
						case "Tuesday":
							curDay = 2;
							break;
						case "Wednesday":
							curDay = 3;
							break;
						case "Thursday":
							curDay = 4;
							break;
						case "Friday":
							curDay = 5;
							break;
						case "Saturday":
							curDay = 6;
							break;
						default:
							curDay = -1;
							break;
					}
				}
				else if( curDay >= 0 && !dayFound && line.Contains("<td") )
				{//Is in correct day

					// The first cell of a row, holding a link, starts a new class. Every later
					// cell in the row writes to the last entry of ClassList, so cells read before
					// any such first cell would write to the wrong class.
					if( line.Contains("<a ") && cellNum==0 )
					{
						//Start new class
						start = line.IndexOf('>', line.IndexOf("<a ")) + 1;
						// Takes the text between the anchor's '>' and the next '<'. Example: "<a
						// href=x>MATH1001</a>" gives "MATH1001".
						length = line.IndexOf('<', start) - start;
						tmp = line.Substring(start,length);
						Singleton.Instance.ClassList.Add(new CClass());
						Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].day = curDay;

						curSubject = -1;
						// Subjects are matched by exact name with a linear scan. An unseen name is
						// appended, and its index is used from here on.
						for(Int32 i=0;i<Singleton.Instance.SubjectList.Count;i++)
						{
							if( Singleton.Instance.SubjectList[i].name == tmp )
							{
								curSubject = i;
								break;
							}
						}
						if(curSubject < 0)
						{
							Singleton.Instance.SubjectList.Add(new CSubject(tmp));
							curSubject = Singleton.Instance.SubjectList.Count - 1;
						}

					}
					else if( cellNum > 0 && cellNum < 8 )
					{
						//Add information
						if( line.Contains("<a ") )
						{
							start = line.IndexOf('>', line.IndexOf("<a ")) + 1;
							length = line.IndexOf('<', start) - start;
						}
						else
						{
							// Cells without a link are read from the text after the font tag.
							start = line.IndexOf('>', line.IndexOf("<font ")) + 1;
							length = line.IndexOf('<', start) - start;
						}
						// Non-breaking spaces become plain spaces, so a cell holding only "&nbsp;"
						// is cleared to "" by the Trim checks below.
						tmp = line.Substring(start,length).Replace("&nbsp;"," ");

						if( cellNum == 1 )
						{//Component name
							// Stored only to name a type that the next cell may create.
							curTypeCode = tmp;
						}
						else if( cellNum == 2 )
						{//Code and number
							// The first character is the type code and the rest is the stream
							// number, e.g. "L2" is code 'L', stream 2. Types are searched only
							// among this subject's types, so the same code under two subjects
							// gives two CType entries.
							curType = -1;
							foreach( Int32 i in Singleton.Instance.SubjectList[curSubject].types )
							{
								if( Singleton.Instance.TypeList[i].code == tmp[0] )
								{
									curType = i;
									break;
								}
							}
							if(curType < 0)
							{
								// The third CType argument is false for codes 'C' and 'W' and true
								// for every other code.
								Singleton.Instance.TypeList.Add(new CType(tmp[0], curTypeCode, tmp[0] != 'C' && tmp[0] != 'W'));
								curType = Singleton.Instance.TypeList.Count - 1;
							}

							Int32 num;
							// A bare code such as "L" gets stream number 0. "T12" gives 12.
							if( tmp.Length == 1 )
								num = 0;
							else
								num = Convert.ToInt32(tmp.Substring(1,tmp.Length-1));

							// Streams are matched by number only within the current type, so "L1"
							// and "T1" are different streams.
							curStream = -1;
							foreach( Int32 i in Singleton.Instance.TypeList[curType].streams )
							{
								if( Singleton.Instance.StreamList[i].number == num )
								{
									curStream = i;
									break;
								}
							}
							if(curStream < 0)
							{
								Singleton.Instance.StreamList.Add(new CStream(num, State.Null));
								curStream = Singleton.Instance.StreamList.Count - 1;
							}

							//(Create links)
							if( !Singleton.Instance.SubjectList[curSubject].types.Contains(curType) )
							{
								Singleton.Instance.SubjectList[curSubject].types.Add(curType);
								Singleton.Instance.TypeList[curType].subject = curSubject;
							}
							if( !Singleton.Instance.TypeList[curType].streams.Contains(curStream) )
							{
								Singleton.Instance.TypeList[curType].streams.Add(curStream);
								Singleton.Instance.StreamList[curStream].type = curType;
							}

							// Every class row adds its own index to its stream, so a stream met in
							// several rows collects several classes.
							Singleton.Instance.StreamList[curStream].classes.Add( Singleton.Instance.ClassList.Count-1 );
							Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].stream = curStream;

						}
						else if( cellNum == 3 )
						{//Start time
							// The hour is the text before ':' and the minutes are exactly two
							// characters after it. Example: "2:30 PM" gives 14:30, "9:05 AM" gives
							// 9:05, and "12:15 PM" stays 12:15 because 12 is not shifted.
							Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].startHr = Convert.ToInt32( tmp.Substring(0,tmp.IndexOf(':')) );
							Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].startMin = Convert.ToInt32( tmp.Substring(tmp.IndexOf(':')+1,2) );
							if( tmp.ToLower().Contains("pm") && Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].startHr != 12 )
								Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].startHr += 12;
						}
						else if( cellNum == 4 )
						{//End time
							// Same conversion as the start time: "4:00 pm" gives endHr 16.
							Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].endHr = Convert.ToInt32( tmp.Substring(0,tmp.IndexOf(':')) );
							Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].endMin = Convert.ToInt32( tmp.Substring(tmp.IndexOf(':')+1,2) );
							if( tmp.ToLower().Contains("pm") && Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].endHr != 12 )
								Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].endHr += 12;
						}
						else if( cellNum == 6 )
						{//Building
							// A building made only of spaces is stored as "".
							if( tmp.Trim().Length == 0 )
								tmp = "";
							Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].building = tmp;
						}
						else if( cellNum == 7 )
						{//Room
							if( tmp.Trim().Length == 0 )
								tmp = "";
							Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].room = tmp;
						}

					}

				}
				if( curDay > -1 && line.Contains("</table") )
				{//End of day
					// Each day is a table of its own. Its rows are read until its closing tag, and
					// the next day heading starts the next day.
					dayFound = true;
				}
				// The check runs after the cell has been handled. Trace: a "<tr>" line sets 0, the
				// next non-blank line is handled as cell 0 and moves the count to 1, and the line
				// after it is cell 1. This holds only with one cell per line. Blank lines do not
				// count.
				if( line.Contains("<tr") )
				{
					cellNum = 0;
				}
				else if( line.Trim().Length > 0 )
					cellNum++;
			}
			//Finished
			stream.Close();

			//Give subjects default colours
			for(Int32 i=0; i < Singleton.Instance.SubjectList.Count; i++)
			{
				// Colours cycle through six by subject index: subjects 0 and 6 are red, 1 and 7
				// are blue, 5 is orange.
				switch(i%6)
				{
					case 0:
						Singleton.Instance.SubjectList[i].colour = Color.Red;
						break;
					case 1:
						Singleton.Instance.SubjectList[i].colour = Color.Blue;
						break;
					case 2:
						Singleton.Instance.SubjectList[i].colour = Color.Green;
						break;
					case 3:
						Singleton.Instance.SubjectList[i].colour = Color.Yellow;
						break;
					case 4:
						Singleton.Instance.SubjectList[i].colour = Color.Purple;
						break;
					case 5:
						Singleton.Instance.SubjectList[i].colour = Color.Orange;
						break;
					default:
						Singleton.Instance.SubjectList[i].colour = Color.White;
						break;
				}
			}

			//Update probability stuff
			Singleton.Instance.BuildEquivalency();
			// These rebuilds run only after every link and colour is set, in the same order
			// ImportXLS uses.
			Singleton.Instance.BuildCompatibility();
			Singleton.Instance.UpdateStates();

			//Refresh
			panel1.Refresh();

		}

		/// <summary>
		/// Only right clicks are handled. The cursor is converted to a timetable day, hour and
		/// minute.
		/// </summary>
		private void panel1_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{//Right click on the timetable calls the popup menu
			if( e.Button != MouseButtons.Right )
				return;

			Int32 day = Singleton.Instance.CursorToDay(e);
			Int32 hour = Singleton.Instance.CursorToHour(e);
			Int32 mins = Singleton.Instance.CursorToMins(e);

			// Clicks outside days 0 to 6, hours 8 to 20, or with negative minutes show no menu and
			// leave the previous click position stored.
			if( day < 0 || day > 6|| hour < 8 || hour > 20 || mins < 0 )
				return;

			clickDay = day;
			clickHour = hour;
			clickMins = mins;

			// The click fields are set before Show, because the Opening handler reads them to
			// decide which items to enable.
			contextMenuStrip1.Show(panel1, e.X, e.Y);
		}
		
		private void coloursAndStylesToolStripMenuItem_Click(object sender, System.EventArgs e)
		{//Show form for editing colours
			// Only a repaint follows. UpdateStates is not called after editing colours.
			styleForm.ShowDialog(this);
			panel1.Refresh();
		}

		private void addAClassToolStripMenuItem_Click(object sender, System.EventArgs e)
		{//Show form for adding new class
			findForm.ShowDialog(this);
			// UpdateStates runs whatever the dialog returned.
			Singleton.Instance.UpdateStates();

			//Redraw
			panel1.Refresh();
		}

		private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{//Called when popup menu is actually shown
			// classFound and unavailableFound are -1 when nothing lies at the stored click
			// position.
			Int32 classFound = Singleton.Instance.FindClassAt(this.clickDay, this.clickHour, this.clickMins, true);
			Int32 unavailableFound = Singleton.Instance.FindUnavailableAt(this.clickDay, this.clickHour, this.clickMins);

			//Enabled / disable options
			contextMenuStrip1.Items[0].Enabled = Singleton.Instance.FreeAt(clickDay,clickHour,clickMins,true) && Singleton.Instance.ClassAt(clickDay,clickHour,clickMins,false);	//Find class time
			contextMenuStrip1.Items[1].Enabled = ( classFound > -1 && !Singleton.Instance.ClassFixed(classFound) );			//Find alternate
			// The && stops the stream lookup when classFound is -1, so ClassList is never indexed
			// with -1 here.
			contextMenuStrip1.Items[2].Enabled = ( classFound > -1 && Singleton.Instance.StreamList[Singleton.Instance.ClassList[classFound].stream].equivalent.Count > 0);	//View equivalent display
			contextMenuStrip1.Items[3].Enabled = ( classFound > -1 && !Singleton.Instance.ClassFixed(classFound) );			//Delete class

			// Item 4 is the separator and is left as it is.
			contextMenuStrip1.Items[5].Enabled = Singleton.Instance.FreeAt(clickDay,clickHour,clickMins,true);					//Add unavailable
			contextMenuStrip1.Items[6].Enabled = unavailableFound > -1;														//Edit unavailable
			contextMenuStrip1.Items[7].Enabled = unavailableFound > -1;														//Remove unavailable
		}

		private void deleteClassToolStripMenuItem_Click(object sender, System.EventArgs e)
		{//Delete class where cursor was right clicked
			// The class is looked up again at click time rather than taken from Opening, and the
			// fixed check below repeats the rule that disabled the item.
			int ind = Singleton.Instance.FindClassAt(clickDay,clickHour,clickMins,true);
			if( ind == -1 )
				return;

			if( Singleton.Instance.ClassFixed(ind) )
			{
				MessageBox.Show("You cannot remove this stream from the timetable as there are no other options.","Remove Stream",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return;
			}

			//Delete stream
			Singleton.Instance.StreamList[ Singleton.Instance.ClassList[ind].stream ].selected = false;

			//Update and redraw
			Singleton.Instance.UpdateStates();
			panel1.Refresh();
		}

		private void findClassAtThisTimeToolStripMenuItem_Click(object sender, System.EventArgs e)
		{//Search for a time
			for(int i=0; i<findTimeForm.checkedListBox1.Items.Count; i++)
			{
				// Checks item clickDay and unchecks every other item.
				findTimeForm.checkedListBox1.SetItemChecked(i, i == clickDay );
			}
			findTimeForm.cbTimeAt.Checked = true;
			findTimeForm.cbTimeAfter.Checked = false;
			findTimeForm.cbTimeBefore.Checked = false;
			// Adds minutes to the picker's earliest date, so only the time of day matters.
			// Example: hour 14 and 30 minutes add 870 minutes, giving 14:30.
			findTimeForm.dateTimePicker1.Value = findTimeForm.dateTimePicker1.MinDate.Date.AddMinutes(clickHour*60+clickMins);

			if( findTimeForm.ShowDialog(this) == DialogResult.OK )
			{
				// States update only on OK, but the panel repaints either way.
				Singleton.Instance.UpdateStates();
			}
			panel1.Refresh();
		}

		private void findAlternativeStreamToolStripMenuItem_Click(object sender, System.EventArgs e)
		{//Find alternative stream
			Int32 ind = Singleton.Instance.FindClassAt(clickDay,clickHour,clickMins,true);
			if(ind == -1)
				return;

			// FindAlternative must be called before ShowDialog so the reused form lists
			// alternatives for this class's stream.
			altStreamsForm.FindAlternative(Singleton.Instance.ClassList[ind].stream);
			altStreamsForm.ShowDialog(this);

			Singleton.Instance.UpdateStates();
			panel1.Refresh();
		}

		private void streamSettingsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{//Edit stream settings
			streamSettingsForm.ShowDialog(this);
			Singleton.Instance.UpdateStates();
			panel1.Refresh();
		}

		private void subjectStreamsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{//Find streams of subject
			// The dialog reopens after each OK, with an update and repaint between showings. Any
			// other result ends the loop.
			while( streamsForm.ShowDialog(this) == DialogResult.OK )
			{
				Singleton.Instance.UpdateStates();
				panel1.Refresh();
			}
		}

		private void printToolStripMenuItem_Click(object sender, System.EventArgs e)
		{//Print
			if( printDialog1.ShowDialog(this) == DialogResult.OK )
			{
				// Asked after a printer is chosen, so SupportsColor refers to the printer chosen
				// in printDialog1, which shares printDocument1's printer settings.
				printColour = AskPrintColour();
				Boolean tryPrint = true;
				// Each failure shows its message. Retry tries again with a fresh controller, and
				// Cancel stops.
				while(tryPrint)
				{
					tryPrint=false;
					try{
						// A fresh controller each time: Mono's print and preview dialogs leave their
						// own on the document. On Windows this is the one it prints with anyway.
						printDocument1.PrintController = new PrintControllerWithStatusDialog(new System.Drawing.Printing.StandardPrintController());
						printDocument1.Print();
					}catch(Exception excep)
					{
						tryPrint = (MessageBox.Show("Error occured in printing:\n\n"+excep.Message,"Print Timetable",MessageBoxButtons.RetryCancel,MessageBoxIcon.Exclamation)==DialogResult.Retry);
					}
				}
			}
		}

		private void printPreviewToolStripMenuItem_Click(object sender, System.EventArgs e)
		{//Preview print
			try{
				// The colour mode is asked before the preview opens. Errors are shown once, with
				// no retry.
				printColour = AskPrintColour();
				// Not the print's controller, so that Mono's preview puts its own in place
				printDocument1.PrintController = new System.Drawing.Printing.StandardPrintController();
				printPreviewDialog1.ShowDialog(this);
			}catch(Exception excep){
				MessageBox.Show("Error occured in printing:\n\n"+excep.Message,"Print Timetable",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// The &amp;&amp; returns false without asking when the printer reports no colour support.
		/// </summary>
		private Boolean AskPrintColour()
		{//Asked only for a colour-capable printer, and not while a page prints: under Mono, a
		 //question asked then lets the preview start printing again beneath it
			return printDocument1.PrinterSettings.SupportsColor && MessageBox.Show("Print in colour?","Print",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.Yes;
		}

		private void pageSetupToolStripMenuItem_Click(object sender, System.EventArgs e)
		{//Page setup
			// Changes go to printDocument1's page settings and are used by later prints and
			// previews.
			pageSetupDialog1.ShowDialog(this);
		}

		private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{//Print event
			// MarginBounds is in hundredths of an inch and already excludes the page margins.
			Rectangle bounds = e.MarginBounds;
			// PrintPage runs for every page and for preview too, in the colour asked before they
			// started.
			bool color = printColour;
			// On a real printer the Graphics origin is the corner of the printable area, so the
			// margin box is moved back by the hard margins. Preview draws from the paper corner
			// and needs no shift, but keeps inside its page: Mono's preview page is portrait.
			if( printDocument1.PrintController.IsPreview )
				bounds.Intersect( Rectangle.Truncate( e.Graphics.VisibleClipBounds ) );
			else
			{
				// Example: a margin X of 39 with a HardMarginX of 17 becomes 22.
				bounds.Offset( -(int)e.PageSettings.HardMarginX, -(int)e.PageSettings.HardMarginY );
				// Printed in points, from bounds in hundredths of an inch: Mono places a printer's
				// text in points whatever the page unit, and clips it away in a layout rectangle.
				e.Graphics.PageUnit = GraphicsUnit.Point;
				// Converts hundredths of an inch to points by multiplying by 72 and dividing by
				// 100, with integer division. Example: 22 becomes 15 and a width of 1022 becomes
				// 735.
				bounds = new Rectangle( bounds.X*72/100, bounds.Y*72/100, bounds.Width*72/100, bounds.Height*72/100 );
			}
			Singleton.Instance.DrawTimetable( e.Graphics, bounds, color, true );
		}

		private void colourToolStripMenuItem_Click(object sender, System.EventArgs e)
		{//Export coloured image
			// 800 by 560 matches the on-screen panel's proportions. The greyscale export uses 1200
			// by 840, the same 10:7 ratio at 1.5 times the size.
			Singleton.Instance.ExportImage(new Size(800,560),true,saveFileDialogImg);
		}

		private void greyscaleToolStripMenuItem_Click(object sender, System.EventArgs e)
		{//Export greyscale image at high resolution (for printing)
			Singleton.Instance.ExportImage(new Size(1200,840),false,saveFileDialogImg);
		}

		private void viewEquivalentStreamsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{//Show stream equivalency on timetable
			Int32 ind = Singleton.Instance.FindClassAt(clickDay,clickHour,clickMins,true);
			if(ind == -1)
				return;

			// Set before ShowDialog, so the reused form shows equivalents of the clicked class's
			// stream.
			findEquivForm.StreamIndex = Singleton.Instance.ClassList[ind].stream;
			findEquivForm.ShowDialog(this);
			Singleton.Instance.UpdateStates();
			panel1.Refresh();
		}

		private void viewEquivalentStreamsToolStripMenuItem1_Click(object sender, System.EventArgs e)
		{//View equivalent streams in a window
			equivForm.ShowDialog(this);
			Singleton.Instance.UpdateStates();
			panel1.Refresh();
		}

		private void viewSolutionsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{//Show potential timetables
			// The solutions window opens only when the progress dialog ends with a result other
			// than Cancel.
			if( progressForm.ShowDialog(this) == DialogResult.Cancel )
				return;
			solutionForm.ShowDialog(this);
			Singleton.Instance.UpdateStates();

			panel1.Refresh();
		}

		private void addUnavailableTimeslotToolStripMenuItem_Click(object sender, System.EventArgs e)
		{//Add unavailable timeslot
			// A cancelled dialog skips both the update and the repaint.
			if(unavailableForm.ShowDialog(this) == DialogResult.Cancel)
				return;
			Singleton.Instance.UpdateStates();
			panel1.Refresh();
		}
		private void addUnavailableTimeslotToolStripMenuItem1_Click(object sender, System.EventArgs e)
		{//Add unavailable timeslot from time
			// Only the day and hour are passed. The clicked minutes are not.
			unavailableForm.AddFromTime(clickDay, clickHour);
			if(unavailableForm.ShowDialog(this) == DialogResult.Cancel)
				return;
			Singleton.Instance.UpdateStates();
			panel1.Refresh();
		}
		private void editUnavailableTimeslotToolStripMenuItem_Click(object sender, System.EventArgs e)
		{//Edit unavailable timeslot
			Int32 ind = Singleton.Instance.FindUnavailableAt(clickDay,clickHour,clickMins);
			if( ind == -1 )
				return;

			//Edit
			unavailableForm.Edit(ind);
			if(unavailableForm.ShowDialog(this) == DialogResult.Cancel)
				return;

			Singleton.Instance.UpdateStates();
			panel1.Refresh();
		}
		private void removeUnavailableTimeslotToolStripMenuItem_Click(object sender, System.EventArgs e)
		{//Remove unavailable timeslot
			Int32 ind = Singleton.Instance.FindUnavailableAt(clickDay,clickHour,clickMins);
			if( ind == -1 )
				return;

			// Removed directly by index, with no confirmation.
			Singleton.Instance.UnavailableList.RemoveAt(ind);

			Singleton.Instance.UpdateStates();
			panel1.Refresh();
		}

		private void aboutToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			aboutForm.ShowDialog(this);
		}

		/// <summary>
		/// The question is asked only when HasTimetable is true. Otherwise the slate is wiped at
		/// once.
		/// </summary>
		private void newToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			//Confirm new timetable
			if( !Singleton.Instance.HasTimetable || MessageBox.Show("This will clear any unsaved information. Are you sure you want to continue?","New Timetable",MessageBoxButtons.OKCancel,MessageBoxIcon.Exclamation) == DialogResult.OK )
			{
				Singleton.Instance.WipeSlate();
				panel1.Refresh();
			}
		}

		private void importSInetXLSFileToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			//When the user has selected a SI-net XLS timetable file

			//Select file
			if(openFileDialog2.ShowDialog(this) != DialogResult.OK)
				return;
			// A cancelled file dialog returns before ImportXLS, so the current timetable is kept.
			ImportXLS(openFileDialog2.FileName);
		}

		/// <summary>
		/// Imports the SI-net XLS timetable file at path, in place of the current timetable.
		/// </summary>
		public void ImportXLS(String path)
		{
			// Both extensions go through the same parser, which reads table markup (tr, td and
			// &quot; entities) rather than spreadsheet data.
			if( !( path.ToLower().EndsWith(".xls") || path.ToLower().EndsWith(".csv") ) )
			{
				MessageBox.Show("Please select a file with extension .xls or .csv.","File Type",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				return;
			}
			//Read file
			StreamReader stream = new StreamReader(path);
			String line;
			Int32 start, length;
			String tmp;

			//Current data and day
			Int32 cellNum = 0;
			// There is no end-of-day flag here. Rows stay with curDay until the next heading line.
			Int32 curDay = -1;
			Int32 curType = -1;
			Int32 curSubject = -1;
			String curTypeCode = "";
			Int32 curStream = -1;

			Singleton.Instance.WipeSlate();

			while( (line = stream.ReadLine())!=null )
			{
				// Any line containing "day" is treated as a heading, and the name is read from the
				// ';' that ends "&quot;". Example: "=&quot;Monday&quot;" with "day" at index i
				// gives ';' at i-4, start i-3 and length 6, which is "Monday".
				if( line.Contains("day") )
				{//Find start of day
					start = line.IndexOf(";", line.IndexOf("day")-7) + 1;
					length = line.IndexOf("day") + 3 - start;
					tmp = line.Substring(start, length);
					switch(tmp){
						case "Sunday":
							curDay = 0;
							break;
						case "Monday":
							curDay = 1;
							break;
						case "Tuesday":
							curDay = 2;
							break;
						case "Wednesday":
							curDay = 3;
							break;
						case "Thursday":
							curDay = 4;
							break;
						case "Friday":
							curDay = 5;
							break;
						case "Saturday":
							curDay = 6;
							break;
						default:
							curDay = -1;
							break;
					}
					//No subject yet for this day
					curSubject=-1;
				}
				else if( curDay >= 0 )
				{//Is in correct day
					// Cells 0, 3, 4, 5, 8 and 9 hold values written as ="..." and escaped as
					// =&quot;...&quot;. Cell 2 is read as plain td text instead. All other cells
					// are ignored.
					if( ( line.Contains("=&quot;") && ( cellNum==0 || ( cellNum>=3 && cellNum<=5 ) || cellNum==8 || cellNum==9 ) ) || ( cellNum==2 && line.Contains("<td") ) )
					{//Is for data
						// Only cell 0 can start a class. curSubject is reset at each heading, so
						// later cells are skipped until that day's first subject cell is read.
						if( cellNum == 0 || curSubject > -1 )
						{//Get data
							//Get stuff required
							if( cellNum==2 )
							{
								// Example: "<td>Lecture</td>" gives "Lecture".
								start = line.IndexOf('>', line.IndexOf("<td")) + 1;
								length = line.IndexOf('<', start) - start;
								tmp = line.Substring(start,length);
							}
							else
							{
								// 7 is the length of "=&quot;". For example, "=&quot;ABC&quot;"
								// yields "ABC".
								start = line.IndexOf("=&quot;") + 7;
								length = line.IndexOf("&quot;",start) - start;
								tmp = line.Substring(start,length);
							}

							// Cells 1, 6 and 7 have no case and are dropped. Cell 2 names the type
							// before cell 3 creates it.
							switch(cellNum)
							{
								case 0://Subject
									Singleton.Instance.ClassList.Add(new CClass());
									Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].day = curDay;

									curSubject = -1;
									for(Int32 i=0;i<Singleton.Instance.SubjectList.Count;i++)
									{
										if( Singleton.Instance.SubjectList[i].name == tmp )
										{
											curSubject = i;
											break;
										}
									}
									if(curSubject < 0)
									{
										Singleton.Instance.SubjectList.Add(new CSubject(tmp));
										curSubject = Singleton.Instance.SubjectList.Count - 1;
									}
									break;
								case 2://Component name
									curTypeCode = tmp;
									break;
								case 3://Code and number
									curType = -1;
									foreach( Int32 i in Singleton.Instance.SubjectList[curSubject].types )
									{
										if( Singleton.Instance.TypeList[i].code == tmp[0] )
										{
											curType = i;
											break;
										}
									}
									if(curType < 0)
									{
										// Unlike the HTML importer, code 'S' also gets false here,
										// as do 'C' and 'W'.
										Singleton.Instance.TypeList.Add(new CType(tmp[0], curTypeCode, tmp[0] != 'C' && tmp[0] != 'W' && tmp[0] != 'S'));
										curType = Singleton.Instance.TypeList.Count - 1;
									}

									Int32 num;
									if( tmp.Length == 1 )
										num = 0;
									else
										num = Convert.ToInt32(tmp.Substring(1,tmp.Length-1));

									curStream = -1;
									foreach( Int32 i in Singleton.Instance.TypeList[curType].streams )
									{
										if( Singleton.Instance.StreamList[i].number == num )
										{
											curStream = i;
											break;
										}
									}
									if(curStream < 0)
									{
										Singleton.Instance.StreamList.Add(new CStream(num, State.Null));
										curStream = Singleton.Instance.StreamList.Count - 1;
									}

									//(Create links)
									if( !Singleton.Instance.SubjectList[curSubject].types.Contains(curType) )
									{
										Singleton.Instance.SubjectList[curSubject].types.Add(curType);
										Singleton.Instance.TypeList[curType].subject = curSubject;
									}
									if( !Singleton.Instance.TypeList[curType].streams.Contains(curStream) )
									{
										Singleton.Instance.TypeList[curType].streams.Add(curStream);
										Singleton.Instance.StreamList[curStream].type = curType;
									}

									Singleton.Instance.StreamList[curStream].classes.Add( Singleton.Instance.ClassList.Count-1 );
									Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].stream = curStream;
									break;
								case 4://Start time
									Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].startHr = Convert.ToInt32( tmp.Substring(0,tmp.IndexOf(':')) );
									Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].startMin = Convert.ToInt32( tmp.Substring(tmp.IndexOf(':')+1,2) );
									// Any 'p' in the text marks the afternoon. Example: "1:30 PM"
									// gives 13:30 and "12:00 PM" stays 12:00.
									if( tmp.ToLower().Contains("p") && Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].startHr != 12 )
										Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].startHr += 12;
									break;
								case 5://End time
									Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].endHr = Convert.ToInt32( tmp.Substring(0,tmp.IndexOf(':')) );
									Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].endMin = Convert.ToInt32( tmp.Substring(tmp.IndexOf(':')+1,2) );
									if( tmp.ToLower().Contains("p") && Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].endHr != 12 )
										Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].endHr += 12;
									break;
								case 8://Building
									if( tmp.Trim().Length == 0 )
										tmp = "";
									Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].building = tmp;
									break;
								case 9://Room
									if( tmp.Trim().Length == 0 )
										tmp = "";
									Singleton.Instance.ClassList[Singleton.Instance.ClassList.Count-1].room = tmp;
									break;
							}
						}
					}
				}
				// Same row counting as ImportHTML: the count is reset on "<tr" and increased after
				// each non-blank line, so cellNum is the line's position within its row.
				if( line.Contains("<tr") )
				{
					cellNum = 0;
				}
				else if( line.Trim().Length > 0 )
					cellNum++;
			}
			//Finished
			stream.Close();

			//Give subjects default colours
			for(Int32 i=0; i < Singleton.Instance.SubjectList.Count; i++)
			{
				// Same six-colour cycle by subject index as in ImportHTML.
				switch(i%6)
				{
					case 0:
						Singleton.Instance.SubjectList[i].colour = Color.Red;
						break;
					case 1:
						Singleton.Instance.SubjectList[i].colour = Color.Blue;
						break;
					case 2:
						Singleton.Instance.SubjectList[i].colour = Color.Green;
						break;
					case 3:
						Singleton.Instance.SubjectList[i].colour = Color.Yellow;
						break;
					case 4:
						Singleton.Instance.SubjectList[i].colour = Color.Purple;
						break;
					case 5:
						Singleton.Instance.SubjectList[i].colour = Color.Orange;
						break;
					default:
						Singleton.Instance.SubjectList[i].colour = Color.White;
						break;
				}
			}

			//Update probability stuff
			Singleton.Instance.BuildEquivalency();
			Singleton.Instance.BuildCompatibility();
			// Run after all rows are read and colours set, as in ImportHTML, before the repaint.
			Singleton.Instance.UpdateStates();

			//Refresh
			panel1.Refresh();
		}


	}
}
