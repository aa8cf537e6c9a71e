/*
 * Exercises the forms that place, swap and remove streams: Form1's right-click actions, FormFind's
 * day and time filters, FormStreams by subject and type, and the equivalent-streams list. Most
 * tests start from timetable.htm, laid out in the class comment; the rest build small layouts with
 * Ui.AddClass. Ui.RightClick takes a day, hour and minute inside the class the following menu
 * action is meant to act on. Each test then checks the streams' states or enabled flags in the
 * singleton.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace QuadaRa.Tests
{
    /// <summary>
    /// Placing, swapping and removing streams. In tests/data/timetable.htm the streams are
    /// 0 PHYS1001 L1 (Monday and Wednesday 9am, driven), 1 MATH1001 L1 (Monday 11am, driven),
    /// 2 PHYS1001 T1 (Tuesday 2pm), 3 PHYS1001 T2 (Thursday 11am), 4 MATH1001 C1 (Friday 1pm).
    /// </summary>
    public class StreamTests
    {
        static Singleton S { get { return Singleton.Instance; } }

        [Fact]
        public void FindClassAtThisTimeAddsTheChosenStream()
        {
            Form1 form = Ui.Import("timetable.htm");
            // Tuesday 14:30 lies inside PHYS1001 T1.
            Ui.RightClick(form, 2, 14, 30);
            string[] listed = null;

            Ui.Answer(() => Ui.Raise(form, "findClassAtThisTimeToolStripMenuItem_Click"),
                f => { listed = Ui.Rows(f, "lvbStream", 1); Ui.Select(f, "lvbStream", 0); Ui.Click(f, "btnAdd"); });

            // T1 is the only stream listed; adding it places stream 2.
            Assert.Equal(new[] { "T1" }, listed);
            Assert.Equal(State.Selected, S.StreamList[2].state);
        }

        [Fact]
        public void FindListsTheStreamsOffTheTimetableByTickedDayAndTime()
        {
            Ui.Import("timetable.htm");
            FormFind find = new FormFind();
            // Times are built on the picker's minimum date, so only the time of day differs
            // between checks.
            Func<int, DateTime> at = hour => find.dateTimePicker1.MinDate.Date.AddHours(hour);

            // Items 2 and 4 are Tuesday and Thursday.
            find.checkedListBox1.SetItemChecked(2, true);
            find.checkedListBox1.SetItemChecked(4, true);
            find.cbTimeAt.Checked = false;
            find.cbTimeAfter.Checked = true;
            find.dateTimePicker1.Value = at(11);
            // T1 at 2pm and T2 at 11am both qualify; a start at exactly 11 counts as after.
            Assert.Equal(new[] { "T1", "T2" }, Ui.Rows(find, "lvbStream", 1));   // starting from 11am

            find.cbTimeAfter.Checked = false;
            find.cbTimeBefore.Checked = true;
            find.dateTimePicker1.Value = at(12);
            // T2 (11 to 12) ends by 12pm; T1, ending at 3pm, does not.
            Assert.Equal(new[] { "T2" }, Ui.Rows(find, "lvbStream", 1));         // ending by 12pm

            find.checkedListBox1.SetItemChecked(4, false);
            Assert.Empty(Ui.Rows(find, "lvbStream"));                             // Thursday no longer ticked

            find.checkedListBox1.SetItemChecked(1, true);
            find.cbTimeBefore.Checked = false;
            find.cbTimeAt.Checked = true;
            find.dateTimePicker1.Value = at(9).AddMinutes(30);
            // At Monday 9:30 only the placed PHYS1001 lecture runs, and placed streams are not
            // listed.
            Assert.Empty(Ui.Rows(find, "lvbStream"));                             // the lecture then is placed
        }

        [Fact]
        public void AddStreamBySubjectPlacesTheChosenStreamUntilCancel()
        {
            Form1 form = Ui.Import("timetable.htm");

            Ui.Answer(() => Ui.Raise(form, "subjectStreamsToolStripMenuItem_Click"),
                f =>
                {
                    Ui.Get<ComboBox>(f, "ddSubject").SelectedIndex = 2;   // PHYS1001, after MATH1001
                    Ui.Get<ComboBox>(f, "ddType").SelectedIndex = 2;      // Tutorial, after Lecture
                    // Row 1 is T2, stream 3. The form stays open after Add, so the Cancel answer
                    // closes it.
                    Ui.Select(f, "lvbStream", 1);
                    Ui.Click(f, "btnAdd");
                },
                Ui.Cancel);

            Assert.Equal(State.Selected, S.StreamList[3].state);
        }

        [Fact]
        public void AlternativeStreamsSwapsTheClickedStream()
        {
            Form1 form = Ui.Import("timetable.htm");
            // T1 is placed first so that the right-click at Tuesday 14:30 lands on a placed
            // stream.
            S.AddStream(2);
            S.UpdateStates();
            Ui.RightClick(form, 2, 14, 30);
            string opened = null;

            Ui.Answer(() => Ui.Raise(form, "findAlternativeStreamToolStripMenuItem_Click"),
                f =>
                {
                    opened = Ui.Get<ComboBox>(f, "ddSubject").SelectedItem + " " + Ui.Get<ComboBox>(f, "ddType").SelectedItem;
                    Ui.Select(f, "lvbStream", 1);
                    Ui.Click(f, "btnAdd");
                });

            Assert.Equal("PHYS1001 T (Tutorial)", opened);
            // The clicked T1 is disabled and T2 is placed in its place.
            Assert.False(S.StreamEnabled(2));
            Assert.Equal(State.Selected, S.StreamList[3].state);

            // A stream that does not fit is refused, and the clicked one stays
            Ui.Wipe();
            int t1 = Ui.AddClass("A", 'T', 1, 1, 900, 1000);
            Ui.AddClass("A", 'T', 2, 2, 900, 1000);
            Ui.AddClass("A", 'T', 3, 3, 900, 1000);
            // The workshop on Tuesday 9 to 10 is placed, so T2 at the same time cannot fit. Ok
            // closes the refusal and Cancel closes the form.
            int workshop = Ui.AddClass("B", 'W', 1, 2, 900, 1000);   // over T2
            Ui.Build();
            S.AddStream(t1);
            S.AddStream(workshop);
            S.UpdateStates();
            Ui.RightClick(form, 1, 9, 30);

            var messages = Ui.Answer(() => Ui.Raise(form, "findAlternativeStreamToolStripMenuItem_Click"),
                f => { Ui.Select(f, "lvbStream", 1); Ui.Click(f, "btnAdd"); }, Ui.Ok, Ui.Cancel);

            Assert.Equal(new[] { "The stream you are attempting to select does not fit in the timetable." }, messages);
            // The refused swap leaves T1 selected.
            Assert.Equal(State.Selected, S.StreamList[t1].state);
        }

        [Fact]
        public void AddWithNoStreamChosenSaysSo()
        {
            Ui.Import("timetable.htm");

            // Each form's Add with nothing chosen shows the message; Ok closes it and Cancel then
            // closes the form.
            var messages = Ui.Answer(() => new FormFind().ShowDialog(), f => Ui.Click(f, "btnAdd"), Ui.Ok, Ui.Cancel);
            messages.AddRange(Ui.Answer(() => new FormStreams().ShowDialog(), f => Ui.Click(f, "btnAdd"), Ui.Ok, Ui.Cancel));

            Assert.Equal(new[] { "No stream selected.", "No stream selected." }, messages);
        }

        [Fact]
        public void EquivalentStreamsSwapsForAStreamAtTheSameTimes()
        {
            Ui.Wipe();
            Form1 form = new Form1();
            int t1 = Ui.AddClass("A", 'T', 1, 1, 900, 1000);
            // t1 and t2 share Monday 9 to 10, so t2 is equivalent to t1; T3 on Tuesday is not.
            int t2 = Ui.AddClass("A", 'T', 2, 1, 900, 1000);
            Ui.AddClass("A", 'T', 3, 2, 900, 1000);
            Ui.Build();
            S.AddStream(t1);
            S.UpdateStates();
            Ui.RightClick(form, 1, 9, 30);

            Ui.Answer(() => Ui.Raise(form, "viewEquivalentStreamsToolStripMenuItem_Click"),
                f => { Ui.Select(f, "lvbEquiv", 0); Ui.Click(f, "btnAdd"); });

            Assert.False(S.StreamEnabled(t1));
            Assert.Equal(State.Selected, S.StreamList[t2].state);
        }

        [Fact]
        public void RemoveStreamUnselectsItButRefusesTheOnlyChoice()
        {
            Form1 form = Ui.Import("timetable.htm");
            S.AddStream(2);
            S.UpdateStates();

            Ui.RightClick(form, 2, 14, 30);
            // Deleting the clicked T1 returns stream 2 to Null.
            Ui.Raise(form, "deleteClassToolStripMenuItem_Click");
            Assert.Equal(State.Null, S.StreamList[2].state);

            // Monday 9:30 is the PHYS1001 lecture, the only stream of its type, so removal is
            // refused and it stays InitDriven.
            Ui.RightClick(form, 1, 9, 30);
            var messages = Ui.Answer(() => Ui.Raise(form, "deleteClassToolStripMenuItem_Click"), Ui.Ok);
            Assert.Equal(new[] { "You cannot remove this stream from the timetable as there are no other options." }, messages);
            Assert.Equal(State.InitDriven, S.StreamList[0].state);
        }
    }
}
