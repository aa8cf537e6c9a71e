/*
 * Checks the solution search and the forms around it, mostly on the five-stream layout in the
 * class comment. FormProgress computes solutions into SolutionList, and Compute expects that
 * dialog to close with OK on its own. The tests then read each CSolution's combination and
 * statistic fields. They also check FormSolution's ordering and filter button, FormFilterDetails
 * and FormFilter editing CFilter values, and applying a chosen solution to the timetable. Every
 * test that computes rebuilds the layout first with Ui.Wipe.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace QuadaRa.Tests
{
    /// <summary>
    /// Streams: 0 A L1 Monday 9-10 (the only lecture, driven), 1 A T1 Monday 11-12, 2 A T2
    /// Tuesday 9-11, 3 B L1 Monday 10-11, 4 B L2 Monday 11-12, which clashes with A T1. The
    /// solutions, in the order they are found: T1 with B L1 (one day, 9-12), T2 with B L1
    /// (two days of 2 hours), T2 with B L2 (a break of an hour on Monday).
    /// </summary>
    public class SolutionTests
    {
        static Singleton S { get { return Singleton.Instance; } }

        static void Layout()
        {
            Ui.Wipe();
            Ui.AddClass("A", 'L', 1, 1, 900, 1000);
            Ui.AddClass("A", 'T', 1, 1, 1100, 1200);
            Ui.AddClass("A", 'T', 2, 2, 900, 1100);
            Ui.AddClass("B", 'L', 1, 1, 1000, 1100);
            Ui.AddClass("B", 'L', 2, 1, 1100, 1200);
            Ui.Build();
        }

        static void Compute()
        {
            Assert.Equal(DialogResult.OK, new FormProgress().ShowDialog());
        }

        static void ClickColumn(Form form, int column)
        {
            Ui.Call(form, "lvbSolutions_ColumnClick", null, new ColumnClickEventArgs(column));
        }

        [Fact]
        public void ComputeSolutionsFindsEveryClashFreeCombinationAndItsStatistics()
        {
            Layout();
            S.AddStream(4);   // a stream placed on the timetable is one choice among the others
            S.UpdateStates();

            Compute();

            // Each combination holds one index per type (A L, A T, B L), namely the chosen
            // stream's position within its type. "0 0 1" is missing because T1 and B L2 clash on
            // Monday from 11 to 12. Stream 4 placed beforehand does not narrow the search.
            Assert.Equal(new[] { "0 0 0", "0 1 0", "0 1 1" }, S.SolutionList.Select(s => string.Join(" ", s.Combination)));
            CSolution solution = S.SolutionList[2];
            Assert.Equal(2, solution.Index);
            // For A L1, A T2 and B L2: 5:00 is Monday 9 to 12 plus Tuesday 9 to 11; 4:00 is 1+2+1
            // hours of class; 1:00 is Monday's gap from 10 to 11; then 2 days; then 2:00, 3:00 and
            // 2:30, which are Tuesday's, Monday's and the mean day length.
            Assert.Equal(new[] { "5:00", "4:00", "1:00", "2", "2:00", "3:00", "2:30", "1:00", "1:00", "1:00" },
                Enumerable.Range(0, 10).Select(solution.FieldToString));
            // These fields are minutes after midnight: 540 = 9:00 for the starts; 660 = 11:00
            // (Tuesday's end), 720 = 12:00 (Monday's end), and 690 their mean.
            Assert.Equal(new[] { 540, 540, 540, 660, 720, 690 }, Enumerable.Range(10, 6).Select(solution.FieldToInt));

            // Back-to-back classes make a zero break, the shortest whatever comes after it
            Ui.Wipe();
            Ui.AddClass("A", 'L', 1, 1, 900, 1000);
            Ui.AddClass("A", 'T', 1, 1, 1000, 1100);
            Ui.AddClass("B", 'L', 1, 1, 1200, 1300);
            Ui.Build();

            Compute();

            // Breaks here are 0 (10:00 to 10:00) and 1 hour (11 to 12), so the shortest is 0:00
            // and the longest 1:00.
            Assert.Equal(new[] { "0:00", "1:00" }, new[] { 7, 8 }.Select(Assert.Single(S.SolutionList).FieldToString));
        }

        [Fact]
        public void ComputeSolutionsAgainComputesAnew()
        {
            Layout();
            FormProgress progress = new FormProgress();
            progress.ShowDialog();
            Assert.Equal(3, S.SolutionList.Count);
            // Tuesday 9 to 10 overlaps A T2 (9 to 11), which leaves only T1 with B L1.
            S.UnavailableList.Add(new CUnavailableTimeslot("Work", 2, 9, 0, 10, 0));   // over A T2
            S.UpdateStates();
            // Ends the wait where the form would compute nothing
            Timer guard = new Timer();
            guard.Interval = 5000;
            // Abort makes the assert below fail rather than hang if the second showing never
            // closes itself.
            guard.Tick += delegate { guard.Stop(); progress.DialogResult = DialogResult.Abort; };
            guard.Start();

            // The same FormProgress, shown a second time, must compute again instead of keeping
            // the three earlier solutions.
            Assert.Equal(DialogResult.OK, progress.ShowDialog());
            guard.Stop();

            Assert.Single(S.SolutionList);
        }

        [Fact]
        public void ComputeSolutionsWithNoTimetableSaysSo()
        {
            Ui.Wipe();
            FormProgress progress = new FormProgress();

            // Show is used instead of ShowDialog so the test keeps control, and DoEvents runs the
            // pending messages before the text box is read.
            progress.Show();
            Application.DoEvents();

            Assert.Equal("No timetable loaded.", Ui.Get<TextBox>(progress, "textBox1").Text);
            progress.Close();
        }

        [Fact]
        public void SolutionsAreOrderedByDefaultThenByTheClickedColumn()
        {
            Layout();
            Compute();
            string[][] orders = new string[5][];

            Ui.Answer(() => new FormSolution().ShowDialog(), f =>
            {
                // Column 0 values: T1+BL1 is 1 day (3:00), T2+BL1 is 2 days with no break (4:00),
                // and T2+BL2 is 2 days with a 1:00 break (5:00).
                orders[0] = Ui.Rows(f, "lvbSolutions");   // fewest days, then shortest longest break
                ClickColumn(f, 0);
                orders[1] = Ui.Rows(f, "lvbSolutions");   // Time at Uni first
                ClickColumn(f, 0);
                orders[2] = Ui.Rows(f, "lvbSolutions");   // reversed
                ClickColumn(f, 2);
                // By Time in Breaks, 3:00 and 4:00 tie at 0:00. The tie keeps the reversed order
                // from the previous click, so 4:00 comes before 3:00.
                orders[3] = Ui.Rows(f, "lvbSolutions");   // Time in Breaks, ties by Time at Uni reversed
                orders[4] = Ui.Rows(f, "lvbSolutions", 2);
                Ui.Cancel(f);
            });

            Assert.Equal(new[] { "3:00", "4:00", "5:00" }, orders[0]);
            Assert.Equal(new[] { "3:00", "4:00", "5:00" }, orders[1]);
            Assert.Equal(new[] { "5:00", "4:00", "3:00" }, orders[2]);
            Assert.Equal(new[] { "4:00", "3:00", "5:00" }, orders[3]);
            Assert.Equal(new[] { "0:00", "0:00", "1:00" }, orders[4]);
        }

        [Fact]
        public void AFilterAddedFromTheSolutionsLeavesOnlyThePassingOnes()
        {
            Layout();
            Compute();
            string[] rows = null;

            // The answers follow the nesting: the solutions form opens the filter form, which
            // opens the details form. After the filter form's OK, the solutions form reads its
            // rows and cancels.
            Ui.Answer(() => new FormSolution().ShowDialog(),
                f => { Ui.Click(f, "btnFilters"); rows = Ui.Rows(f, "lvbSolutions"); Ui.Cancel(f); },
                f => Ui.Click(f, "btnAdd"),
                f =>
                {
                    // Excluding solutions with more than one day leaves only the single-day 3:00
                    // solution.
                    Ui.Get<ComboBox>(f, "ddCriteria").SelectedIndex = 3;   // Days
                    Ui.Get<ComboBox>(f, "ddType").SelectedIndex = 1;       // Exclude
                    Ui.Get<ComboBox>(f, "ddTest").SelectedIndex = 1;       // >
                    Ui.Get<NumericUpDown>(f, "nudDays").Value = 1;
                    Ui.Click(f, "btnOK");
                },
                f => Ui.Click(f, "btnOK"));

            CFilter filter = Assert.Single(S.FilterList);
            // The filter reads Exclude True, Test GreaterThan, Criteria 3 (Days), Reference 1.
            Assert.Equal("True GreaterThan 3 1", filter.Exclude + " " + filter.Test + " " + filter.Criteria + " " + filter.Reference);
            Assert.Equal(new[] { "3:00" }, rows);
        }

        [Fact]
        public void FilterDetailsTakeTheValueInTheFormOfTheirCriteria()
        {
            FormFilterDetails details = new FormFilterDetails();
            Func<CFilter, string> describe = x => x.Exclude + " " + x.Test + " " + x.Criteria + " " + x.Reference;

            // A null Filter makes the form start a new filter; the built one is read back through
            // Filter.
            details.Filter = null;
            Ui.Answer(() => details.ShowDialog(), f =>
            {
                Ui.Get<ComboBox>(f, "ddCriteria").SelectedIndex = 10;   // Earliest Start
                Ui.Get<ComboBox>(f, "ddTest").SelectedIndex = 2;        // =
                DateTimePicker time = Ui.Get<DateTimePicker>(f, "dtpTime");
                // A time criterion takes its value from the time picker, so 9:30 is stored as 9 x
                // 60 + 30 = 570.
                time.Value = time.MinDate.Date.AddHours(9).AddMinutes(30);
                Ui.Click(f, "btnOK");
            });
            Assert.Equal("False EqualTo 10 570", describe(details.Filter));

            // Reference 90 shows as 1 hour 30 minutes; changing the minutes to 45 stores 1 x 60 +
            // 45 = 105.
            details.Filter = new CFilter(true, TestType.GreaterThan, 8, 90);   // Longest Break > 1:30
            string shown = null;
            Ui.Answer(() => details.ShowDialog(), f =>
            {
                shown = Ui.Get<ComboBox>(f, "ddCriteria").SelectedItem + " " + Ui.Get<ComboBox>(f, "ddType").SelectedItem + " " +
                        Ui.Get<NumericUpDown>(f, "nudHours").Value + ":" + Ui.Get<NumericUpDown>(f, "nudMins").Value;
                Ui.Get<NumericUpDown>(f, "nudMins").Value = 45;
                Ui.Click(f, "btnOK");
            });
            Assert.Equal("Longest Break Exclude 1:30", shown);
            Assert.Equal("True GreaterThan 8 105", describe(details.Filter));
        }

        [Fact]
        public void FilterFormEditsAndRemovesFiltersOnOkOnly()
        {
            Ui.Wipe();
            S.FilterList.Add(new CFilter(false, TestType.LessThan, 3, 4));
            S.FilterList.Add(new CFilter(false, TestType.LessThan, 0, 600));
            FormFilter form = new FormFilter();

            // Remove followed by Cancel leaves both filters in place.
            Ui.Answer(() => form.ShowDialog(), f => { Ui.Select(f, "lvbFilters", 0); Ui.Click(f, "btnRemove"); Ui.Cancel(f); });
            Assert.Equal(2, S.FilterList.Count);

            // Edit on row 1 (criteria 0, 600) opens the second answer, which sets the hours to 12,
            // giving 720. Row 0 (Days < 4) is then removed, and OK keeps both changes.
            Ui.Answer(() => form.ShowDialog(),
                f => { Ui.Select(f, "lvbFilters", 1); Ui.Click(f, "btnEdit"); Ui.Select(f, "lvbFilters", 0); Ui.Click(f, "btnRemove"); Ui.Click(f, "btnOK"); },
                f => { Ui.Get<NumericUpDown>(f, "nudHours").Value = 12; Ui.Click(f, "btnOK"); });

            CFilter filter = Assert.Single(S.FilterList);
            Assert.Equal(0, filter.Criteria);
            Assert.Equal(720, filter.Reference);
        }

        [Fact]
        public void UsingASolutionPlacesItsStreams()
        {
            Layout();
            Form1 form = new Form1();

            Ui.Answer(() => Ui.Raise(form, "viewSolutionsToolStripMenuItem_Click"),
                f => { Ui.Select(f, "lvbSolutions", 2); Ui.Click(f, "btnApply"); });

            // Row 2 under the default order is T2 with B L2, so streams 2 and 4 become Selected.
            // T1 clashes with B L2, B L1 stays Null, and the lecture is still driven.
            Assert.Equal(new[] { State.InitDriven, State.Clash, State.Selected, State.Null, State.Selected },
                S.StreamList.Select(s => s.state).ToArray());
        }
    }
}
