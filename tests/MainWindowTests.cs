using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace QuadaRa.Tests
{
    public class MainWindowTests
    {
        static Singleton S { get { return Singleton.Instance; } }

        /// <summary>
        /// Paints Form1's panel as panel1_Paint paints it, at a size that is not 10:7, as under
        /// Mono: the grid is 840x588 from (80, 6), its cells 105x42 from (132, 48).
        /// </summary>
        internal static Bitmap Paint(Form1 form)
        {
            Panel panel = Ui.Get<Panel>(form, "panel1");
            panel.Size = new Size(1000, 600);
            Bitmap b = new Bitmap(1000, 600);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(Color.Beige);
                Ui.Call(form, "panel1_Paint", panel, new PaintEventArgs(g, new Rectangle(0, 0, 1000, 600)));
            }
            return b;
        }

        /// <summary>
        /// A point near the bottom right corner of the hour cell, inside its lines.
        /// </summary>
        internal static Color Cell(Bitmap b, int day, int hour)
        {
            return b.GetPixel(132 + day * 105 + 100, 48 + (hour - 8) * 42 + 38);
        }

        [Fact]
        public void StartShadesFreeHoursInsideTheirCellsAndLeavesClassHoursWhite()
        {
            Form1 form = Ui.Import("timetable.htm");
            Assert.NotNull(form.Icon);

            Bitmap b = Paint(form);

            Assert.Equal(Color.LightGray.ToArgb(), Cell(b, 6, 8).ToArgb());    // Saturday 8am, free
            Assert.Equal(Color.LightGray.ToArgb(), Cell(b, 0, 20).ToArgb());   // Sunday 8pm, free
            Assert.Equal(Color.White.ToArgb(), Cell(b, 2, 14).ToArgb());       // Tuesday 2pm, a tutorial not placed
            Assert.Equal(Color.Red.ToArgb(), Cell(b, 1, 9).ToArgb());          // Monday 9am, the driven lecture
        }

        [Fact]
        public void NewClearsUnavailableTimesWithoutAsking()
        {
            Ui.Wipe();
            Form1 form = new Form1();
            S.UnavailableList.Add(new CUnavailableTimeslot("Work", 1, 9, 0, 12, 0));

            Ui.Raise(form, "newToolStripMenuItem_Click");

            Assert.Empty(S.UnavailableList);
        }

        [Fact]
        public void NewAsksFirstWhenATimetableIsLoaded()
        {
            Form1 form = Ui.Import("timetable.htm");

            var messages = Ui.Answer(() => Ui.Raise(form, "newToolStripMenuItem_Click"), Ui.Cancel);
            Assert.Equal(new[] { "This will clear any unsaved information. Are you sure you want to continue?" }, messages);
            Assert.True(S.HasTimetable);

            Ui.Answer(() => Ui.Raise(form, "newToolStripMenuItem_Click"), Ui.Ok);
            Assert.False(S.HasTimetable);
        }

        [Fact]
        public void AboutShowsTheMainWindowsTitle()
        {
            Form1 form = new Form1();
            string name = null;

            Ui.Answer(() => Ui.Raise(form, "aboutToolStripMenuItem_Click"),
                f => { name = Ui.Get<Label>(f, "lblName").Text; Ui.Click(f, "btnOK"); });

            Assert.Equal(form.Text, name);
        }
    }
}
