/*
 * Tests adding, editing, removing and refusing unavailable timeslots, and their effect on placing
 * streams. Each test imports timetable.htm through Ui and then opens FormUnavailableTimeslot from
 * Form1's menu handlers or directly. Ui.Answer answers the modal dialogs from a timer. Fill sets
 * the dialog's fields with times written as hhmm. Slots turns Singleton's UnavailableList into
 * text, so that the asserts can compare it as a whole.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace QuadaRa.Tests
{
    public class UnavailableTests
    {
        static Singleton S { get { return Singleton.Instance; } }

        /// <summary>
        /// Fills the open dialog's name, day and time pickers, which Ui reaches through its private
        /// fields. A day of -1 leaves the combo box with no selection.
        /// </summary>
        static void Fill(Form form, string name, int day, int start, int end)
        {
            Ui.Get<TextBox>(form, "textBox1").Text = name;
            Ui.Get<ComboBox>(form, "comboBox1").SelectedIndex = day;
            FormUnavailableTimeslot slot = (FormUnavailableTimeslot)form;
            // Builds the time from the picker's earliest date plus minutes, so only its time of
            // day counts; 930 gives 9 * 60 + 30 = 570 minutes, which is 9:30.
            slot.dtpStart.Value = slot.dtpStart.MinDate.Date.AddMinutes(start / 100 * 60 + start % 100);
            slot.dtpEnd.Value = slot.dtpEnd.MinDate.Date.AddMinutes(end / 100 * 60 + end % 100);
        }

        /// <summary>
        /// Minutes are padded to two digits and hours are not, so a Work slot on day 4 from 8 to 10
        /// reads "Work 4 8:00-10:00".
        /// </summary>
        static string[] Slots()
        {
            return S.UnavailableList.Select(u => string.Format("{0} {1} {2}:{3:00}-{4}:{5:00}", u.Name, u.Day, u.StartHr, u.StartMin, u.EndHr, u.EndMin)).ToArray();
        }

        [Fact]
        public void UnavailableTimeslotsAreAddedEditedAndRemoved()
        {
            Form1 form = Ui.Import("timetable.htm");

            // Timetable > Add Unavailable Timeslot: kept within 8am to 9pm
            Ui.Answer(() => Ui.Raise(form, "addUnavailableTimeslotToolStripMenuItem_Click"),
                f => { Fill(f, "Work", 4, 700, 1000); Ui.Click(f, "btnSave"); });
            Assert.Equal(new[] { "Work 4 8:00-10:00" }, Slots());

            // Right-click Add, preset to the clicked day and hour
            Ui.RightClick(form, 5, 16, 20);
            // Read inside the answer, because the answer runs while the dialog is still up with
            // its preset values.
            string preset = null;
            Ui.Answer(() => Ui.Raise(form, "addUnavailableTimeslotToolStripMenuItem1_Click"),
                f =>
                {
                    FormUnavailableTimeslot slot = (FormUnavailableTimeslot)f;
                    preset = Ui.Get<ComboBox>(f, "comboBox1").SelectedIndex + " " + slot.dtpStart.Value.ToString("HH:mm") + "-" + slot.dtpEnd.Value.ToString("HH:mm");
                    Ui.Get<TextBox>(f, "textBox1").Text = "Sport";
                    Ui.Click(f, "btnSave");
                });
            // The click at 16:20 presets a one-hour slot that starts on the hour.
            Assert.Equal("5 16:00-17:00", preset);
            Assert.Equal(new[] { "Work 4 8:00-10:00", "Sport 5 16:00-17:00" }, Slots());

            // Right-click Edit on the slot, which opens with its values
            Ui.RightClick(form, 5, 16, 30);
            string edited = null;
            Ui.Answer(() => Ui.Raise(form, "editUnavailableTimeslotToolStripMenuItem_Click"),
                f =>
                {
                    // 16:30 falls within Sport's 16:00-17:00, so Edit opens that slot.
                    edited = Ui.Get<TextBox>(f, "textBox1").Text;
                    Fill(f, "Sport", 5, 1600, 1800);
                    Ui.Click(f, "btnSave");
                });
            Assert.Equal("Sport", edited);
            Assert.Equal(new[] { "Work 4 8:00-10:00", "Sport 5 16:00-18:00" }, Slots());

            // Right-click Remove
            Ui.RightClick(form, 4, 9, 0);
            // Raised outside Ui.Answer, so it must open no dialog; 9:00 on day 4 lies within
            // Work's 8:00-10:00.
            Ui.Raise(form, "removeUnavailableTimeslotToolStripMenuItem_Click");
            Assert.Equal(new[] { "Sport 5 16:00-18:00" }, Slots());
        }

        [Fact]
        public void TheFormRefusesASlotWithNoDayOrOutsideTheDayOrOverAPlacedClass()
        {
            Ui.Import("timetable.htm");
            // The same form instance is shown again for every case.
            FormUnavailableTimeslot form = new FormUnavailableTimeslot();
            S.UnavailableList.Add(new CUnavailableTimeslot("Work", 0, 9, 0, 10, 0));
            Tuple<int, int, int>[] slots = {
                Tuple.Create(-1, 900, 1000),
                Tuple.Create(2, 1000, 900),
                Tuple.Create(2, 700, 800),
                Tuple.Create(2, 2100, 2200),
                Tuple.Create(1, 930, 1030),    // the driven lecture
                Tuple.Create(0, 930, 1030) };  // another unavailable time

            // Each case takes three answers: fill and save, Ok on the refusing message box, then
            // Cancel on the form. Ui.Answer returns that box's text, so the messages come one per
            // case, in order.
            var messages = slots.SelectMany(s => Ui.Answer(() => form.ShowDialog(),
                f => { Fill(f, "Work", s.Item1, s.Item2, s.Item3); Ui.Click(f, "btnSave"); }, Ui.Ok, Ui.Cancel)).ToArray();

            Assert.Equal(new[] { "Please select a day.", "Start time must be before end time.", "End time must be after 8am.",
                "Start time must be before 9pm.", "Time slot is currently occupied.", "Time slot is currently occupied." }, messages);
            // The only slot left is the Work slot added directly, so no case added one.
            Assert.Single(S.UnavailableList);
        }

        [Fact]
        public void AStreamOverAnUnavailableTimeCannotBePlaced()
        {
            Ui.Import("timetable.htm");
            S.UnavailableList.Add(new CUnavailableTimeslot("Work", 2, 13, 30, 14, 30));   // over tutorial T1
            S.UpdateStates();

            Assert.Equal(State.InitClash, S.StreamList[2].state);
            Assert.Equal(State.InitDriven, S.StreamList[3].state);   // T2, the only tutorial left
            // AddStream's refusal shows a message box, so it runs inside Ui.Answer, which answers
            // Ok.
            var messages = Ui.Answer(() => Assert.False(S.AddStream(2)), Ui.Ok);
            Assert.Equal(new[] { "The stream you are attempting to select does not fit in the timetable." }, messages);
            Assert.False(S.StreamList[2].selected);
        }
    }
}
