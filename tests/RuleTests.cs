/*
 * Builds small timetables by hand with Ui.AddClass and Ui.Build and calls Singleton's rules
 * directly. It checks stream states after UpdateStates, the replacement of a type's selection,
 * clash detection between streams, and the time-window queries over classes and unavailable times.
 * AddClass takes a subject, a type code, a stream number, a day, and start and end times written
 * as hhmm, and returns the stream's index. Each test starts from Ui.Wipe, so indexes count from 0.
 */
using System.Linq;
using Xunit;

namespace QuadaRa.Tests
{
    /// <summary>
    /// The rules in Singleton that placing streams rests on.
    /// </summary>
    public class RuleTests
    {
        static Singleton S { get { return Singleton.Instance; } }

        static State[] States()
        {
            // One state per stream in StreamList order, so expected arrays are indexed by stream.
            return S.StreamList.Select(s => s.state).ToArray();
        }

        [Fact]
        public void UpdateStatesDrivesTheOnlyChoiceAndMarksWhatClashes()
        {
            Ui.Wipe();
            int lecture = Ui.AddClass("A", 'L', 1, 1, 900, 1000);   // the only lecture: driven
            Ui.AddClass("A", 'T', 1, 1, 930, 1030);                 // clashes with it
            Ui.AddClass("A", 'T', 2, 2, 900, 1000);                 // so the only tutorial left: driven
            int lab = Ui.AddClass("A", 'C', 1, 3, 900, 1000);       // not required: never driven
            int b1 = Ui.AddClass("B", 'L', 1, 4, 900, 1000);
            Ui.AddClass("B", 'L', 2, 4, 930, 1030);
            Ui.Build();

            // The lecture is driven because it is its type's only stream. T1 overlaps it on day 1
            // from 9:30 to 10:00, so it is InitClash, which leaves T2 driven. The lab is not
            // required, and B has two lectures, so those stay Null.
            Assert.Equal(new[] { State.InitDriven, State.InitClash, State.InitDriven, State.Null, State.Null, State.Null }, States());

            Assert.True(S.AddStream(b1));
            Assert.True(S.AddStream(lab));
            // Adding a stream already on the timetable still returns true.
            Assert.True(S.AddStream(lecture));   // already on the timetable
            S.UpdateStates();

            // B L1 and the lab become Selected. B L2 overlaps B L1 on day 4 from 9:30 to 10:00, so
            // it becomes Clash. The initial states are kept.
            Assert.Equal(new[] { State.InitDriven, State.InitClash, State.InitDriven, State.Selected, State.Selected, State.Clash }, States());
        }

        [Fact]
        public void AddStreamReplacesTheTypesEarlierChoice()
        {
            Ui.Wipe();
            int t1 = Ui.AddClass("A", 'T', 1, 1, 900, 1000);
            int t2 = Ui.AddClass("A", 'T', 2, 2, 900, 1000);
            Ui.Build();

            S.AddStream(t1);
            S.UpdateStates();
            S.AddStream(t2);
            S.UpdateStates();

            // A type holds one selection: placing T2 unselects T1 and returns it to Null.
            Assert.False(S.StreamList[t1].selected);
            Assert.Equal(new[] { State.Null, State.Selected }, States());
        }

        [Fact]
        public void BackToBackClassesDoNotClashButOverlappingOnesDo()
        {
            Ui.Wipe();
            int a = Ui.AddClass("A", 'L', 1, 1, 900, 1000);
            int b = Ui.AddClass("B", 'L', 1, 1, 1000, 1100);
            int c1 = Ui.AddClass("C", 'L', 1, 1, 1030, 1130);
            int c2 = Ui.AddClass("C", 'L', 2, 2, 1030, 1130);
            Ui.Build();

            // a ends at 10:00 as b starts, so there is no clash. b (10 to 11) and c1 (10:30 to
            // 11:30) overlap. c1 and c2 fall on different days.
            Assert.False(S.StreamClash(a, b));
            Assert.True(S.StreamClash(b, c1));
            Assert.False(S.StreamClash(c1, c2));
            // Incompatible lists hold clashing stream indexes in both directions.
            Assert.Equal(new[] { c1 }, S.StreamList[b].incompatible);
            Assert.Equal(new[] { b }, S.StreamList[c1].incompatible);
            Assert.Empty(S.StreamList[a].incompatible);
        }

        [Fact]
        public void TimeWindowsCountAClassesEndsButNotATouchingWindow()
        {
            Ui.Wipe();
            Ui.AddClass("A", 'L', 1, 1, 900, 1000);
            Ui.Build();
            S.UnavailableList.Add(new CUnavailableTimeslot("Lunch", 1, 12, 0, 13, 0));

            // The query counts a class at its end time, 10:00, but not on another day at 9:30.
            Assert.True(S.ClassAt(1, 10, 0, false));
            Assert.False(S.ClassAt(2, 9, 30, false));
            // A window ending at 9:00 or starting at 10:00 only touches the class; a window inside
            // it (9:15 to 9:45) counts.
            Assert.False(S.ClassBetween(1, 8, 0, 9, 0, false));
            Assert.False(S.ClassBetween(1, 10, 0, 11, 0, false));
            Assert.True(S.ClassBetween(1, 9, 0, 10, 0, false));
            Assert.True(S.ClassBetween(1, 9, 15, 9, 45, false));

            // Unavailable times differ from classes: 12:00, the start of lunch, is not
            // unavailable, but 12:30 is.
            Assert.False(S.UnavailableAt(1, 12, 0));
            Assert.True(S.UnavailableAt(1, 12, 30));
            Assert.False(S.UnavailableBetween(1, 11, 0, 12, 0));
            Assert.True(S.UnavailableBetween(1, 12, 15, 12, 45));
            // A window covering the whole slot (11 to 14) counts, even though neither of its ends
            // falls inside the slot.
            Assert.True(S.UnavailableBetween(1, 11, 0, 14, 0));
            // 9:30 to 10:30 overlaps the class. 10:00 to 12:00 only touches the class's end and
            // lunch's start, so it is free.
            Assert.False(S.FreeBetween(1, 9, 30, 10, 30, true));
            Assert.True(S.FreeBetween(1, 10, 0, 12, 0, true));
        }
    }
}
