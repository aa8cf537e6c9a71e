/*
 * Checks FormStreamSettings in two ways. Moving a type to Ignored changes TypeList only on OK,
 * after which the type no longer drives a stream or varies across solutions. The same form
 * instance, shown again after a new import, lists the latest timetable's subjects. Both tests work
 * on the singleton as the imports leave it.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace QuadaRa.Tests
{
    public class SettingsTests
    {
        static Singleton S { get { return Singleton.Instance; } }

        [Fact]
        public void SavedStreamSettingsTakeAnIgnoredTypeOutOfDrivingAndSolutions()
        {
            Ui.Import("timetable.htm");
            FormStreamSettings form = new FormStreamSettings();

            // PHYS1001's lecture, the first type, moved to Ignored; Return to Timetable keeps the flags
            Ui.Answer(() => form.ShowDialog(), f => { Ui.Select(f, "lvbRequired", 0); Ui.Click(f, "btnIgnore"); Ui.Click(f, "btnCancel"); });
            // btnCancel leaves the required flag as it was.
            Assert.True(S.TypeList[0].required);

            Ui.Answer(() => form.ShowDialog(), f => { Ui.Select(f, "lvbRequired", 0); Ui.Click(f, "btnIgnore"); Ui.Click(f, "btnOK"); });
            Assert.False(S.TypeList[0].required);

            S.UpdateStates();
            // Stream 0, the PHYS1001 lecture, is no longer InitDriven once its type is not
            // required.
            Assert.Equal(State.Null, S.StreamList[0].state);

            new FormProgress().ShowDialog();
            // With the lecture ignored, only MATH1001's lecture (stream 1) and PHYS1001's
            // tutorials (streams 2 and 3) remain, giving 1 x 2 = 2 solutions.
            Assert.Equal(new[] { "1", "2 3" }, S.UniqueStreamList.Select(l => string.Join(" ", l)));
            Assert.Equal(2, S.SolutionList.Count);
        }

        [Fact]
        public void StreamSettingsGroupTypesUnderTheLatestTimetablesSubjects()
        {
            // The form is built and shown once after the XLS import; it is shown again after the
            // HTML import and must list the new subjects.
            Ui.Import("timetable.xls");
            FormStreamSettings form = new FormStreamSettings();
            Ui.Answer(() => form.ShowDialog(), Ui.Cancel);
            Ui.Import("timetable.htm");
            string[] required = null, ignored = null;

            Ui.Answer(() => form.ShowDialog(), f =>
            {
                required = Ui.Get<ListView>(f, "lvbRequired").Items.Cast<ListViewItem>().Select(i => i.Group.Header + " " + i.Text).ToArray();
                ignored = Ui.Get<ListView>(f, "lvbIgnored").Items.Cast<ListViewItem>().Select(i => i.Group.Header + " " + i.Text).ToArray();
                Ui.Cancel(f);
            });

            Assert.Equal(new[] { "PHYS1001 L", "MATH1001 L", "PHYS1001 T" }, required);
            // The lab is not required in timetable.htm, so it starts in the Ignored list.
            Assert.Equal(new[] { "MATH1001 C" }, ignored);
        }
    }
}
