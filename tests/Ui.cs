using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true, MaxParallelThreads = 1)]

namespace QuadaRa.Tests
{
    /// <summary>
    /// Reaches the forms' private members, answers the modal dialogs that a test opens, and lays
    /// out the timetables that the tests start from.
    /// </summary>
    static class Ui
    {
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public static Singleton S { get { return Singleton.Instance; } }

        static FieldInfo Field(object o, string name)
        {
            Type type = o.GetType();
            while (type.GetField(name, All) == null)
                type = type.BaseType;
            return type.GetField(name, All);
        }

        public static T Get<T>(object o, string name)
        {
            return (T)Field(o, name).GetValue(o);
        }

        public static void Set(object o, string name, object value)
        {
            Field(o, name).SetValue(o, value);
        }

        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, All).Invoke(o, args);
        }

        /// <summary>
        /// Runs an event handler as a click or a load would.
        /// </summary>
        public static void Raise(object o, string handler)
        {
            Call(o, handler, null, EventArgs.Empty);
        }

        /// <summary>
        /// Records a right-click on the grid, as Form1's MouseClick handler does before its menu opens.
        /// </summary>
        public static void RightClick(Form1 form, int day, int hour, int mins)
        {
            Set(form, "clickDay", day);
            Set(form, "clickHour", hour);
            Set(form, "clickMins", mins);
        }

        public static void Click(Form form, string button)
        {
            Get<Button>(form, button).PerformClick();
        }

        public static void Select(Form form, string listView, int row)
        {
            Get<ListView>(form, listView).Items[row].Selected = true;
        }

        public static string[] Rows(Form form, string listView, int column = 0)
        {
            return Get<ListView>(form, listView).Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).ToArray();
        }

        /// <summary>
        /// Runs action; each modal dialog that it opens, a message box too, gets the next answer
        /// in turn, which must close it or open the next one. Returns the message boxes' texts.
        /// A dialog past the answers is cancelled, so that a fault fails the test and does not hang it.
        /// </summary>
        public static List<string> Answer(Action action, params Action<Form>[] answers)
        {
            List<string> messages = new List<string>();
            bool[] done = { false };
            Schedule(new Queue<Action<Form>>(answers), messages, new HashSet<Form>(), done);
            action();
            done[0] = true;
            return messages;
        }

        static void Schedule(Queue<Action<Form>> answers, List<string> messages, HashSet<Form> answered, bool[] done)
        {
            Timer timer = new Timer();
            timer.Interval = 20;
            Form waiting = null;
            int ticks = 0;
            timer.Tick += delegate
            {
                if (done[0])
                {
                    timer.Stop();
                    timer.Dispose();
                    return;
                }
                // The open dialog that is not behind another one and not answered while it is up;
                // FormProgress closes itself.
                answered.RemoveWhere(f => !f.Visible);
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && f.Enabled &&
                    !answered.Contains(f) && !(f is FormProgress));
                // Answered once it has stood for a few ticks, so that it has finished opening
                if (dialog == null || dialog != waiting)
                {
                    waiting = dialog;
                    ticks = 0;
                    return;
                }
                if (++ticks < 5)
                    return;
                timer.Stop();
                timer.Dispose();
                answered.Add(dialog);
                FieldInfo text = dialog.GetType().GetField("msgbox_text", All);
                if (text != null)
                    messages.Add((string)text.GetValue(dialog));
                Action<Form> answer = answers.Count > 0 ? answers.Dequeue() : Cancel;
                Schedule(answers, messages, answered, done);
                int left = answers.Count;
                answer(dialog);
                // A dialog still open after answering dialogs of its own, as a message box, takes
                // the next answer; one that its answer closed is passed over until it is hidden.
                if (answers.Count < left)
                {
                    answered.Remove(dialog);
                }
                else
                {
                    EventHandler hidden = null;
                    hidden = delegate
                    {
                        dialog.VisibleChanged -= hidden;
                        answered.Remove(dialog);
                    };
                    dialog.VisibleChanged += hidden;
                }
            };
            timer.Start();
        }

        public static void Close(Form dialog, DialogResult result)
        {
            dialog.DialogResult = result;
        }

        public static readonly Action<Form> Ok = f => Close(f, DialogResult.OK);
        public static readonly Action<Form> Cancel = f => Close(f, DialogResult.Cancel);

        public static string Data(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        /// <summary>
        /// A main window with a timetable imported from tests/data, its states updated.
        /// </summary>
        public static Form1 Import(string name)
        {
            Form1 form = new Form1();
            S.SolutionList.Clear();
            S.UniqueStreamList.Clear();
            S.FilterList.Clear();
            if (name.EndsWith(".htm"))
                form.ImportHTML(Data(name));
            else
                form.ImportXLS(Data(name));
            return form;
        }

        /// <summary>
        /// Adds one class as the importers do, making its subject, type and stream where they are
        /// new; times are written as 930 for 9:30. Codes C, W and S are not required.
        /// </summary>
        public static int AddClass(string subject, char code, int number, int day, int start, int end)
        {
            int subj = S.SubjectList.FindIndex(x => x.name == subject);
            if (subj < 0)
            {
                S.SubjectList.Add(new CSubject(subject, S.SubjectList.Count == 0 ? System.Drawing.Color.Red : System.Drawing.Color.Blue));
                subj = S.SubjectList.Count - 1;
            }
            int type = S.SubjectList[subj].types.Where(t => S.TypeList[t].code == code).DefaultIfEmpty(-1).First();
            if (type < 0)
            {
                S.TypeList.Add(new CType(code, code + " class", "CWS".IndexOf(code) < 0, subj));
                type = S.TypeList.Count - 1;
                S.SubjectList[subj].types.Add(type);
            }
            int stream = S.TypeList[type].streams.Where(x => S.StreamList[x].number == number).DefaultIfEmpty(-1).First();
            if (stream < 0)
            {
                S.StreamList.Add(new CStream(number, State.Null, type));
                stream = S.StreamList.Count - 1;
                S.TypeList[type].streams.Add(stream);
            }
            S.ClassList.Add(new CClass(day, start / 100, start % 100, end / 100, end % 100, "B" + day, "R" + number, stream));
            S.StreamList[stream].classes.Add(S.ClassList.Count - 1);
            return stream;
        }

        /// <summary>
        /// Builds the equivalent and incompatible streams and the states, as an import ends.
        /// </summary>
        public static void Build()
        {
            S.BuildEquivalency();
            S.BuildCompatibility();
            S.UpdateStates();
        }

        /// <summary>
        /// An empty slate: no timetable, unavailable times, solutions or filters.
        /// </summary>
        public static void Wipe()
        {
            S.WipeSlate();
            S.SolutionList.Clear();
            S.UniqueStreamList.Clear();
            S.FilterList.Clear();
        }
    }
}
