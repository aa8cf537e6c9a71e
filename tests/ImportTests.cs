/*
 * Checks that importing the sample HTML and XLS timetables fills the singleton's subject, type,
 * stream and class lists, and that each import entry point turns away a file of the other kind.
 * Describe follows each class to its stream through the class's stream index, then to the stream's
 * type through the type index, then to the type's subject through the subject index. It flattens
 * that chain into one line, so a whole timetable compares as a single array. All tests share
 * Singleton.Instance, so the exact counts they assert expect each import to replace what an
 * earlier test loaded rather than add to it.
 */
using System.Linq;
using Xunit;

namespace QuadaRa.Tests
{
    public class ImportTests
    {
        static Singleton S { get { return Singleton.Instance; } }

        /// <summary>
        /// One line a class: subject and colour, type code, name and required flag, stream
        /// index, number and state, then the class's day, times and place.
        /// </summary>
        static string[] Describe()
        {
            // Lines follow ClassList order, so a stream with two classes, such as s0 on day 1 and
            // day 3, appears twice.
            return S.ClassList.Select(c =>
            {
                CStream stream = S.StreamList[c.stream];
                CType type = S.TypeList[stream.type];
                CSubject subject = S.SubjectList[type.subject];
                // The {10:00} and {12:00} formats pad minutes to two digits while hours stay
                // unpadded, so 9 and 0 give "9:00".
                return string.Format("{0} {1} {2} {3} {4} s{5} {6} {7} day{8} {9}:{10:00}-{11}:{12:00} {13}-{14}",
                    subject.name, subject.colour.Name, type.code, type.name, type.required, c.stream, stream.number,
                    stream.state, c.day, c.startHr, c.startMin, c.endHr, c.endMin, c.building, c.room);
            }).ToArray();
        }

        [Fact]
        public void ImportHtmlBuildsTheTimetable()
        {
            Ui.Import("timetable.htm");

            // Six classes come from five streams. The lecture types each have one stream (s0, s1),
            // so they are InitDriven. The two tutorial streams s2 and s3 stay Null, and the lab is
            // not required.
            Assert.Equal(new[] {
                "PHYS1001 Red L Lecture True s0 1 InitDriven day1 9:00-10:00 12-101",
                "MATH1001 Blue L Lecture True s1 1 InitDriven day1 11:00-12:30 20-G01",
                "PHYS1001 Red T Tutorial True s2 1 Null day2 14:00-15:00 14-201",
                "PHYS1001 Red L Lecture True s0 1 InitDriven day3 9:00-10:00 12-101",
                "PHYS1001 Red T Tutorial True s3 2 Null day4 11:00-12:00 14-202",
                "MATH1001 Blue C Computer Lab False s4 1 Null day5 13:00-14:00 21-105" }, Describe());
            // 2 subjects; 4 types (PHYS1001 L, MATH1001 L, PHYS1001 T, MATH1001 C); streams s0 to
            // s4.
            Assert.Equal(2, S.SubjectList.Count);
            Assert.Equal(4, S.TypeList.Count);
            Assert.Equal(5, S.StreamList.Count);
        }

        [Fact]
        public void ImportXlsBuildsTheTimetable()
        {
            Ui.Import("timetable.xls");

            // The XLS file gives the same layout and stream numbering with other subject codes and
            // a Seminar in place of the lab, so both importers are expected to agree.
            Assert.Equal(new[] {
                "COMP2001 Red L Lecture True s0 1 InitDriven day1 9:00-10:00 12-101",
                "ELEC2002 Blue L Lecture True s1 1 InitDriven day1 11:00-12:30 20-G01",
                "COMP2001 Red T Tutorial True s2 1 Null day2 14:00-15:00 14-201",
                "COMP2001 Red L Lecture True s0 1 InitDriven day3 9:00-10:00 12-101",
                "COMP2001 Red T Tutorial True s3 2 Null day4 11:00-12:00 14-202",
                "ELEC2002 Blue S Seminar False s4 1 Null day5 13:00-14:00 21-105" }, Describe());
            Assert.Equal(2, S.SubjectList.Count);
            Assert.Equal(4, S.TypeList.Count);
            Assert.Equal(5, S.StreamList.Count);
        }

        [Fact]
        public void ImportRefusesOtherFileTypesAndKeepsTheTimetable()
        {
            Form1 form = Ui.Import("timetable.htm");

            // Each importer is handed the other's file; the two Ok answers close the two message
            // boxes in the order they appear.
            var messages = Ui.Answer(() => { form.ImportHTML(Ui.Data("timetable.xls")); form.ImportXLS(Ui.Data("timetable.htm")); },
                Ui.Ok, Ui.Ok);

            Assert.Equal(new[] { "Please select a file with extension .htm or .html.",
                                 "Please select a file with extension .xls or .csv." }, messages);
            // PHYS1001 still being the first subject shows that the refused imports left the
            // loaded timetable untouched.
            Assert.Equal("PHYS1001", S.SubjectList[0].name);
        }
    }
}
