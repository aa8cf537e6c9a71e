/*
 * Holds the whole timetable model in one lazily created shared object and answers scheduling
 * questions about it. Subjects, types, streams and classes refer to each other by list index: a
 * class names its stream, a stream names its type and its classes, and a type names its subject
 * and its streams. Each stream carries a state that UpdateStates recomputes from the selected
 * flags and the unavailable times. Nearly every query, such as ChosenStream, ClassEnabled and the
 * clash checks against enabled classes, reads those states, so they are only current after
 * UpdateStates runs. The drawing methods paint the day-by-hour grid from 8am for the screen, for
 * export or as a solution preview, and the on-screen draw records the grid geometry that the
 * cursor conversions later read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;

namespace QuadaRa
{
    public class Singleton
    {
        /// <summary>
        /// Created by the first read of Instance; the constructor is private, so this is the only
        /// object of the class.
        /// </summary>
        private static Singleton instance;

        #region Data Members

        /// <summary>
        /// CClass.stream, CStream.type, CStream.classes, CType.streams and CType.subject all hold
        /// positions in these lists, so removing or reordering items means rewriting those indices.
        /// </summary>
        public List<CSubject> SubjectList;
        public List<CType> TypeList;
        public List<CStream> StreamList;
        public List<CClass> ClassList;
        public List<CUnavailableTimeslot> UnavailableList;

        public List<CSolution> SolutionList;
        /// <summary>
        /// Each entry is a group of stream indices; a solution's Combination holds one position
        /// inside each group, as DrawSolutionPreview reads it.
        /// </summary>
        public List<List<int>> UniqueStreamList;

        public List<CFilter> FilterList;

        // UI Fields
        public List<string> days;
        public List<string> SolutionFields;
        public List<string> Tests;

        /// <summary>
        /// Grid rectangle and cell size from the last on-screen DrawTimetable call; the cursor
        /// conversions read them, and both are zero-sized until that first draw.
        /// </summary>
        Rectangle m_rectTable;
        Rectangle m_unitCell;

        #endregion

        private Singleton()
        {
            // All model lists start empty; only the UI string lists get fixed contents.
            SubjectList = new List<CSubject>();

            TypeList = new List<CType>();

            StreamList = new List<CStream>();

            ClassList = new List<CClass>();

            UnavailableList = new List<CUnavailableTimeslot>();

            SolutionList = new List<CSolution>();

            UniqueStreamList = new List<List<int>>();

            FilterList = new List<CFilter>();

            // Index 0 is Sunday; the day numbers stored in classes and unavailable times pick both
            // the name here and the grid column, so column 0 is Sunday.
            days = new List<string>(new string[] { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday",
                "Friday", "Saturday" });

            SolutionFields = new List<string>(new string[] { "Time at Uni", "Time in Classes", "Time in Breaks", "Days",
					"Min Day Length", "Max Day Length", "Avg. Day Length", "Shortest Break", "Longest Break", "Average Break",
					"Earliest Start", "Latest Start", "Average Start", "Earliest Finish", "Latest Finish", "Average Finish" });
            Tests = new List<string>(new string[] { "<", ">", "=" });
        }

        /// <summary>
        /// Creates the object on the first read and returns that same object on every later read.
        /// </summary>
        public static Singleton Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Singleton();
                }
                return instance;
            }
        }

        /// <summary>
        /// Empties only the five input lists; solutions, unique stream groups and filters are left
        /// as they are.
        /// </summary>
        public void WipeSlate()
        {
            Instance.SubjectList.Clear();
            Instance.TypeList.Clear();
            Instance.StreamList.Clear();
            Instance.ClassList.Clear();
            Instance.UnavailableList.Clear();
        }

        /// <summary>
        /// True only when subjects, types, streams and classes are all present; unavailable times
        /// alone do not count here, though HasInformation accepts them.
        /// </summary>
        public bool HasTimetable
        {
            get
            {
                return SubjectList.Count > 0 && TypeList.Count > 0 && StreamList.Count > 0 && ClassList.Count > 0;
            }
        }

        public bool HasInformation
        {
            get
            {
                return HasTimetable || UnavailableList.Count > 0;
            }
        }

        /// <summary>
        /// Marks a stream as the user's pick for its type, reading the states left by the last
        /// UpdateStates. A stream that is already enabled, whether driven or selected, is accepted
        /// as is. A stream still in State.Null that overlaps no unavailable time replaces the
        /// enabled stream its type has, by clearing that stream's selected flag. Only the selected
        /// flag changes here, so UpdateStates has to run afterwards for the new pick to become
        /// State.Selected and for its effects to spread. Any other case shows a warning and returns
        /// false.
        /// </summary>
        public bool AddStream(int streamIndex)
        {
            if (StreamEnabled(streamIndex))
            {
                return true;
            }
            else if (StreamAvailable(streamIndex) && !UnavailableDuringStream(streamIndex))
            {
                // ChosenStream gives the first enabled stream of the type, or -1 when none is
                // enabled.
                int prev = ChosenStream(StreamList[streamIndex].type);

                if (prev > -1)
                {
                    StreamList[prev].selected = false;
                }

                StreamList[streamIndex].selected = true;
                return true;
            }
            else
            {
                MessageBox.Show("The stream you are attempting to select does not fit in the timetable.",
                                "Add Stream to Timetable", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        #region Stream States

        /// <summary>
        /// Recomputes every stream state from scratch, passing -1.
        /// </summary>
        public bool UpdateStates()
        {
            return UpdateStates(-1);
        }

        /// <summary>
        /// Works in three steps whose order matters. First every state is reset, and a driven pass
        /// using InitDriven and InitClash records what the unavailable times force when no pick is
        /// yet enabled. Next each selected stream that is still available becomes Selected. A
        /// second driven pass then marks with Driven and Clash what those picks force. Fixed()
        /// looks only for InitDriven, so a stream forced before any picks stays distinct from one
        /// forced by them. Returns true.
        /// </summary>
        public bool UpdateStates(int addedStream)
        {
            ClearStates();

            UpdateDrivenStates(State.InitDriven, State.InitClash);
            UpdateSelectedStates();
            UpdateDrivenStates(State.Driven, State.Clash);

            return true;
        }

        /// <summary>
        /// Runs to a fixed point. Every stream still in State.Null that overlaps an enabled class
        /// or an unavailable time is marked as clashing. Then the first required type that has no chosen stream and
        /// exactly one available stream gets that stream forced to "driven", and the whole scan
        /// restarts. Forcing a stream enables its classes, and those can rule out more streams. The
        /// loop ends because each forced pass turns one Null stream into a driven one.
        /// </summary>
        public void UpdateDrivenStates(State driven, State clash)
        {
            bool bDriven = true;

            while (bDriven)
            {
                bool bClash = true;
                // Repeats the scan until a full pass marks no new stream.
                while (bClash)
                {
                    bClash = false;

                    for (int i = 0; i < StreamList.Count; i++)
                    {
                        // With true, StreamClash compares only against enabled classes; a Null
                        // stream's own classes are not enabled, so a stream never clashes with
                        // itself here.
                        if (StreamList[i].state == State.Null && (StreamClash(i, true) || UnavailableDuringStream(i)))
                        {
                            StreamList[i].state = clash;
                            bClash = true;
                        }
                    }
                }

                bDriven = false;

                for (int i = 0; i < TypeList.Count; i++)
                {
                    // A type qualifies when it is required, has no enabled stream, and has exactly
                    // one stream still in State.Null; a required type with no Null stream is left
                    // as it is.
                    if (TypeList[i].required && ChosenStream(i) == -1 && NumAvailable(i) == 1)
                    {
                        foreach (int index in TypeList[i].streams)
                        {
                            // Takes the type's one Null stream; its new state counts as enabled,
                            // so the next clash scan checks the other streams against its classes.
                            if (StreamAvailable(index))
                            {
                                StreamList[index].state = driven;
                                break;
                            }
                        }

                        bDriven = true;
                        // Stops after one forced stream so that the clash scan runs again before
                        // the next type is examined.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Only streams whose selected flag is set and whose state is still Null change, so a pick
        /// that the first pass already marked InitClash or InitDriven keeps that state.
        /// </summary>
        public void UpdateSelectedStates()
        {
            for (int i = 0; i < StreamList.Count; i++)
            {
                if (StreamList[i].selected && StreamAvailable(i))
                {
                    StreamList[i].state = State.Selected;
                }
            }
        }

        public void ClearStates()
        {
            foreach (CStream stream in StreamList)
            {
                stream.state = State.Null;
            }
        }

        /// <summary>
        /// With bTest true, resets only the streams in the given state; with bTest false, resets
        /// every stream not in it. Example: ClearStates(State.Selected, false) keeps Selected
        /// streams and sets all others to Null.
        /// </summary>
        public void ClearStates(State state, bool bTest)
        {
            foreach (CStream stream in StreamList)
            {
                if ((stream.state == state) == bTest)
                {
                    stream.state = State.Null;
                }
            }
        }
        #endregion

        #region Unavailable Time Methods

        /// <summary>
        /// Free means that no class and no unavailable time covers the instant; classesEnabled true
        /// limits the class check to enabled classes.
        /// </summary>
        public bool FreeAt(int day, int hours, int mins, bool classesEnabled)
        {
            return !(ClassAt(day, hours, mins, classesEnabled) || UnavailableAt(day, hours, mins));
        }

        public bool UnavailableAt(int day, int hours, int mins)
        {
            return FindUnavailableAt(day, hours, mins) > -1;
        }

        /// <summary>
        /// Times become DateTime values on the same base date only so they can be compared, in the
        /// same order as minutes since midnight. The check is strict at both ends: for a block from
        /// 9:00 to 11:00, 9:30 is inside but 9:00 and 11:00 are not. Returns the first matching
        /// block's index, or -1.
        /// </summary>
        public int FindUnavailableAt(int day, int hours, int mins)
        {
            DateTime time = new DateTime().AddMinutes(hours * 60 + mins);

            for (int i = 0; i < UnavailableList.Count; i++)
            {
                if (UnavailableList[i].Day == day)
                {
                    DateTime start = new DateTime().AddMinutes(UnavailableList[i].StartHr * 60 + UnavailableList[i].StartMin),
                    end = new DateTime().AddMinutes(UnavailableList[i].EndHr * 60 + UnavailableList[i].EndMin);

                    if (time > start && time < end)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        public bool ClassAt(int day, int hours, int mins, bool classEnabled)
        {
            return FindClassAt(day, hours, mins, classEnabled) > -1;
        }

        /// <summary>
        /// Unlike the unavailable check, both ends are inclusive: a class from 9:00 to 10:00
        /// matches 9:00, 9:30 and 10:00. With classEnabled false every class counts, whatever its
        /// stream's state. Returns the first match in list order, or -1.
        /// </summary>
        public int FindClassAt(int day, int hours, int mins, bool classEnabled)
        {
            for (int i = 0; i < ClassList.Count; i++)
            {
                if (ClassList[i].day == day && (!classEnabled || ClassEnabled(i)) &&
                    (ClassList[i].startHr < hours || (ClassList[i].startHr == hours && ClassList[i].startMin <= mins)) &&
                    (ClassList[i].endHr > hours || (ClassList[i].endHr == hours && ClassList[i].endMin >= mins)))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// True when no class of any state sits at the instant, or when the enabled class found
        /// there belongs to a stream in State.InitDriven. If classes sit there but none is enabled,
        /// index is -1 and the result is false.
        /// </summary>
        public bool ClassFixedAt(int day, int hours, int mins)
        {
            int index = FindClassAt(day, hours, mins, true);

            return !ClassAt(day, hours, mins, false) || (index != -1 && ClassFixed(index));
        }

        public bool FreeBetween(int day, int hours1, int mins1, int hours2, int mins2, bool classesEnabled)
        {
            return !(ClassBetween(day, hours1, mins1, hours2, mins2, classesEnabled) || UnavailableBetween(day, hours1, mins1, hours2, mins2));
        }

        public bool UnavailableBetween(int day, int hours1, int mins1, int hours2, int mins2)
        {
            return FindUnavailableBetween(day, hours1, mins1, hours2, mins2) > -1;
        }

        /// <summary>
        /// A block counts when it starts in [time1, time2), ends in (time1, time2], or strictly
        /// encloses the range. Blocks that only touch the range do not count: for the range 10:00
        /// to 11:00, a block from 9:00 to 10:00 fails every test, while one from 9:00 to 10:30
        /// passes the second.
        /// </summary>
        public int FindUnavailableBetween(int day, int hours1, int mins1, int hours2, int mins2)
        {
            DateTime time1 = new DateTime().AddMinutes(hours1 * 60 + mins1),
				time2 = new DateTime().AddMinutes(hours2 * 60 + mins2);

            for (int i = 0; i < UnavailableList.Count; i++)
            {
                if (UnavailableList[i].Day == day)
                {
                    DateTime start = new DateTime().AddMinutes(UnavailableList[i].StartHr * 60 + UnavailableList[i].StartMin),
                        end = new DateTime().AddMinutes(UnavailableList[i].EndHr * 60 + UnavailableList[i].EndMin);

                    if ((start >= time1 && start < time2) || (end > time1 && end <= time2) || (start < time1 && end > time2))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        public int FindUnavailableDuringClass(int classIndex)
        {
            return FindUnavailableBetween(ClassList[classIndex].day, ClassList[classIndex].startHr, ClassList[classIndex].startMin,
                                                                     ClassList[classIndex].endHr, ClassList[classIndex].endMin);
        }
        
        /// <summary>
        /// Checks the stream's classes in list order and returns the index of the first unavailable
        /// block that hits any of them, or -1; a stream with no classes gives -1.
        /// </summary>
        public int FindUnavailableDuringStream(int streamIndex)
        {
            foreach (int classIndex in StreamList[streamIndex].classes)
            {
                int unavailIndex = FindUnavailableDuringClass(classIndex);

                if (unavailIndex > -1)
                {
                    return unavailIndex;
                }
            }

            return -1;
        }

        public bool UnavailableDuringClass(int classIndex)
        {
            return FindUnavailableDuringClass(classIndex) > -1;
        }

        public bool UnavailableDuringStream(int streamIndex)
        {
            return FindUnavailableDuringStream(streamIndex) > -1;
        }

        #endregion

        #region Class Methods

        public bool ClassBetween(int day, int hours1, int mins1, int hours2, int mins2, bool classesEnabled)
        {
            return FindClassBetween(day, hours1, mins1, hours2, mins2, classesEnabled) > -1;
        }

        /// <summary>
        /// Covers three cases, all on the given day and, when classesEnabled is true, only for
        /// enabled classes. The class starts strictly inside the range, ends strictly inside it, or
        /// starts at or before the range's start and ends at or after its end. A class that only
        /// touches the range is not found, while one equal to the range is found by the third case.
        /// Example for the cell 9:00 to 10:00: 8:00 to 9:00 is not found, but 9:00 to 10:00 and
        /// 8:30 to 9:15 are.
        /// </summary>
        public int FindClassBetween(int day, int hours1, int mins1, int hours2, int mins2, bool classesEnabled)
        {
            for (int i = 0; i < ClassList.Count; i++)
            {
                if (ClassList[i].day == day && (!classesEnabled || ClassEnabled(i)) &&
                    ((ClassList[i].startHr > hours1 || (ClassList[i].startHr == hours1 && ClassList[i].startMin > mins1)) &&
                    (ClassList[i].startHr < hours2 || (ClassList[i].startHr == hours2 && ClassList[i].startMin < mins2))
                    || (ClassList[i].endHr > hours1 || (ClassList[i].endHr == hours1 && ClassList[i].endMin > mins1)) &&
                    (ClassList[i].endHr < hours2 || (ClassList[i].endHr == hours2 && ClassList[i].endMin < mins2)) ||
                    ((ClassList[i].startHr < hours1 || (ClassList[i].startHr == hours1 && ClassList[i].startMin <= mins1)) &&
                    (ClassList[i].endHr > hours2 || (ClassList[i].endHr == hours2 && ClassList[i].endMin >= mins2)))))
                {
                    return i;
                }
            }

            return -1;
        }

        public bool ClassClash(int classIndex, bool classesEnabled)
        {
            return FindClassClash(classIndex, classesEnabled) > -1;
        }

        /// <summary>
        /// Searches over the class's own time span; with classesEnabled true, a class matches
        /// itself when its own stream is enabled, because the range equals its own times.
        /// </summary>
        public int FindClassClash(int classIndex, bool classesEnabled)
        {
            return FindClassBetween(ClassList[classIndex].day, ClassList[classIndex].startHr, ClassList[classIndex].startMin,
                                                               ClassList[classIndex].endHr, ClassList[classIndex].endMin, classesEnabled);
        }

        public bool StreamClash(int streamIndex, bool enabled)
        {
            return FindStreamClash(streamIndex, enabled) > -1;
        }

        public int FindStreamClash(int streamIndex, bool enabled)
        {
            foreach (int classIndex in StreamList[streamIndex].classes)
            {
                int clashIndex = FindClassClash(classIndex, enabled);

                if (clashIndex > -1)
                {
                    return clashIndex;
                }
            }

            return -1;
        }

        /// <summary>
        /// For each of the stream's classes that overlaps something, adds the stream of the first
        /// class found. A stream can appear more than once, and the list is empty when nothing
        /// overlaps.
        /// </summary>
        public List<int> FindStreamClashes(int streamIndex, bool enabled)
        {
            List<int> indices = new List<int>();

            foreach (int classIndex in StreamList[streamIndex].classes)
            {
                int clashIndex = FindClassClash(classIndex, enabled);

                if (clashIndex > -1)
                {
                    indices.Add(ClassList[clashIndex].stream);
                }
            }

            return indices;
        }

        /// <summary>
        /// True exactly when both classes fall on the same day and overlap by more than zero
        /// minutes. The outer test holds when class 1 starts before class 2 or at or after its end.
        /// The inner test holds when class 1 ends after class 2 or at or before its start. Only
        /// when both hold does enclosure decide the result. Example: 9:00-10:00 against 10:00-11:00
        /// reaches the enclosure test and fails it, so false; 9:00-10:30 against 10:00-11:00 fails
        /// the inner test and falls through to true.
        /// </summary>
        public bool ClassClash(int classIndex1, int classIndex2)
        {
            if (ClassList[classIndex1].day == ClassList[classIndex2].day)
            {
                if (ClassList[classIndex1].startHr <= ClassList[classIndex2].startHr &&
                    (ClassList[classIndex1].startHr != ClassList[classIndex2].startHr ||
                    ClassList[classIndex1].startMin < ClassList[classIndex2].startMin) ||
                    ClassList[classIndex1].startHr >= ClassList[classIndex2].endHr &&
                    (ClassList[classIndex1].startHr != ClassList[classIndex2].endHr ||
                    ClassList[classIndex1].startMin >= ClassList[classIndex2].endMin))
                {
                    if (ClassList[classIndex1].endHr >= ClassList[classIndex2].endHr &&
                        (ClassList[classIndex1].endHr != ClassList[classIndex2].endHr ||
                        ClassList[classIndex1].endMin > ClassList[classIndex2].endMin) ||
                        ClassList[classIndex1].endHr <= ClassList[classIndex2].startHr &&
                        (ClassList[classIndex1].endHr != ClassList[classIndex2].startHr ||
                        ClassList[classIndex1].endMin <= ClassList[classIndex2].startMin))
                    {
                        return (ClassList[classIndex1].startHr < ClassList[classIndex2].startHr ||
                                ClassList[classIndex1].startHr == ClassList[classIndex2].startHr &&
                                ClassList[classIndex1].startMin <= ClassList[classIndex2].startMin) &&
                               (ClassList[classIndex1].endHr > ClassList[classIndex2].endHr ||
                                ClassList[classIndex1].endHr == ClassList[classIndex2].endHr &&
                                ClassList[classIndex1].endMin >= ClassList[classIndex2].endMin);
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True when any class of the first stream overlaps any class of the second; every pair is
        /// tried.
        /// </summary>
        public bool StreamClash(int streamIndex1, int streamIndex2)
        {
            foreach (int classIndex in StreamList[streamIndex1].classes)
            {
                foreach (int clashIndex in StreamList[streamIndex2].classes)
                {
                    if (ClassClash(classIndex, clashIndex))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Applies the forcing rule of UpdateDrivenStates to one stream using the current states.
        /// Its type is required, the stream is still Null, the type has no enabled stream, and this
        /// is the type's only Null stream.
        /// </summary>
        public bool StreamDriven(int streamIndex)
        {
            return TypeList[StreamList[streamIndex].type].required && StreamAvailable(streamIndex) &&
                ChosenStream(StreamList[streamIndex].type) == -1 && NumAvailable(StreamList[streamIndex].type) == 1;
        }

        #endregion

        #region Build Tables

        /// <summary>
        /// For each type, fills each stream's equivalent list with the other streams of that type
        /// whose classes fall at the same times. equivList holds, for each position in the type's
        /// stream list, either -1 while that stream is ungrouped or the position of the earlier
        /// stream that leads its group. A leader collects all later matches, and each member then
        /// copies the leader plus the leader's list and removes itself. Example with equivalent
        /// streams A, B and C at positions 0, 1 and 2: A gets [B, C], B gets [A, C] and C gets [A,
        /// B].
        /// </summary>
        public void BuildEquivalency()
        {
            List<int> equivList = new List<int>();

            for (int i = 0; i < TypeList.Count; i++)
            {
                // Find equivalent streams

                equivList.Clear();

                // The markers are reset for each type and store positions within the type, not
                // stream indices.
                for (int j = 0; j < TypeList[i].streams.Count; j++)
                {
                    equivList.Add(-1);
                }

                for (int j = 0; j < TypeList[i].streams.Count; j++)
                {
                    if (equivList[j] == -1)
                    {
                        for (int k = j + 1; k < TypeList[i].streams.Count; k++)
                        {
                            // A position already claimed by an earlier leader is skipped, so each
                            // stream joins at most one group.
                            if (equivList[k] <= -1 && EquivalentStreams(TypeList[i].streams[j], TypeList[i].streams[k]))
                            {
                                StreamList[TypeList[i].streams[j]].equivalent.Add(TypeList[i].streams[k]);
                                equivList[k] = j;
                            }
                        }   
                    }
                    else
                    {
                        // The leader sits at an earlier position, so its list is already complete
                        // when a member reaches this branch.
                        StreamList[TypeList[i].streams[j]].equivalent.Add(TypeList[i].streams[equivList[j]]);
                        StreamList[TypeList[i].streams[j]].equivalent.AddRange(StreamList[TypeList[i].streams[equivList[j]]].equivalent);
                        StreamList[TypeList[i].streams[j]].equivalent.Remove(TypeList[i].streams[j]);
                    }
                }
            }
        }

        /// <summary>
        /// Compares only the day and the start and end times; building and room play no part.
        /// </summary>
        public bool EquivalentClasses(int classIndex1, int classIndex2)
        {
            return ClassList[classIndex1].day == ClassList[classIndex2].day &&
                   ClassList[classIndex1].startHr == ClassList[classIndex2].startHr &&
                   ClassList[classIndex1].endHr == ClassList[classIndex2].endHr &&
                   ClassList[classIndex1].startMin == ClassList[classIndex2].startMin &&
                   ClassList[classIndex1].endMin == ClassList[classIndex2].endMin;
        }

        /// <summary>
        /// Streams match when they have the same number of classes and each class of the first has
        /// a same-time class somewhere in the second; differing counts return early.
        /// </summary>
        public bool EquivalentStreams(int streamIndex1, int streamIndex2)
        {
            int num = 0;

            if (StreamList[streamIndex1].classes.Count != StreamList[streamIndex2].classes.Count)
            {
                return false;
            }

            for (int i = 0; i < StreamList[streamIndex1].classes.Count; i++)
            {
                for (int j = 0; j < StreamList[streamIndex2].classes.Count; j++)
                {
                    if (EquivalentClasses(StreamList[streamIndex1].classes[i], StreamList[streamIndex2].classes[j]))
                    {
                        num++;
                        break;
                    }
                }
            }

            return num == StreamList[streamIndex1].classes.Count;
        }

        /// <summary>
        /// For every ordered pair of streams of different types whose classes overlap, appends j to
        /// stream i's incompatible list. Both orders of each pair are tested, and streams of the
        /// same type are never compared. Entries are added to whatever the lists already hold.
        /// </summary>
        public void BuildCompatibility()
        {
            for (int i = 0; i < StreamList.Count; i++)
            {
                for (int j = 0; j < StreamList.Count; j++)
                {
                    if (StreamList[i].type != StreamList[j].type && StreamClash(i, j))
                    {
                        StreamList[i].incompatible.Add(j);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first enabled stream in the type's own stream order, so a driven stream
        /// counts as chosen as well as a Selected one.
        /// </summary>
        public int ChosenStream(int typeIndex)
        {
            for (int i = 0; i < TypeList[typeIndex].streams.Count; i++)
            {
                if (StreamEnabled(TypeList[typeIndex].streams[i]))
                {
                    return TypeList[typeIndex].streams[i];
                }
            }
            return -1;
        }

        /// <summary>
        /// Counts the type's streams still in State.Null, which is exactly what Available tests.
        /// </summary>
        public int NumAvailable(int typeIndex)
        {
            int count = 0;

            foreach (int i in TypeList[typeIndex].streams)
            {
                if (StreamAvailable(i))
                {
                    count++;
                }
            }

            return count;
        }

        public bool ClassEnabled(int classIndex)
        {
            // A class is enabled exactly when its stream's state counts as enabled.
            return StreamEnabled(ClassList[classIndex].stream);
        }

        public bool StreamEnabled(int streamIndex)
        {
            return Enabled(StreamList[streamIndex].state);
        }

        public bool StreamAvailable(int streamIndex)
        {
            return Available(StreamList[streamIndex].state);
        }

        public bool ClassFixed(int classIndex)
        {
            return StreamFixed(ClassList[classIndex].stream);
        }

        public bool StreamFixed(int streamIndex)
        {
            return Fixed(StreamList[streamIndex].state);
        }

        public bool ClassSelected(int classIndex)
        {
            return StreamSelected(ClassList[classIndex].stream);
        }

        public bool StreamSelected(int streamIndex)
        {
            return Selected(StreamList[streamIndex].state);
        }

        /// <summary>
        /// Selected, Driven and InitDriven all count as enabled, as does any state other than the
        /// three listed, so their streams' classes appear on the timetable.
        /// </summary>
        public bool Enabled(State state)
        {
            return !(state == State.Null || state == State.Clash || state == State.InitClash);
        }

        public bool Available(State state)
        {
            return state == State.Null;
        }

        /// <summary>
        /// Only streams forced in the first pass of UpdateStates, before any picks apply, count as
        /// fixed.
        /// </summary>
        public bool Fixed(State state)
        {
            return state == State.InitDriven;
        }

        public bool Selected(State state)
        {
            return state == State.Selected;
        }

        public bool ClassRequired(int classIndex)
        {
            return StreamRequired(ClassList[classIndex].stream);
        }

        public bool StreamRequired(int streamIndex)
        {
            return TypeRequired(StreamList[streamIndex].type);
        }

        public bool TypeRequired(int typeIndex)
        {
            return TypeList[typeIndex].required;
        }

        #endregion

        #region Conversion to Strings
        /// <summary>
        /// Converts a 24-hour time to 12-hour text with two-digit minutes; hour 12 stays 12 and is
        /// pm. Example: (13, 5) gives "1:05pm" and (12, 0) gives "12:00pm".
        /// </summary>
        public string TimeToString(int hours, int mins)
        {
            string time;

            if (hours <= 12)
            {
                time = hours.ToString();
            }
            else
            {
                time = (hours - 12).ToString();
            }

            time += ":" + mins.ToString("00");

            if (hours >= 12)
            {
                time += "pm";
            }
            else
            {
                time += "am";
            }

            return time;
        }

        /// <summary>
        /// Performs the same conversion without minutes and is used for the grid's hour labels, so
        /// 8 gives "8am" and 20 gives "8pm".
        /// </summary>
        public string TimeToString(int hours)
        {
            string time;

            if (hours <= 12)
            {
                time = hours.ToString();
            }
            else
            {
                time = (hours - 12).ToString();
            }

            if (hours >= 12)
            {
                time += "pm";
            }
            else
            {
                time += "am";
            }

            return time;
        }

        /// <summary>
        /// Produces the type's code followed by the stream number when that number is above zero,
        /// so number 0 shows the code alone; a negative index gives an empty string.
        /// </summary>
        public string StreamToString(int streamIndex)
        {
            if (streamIndex < 0)
            {
                return "";
            }

            string output = TypeList[StreamList[streamIndex].type].code.ToString();

            int n = StreamList[streamIndex].number;

            if (n > 0)
            {
                output += n.ToString();
            }

            return output;
        }
        #endregion

        #region Conversion Other
        /// <summary>
        /// Maps a class to grid units rather than pixels: X is the day column, Y the minutes after
        /// 8:00, the width is one column and the height is the length in minutes. Example: day 2
        /// from 9:30 to 11:00 gives (2, 90, 1, 90).
        /// </summary>
        public Rectangle ClassToRect(int classIndex)
        {
            return new Rectangle(ClassList[classIndex].day,
                                (ClassList[classIndex].startHr - 8) * 60 + ClassList[classIndex].startMin,
                                1, (ClassList[classIndex].endHr - ClassList[classIndex].startHr) * 60 +
                                ClassList[classIndex].endMin - ClassList[classIndex].startMin);
        }

        public int TimeToInt(DateTime time)
        {
            return TimeToInt(time.Hour, time.Minute);
        }

        /// <summary>
        /// Gives minutes after 8:00, the top of the grid, so earlier times give negative values.
        /// Example: 9:45 gives 105.
        /// </summary>
        public int TimeToInt(int hour, int mins)
        {
            return (hour - 8) * 60 + mins;
        }

        /// <summary>
        /// Relies on the geometry stored by the last on-screen DrawTimetable, so that draw has to
        /// run first. The half-cell time column on the left is removed before dividing by the cell
        /// width. Points left of the grid give -1, and points right of the Saturday column give 7.
        /// </summary>
        public int CursorToDay(MouseEventArgs e)
        {
            if (e.X - m_unitCell.Width / 2 - m_rectTable.X < 0)
            {
                return -1;
            }
            else
            {
                return (e.X - m_unitCell.Width / 2 - m_rectTable.X) / m_unitCell.Width;
            }
        }

        /// <summary>
        /// Removes the day header row and the table offset, then counts whole cells from 8:00.
        /// Example with a cell height of 40 and a table Y of 10: an e.Y of 135 leaves 85, so the
        /// hour is 85 / 40 + 8 = 10.
        /// </summary>
        public int CursorToHour(MouseEventArgs e)
        {
            return (e.Y - m_unitCell.Height - m_rectTable.Y) / m_unitCell.Height + 8;
        }

        public int CursorToMins(MouseEventArgs e)
        {
            // Takes the remainder within the hour cell and scales it from pixels to minutes.
            // Continuing the example, 85 % 40 = 5 and 5 * 60 / 40 = 7, so the cursor reads 10:07.
            return (e.Y - m_unitCell.Height - m_rectTable.Y) % m_unitCell.Height * 60 / m_unitCell.Height;
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Draws the full week grid: a header row of day names, 13 hour rows from 8am, half-width
        /// time columns on both sides, grey unavailable blocks and every enabled class. The grid is
        /// 8 cell widths by 14 cell heights, kept to a 10:7 shape and centred in rectArea. With
        /// printer false it also stores the geometry for the cursor methods and paints the white
        /// background and the grey empty hours; with printer true those steps are skipped. colour
        /// selects subject colours instead of light grey for classes.
        /// </summary>
        public void DrawTimetable(Graphics g, Rectangle rectArea, bool colour, bool printer)
        {
            Rectangle rect, rect2;
            Brush brush;

            Font f = new Font("Microsoft Sans Serif", 8.25f);

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            // Largest rect with ratio 10 : 7 that current view fits in.

            Rectangle rectTimetable = new Rectangle();

            // Rounds the width down to a multiple of 80 and the height, less one pixel, to a
            // multiple of 14, then shrinks one side to the 10:7 ratio. Example for 800 by 600: the
            // width is 800 and the height is (600 - 1) / 14 * 14 = 588. Since 800 is not above 588
            // * 10 / 7 = 840, the height becomes 560, giving 100 by 40 pixel cells and a Y offset
            // of 20.
            rectTimetable.Width = (rectArea.Width / 80) * 80;
            rectTimetable.Height = ((rectArea.Height - 1) / 14) * 14;

            if (rectTimetable.Width > rectTimetable.Height * 10 / 7)
            {
                rectTimetable.Width = rectTimetable.Height * 10 / 7;
            }
            else
            {
                rectTimetable.Height = rectTimetable.Width * 7 / 10;
            }

            rectTimetable.X = (rectArea.Width - rectTimetable.Width) / 2;
            rectTimetable.Y = (rectArea.Height - rectTimetable.Height) / 2;

            // One cell is a day column wide and an hour tall; the time label columns are half this
            // width.
            Rectangle unitCell = new Rectangle(0, 0, rectTimetable.Width / 8, rectTimetable.Height / 14);

            int i, j;

            if (!printer)
            {
                m_rectTable = rectTimetable;
                m_unitCell = unitCell;

                rect = unitCell;
                rect.Width *= 7;
                rect.Height *= 13;

                // Skips the left half-cell label column and the header row; every grid shape below
                // is offset the same way.
                rect.Offset(unitCell.Width / 2, unitCell.Height);
                rect.Offset(rectTimetable.Location);
                rect.Offset(rectArea.Location);

                g.FillRectangle(Brushes.White, rect);

                for (i = 0; i < 7; i++)
                {
                    for (j = 0; j < 13; j++)
                    {
                        // Greys each hour cell that no class of any state touches, since false
                        // ignores whether classes are enabled. Because ClassBetween has strict
                        // edges, a class ending at 9:00 leaves the 9-10 cell grey.
                        if (!ClassBetween(i, j + 8, 0, j + 9, 0, false))
                        {
                            rect = unitCell;

                            rect.Offset(unitCell.Width / 2, unitCell.Height);
                            rect.Offset(i * unitCell.Width, j * unitCell.Height);
                            rect.Offset(rectTimetable.Location);
                            rect.Offset(rectArea.Location);

                            g.FillRectangle(Brushes.LightGray, rect);
                        }
                    }
                }
            }

            // Scales the 8.25 point font with the cell height, so a 40-pixel cell keeps 8.25
            // points and a 20-pixel cell halves it.
            f = new Font(f.FontFamily, f.Size * unitCell.Height / 40.0f);

            brush = Brushes.DarkGray;

            for (i = 0; i < UnavailableList.Count; i++)
            {
                // Converts minutes after 8:00 to pixels at one cell height per 60 minutes, kept in
                // grid-local coordinates so the label logic below can work against row boundaries.
                rect = new Rectangle(UnavailableList[i].Day * unitCell.Width,
                                    ((UnavailableList[i].StartHr - 8) * 60 + UnavailableList[i].StartMin) * unitCell.Height / 60,
                                    unitCell.Width,
                                    ((UnavailableList[i].EndHr - UnavailableList[i].StartHr) * 60 +
                                            UnavailableList[i].EndMin - UnavailableList[i].StartMin) * unitCell.Height / 60);

                rect2 = rect;

                rect2.Offset(unitCell.Width / 2, unitCell.Height);
                rect2.Offset(rectTimetable.Location);
                rect2.Offset(rectArea.Location);

                g.FillRectangle(brush, rect2);

                string text = UnavailableList[i].Name;

                // Chooses where the label goes. A block that starts in the top quarter of a row
                // and runs past it gets its label in the rest of that row. Otherwise, if the block
                // reaches at least three quarters into the next row, the label moves to that row,
                // one row tall or cut at the block's end. Otherwise the label fills the block.
                // Example with 40-pixel rows: 9:30 to 11:00 gives a Y of 60 and a bottom of 120;
                // 20 is not below 10 and 120 reaches 110, so the label takes the 10:00 row at Y 80
                // with a height of 40.
                if (rect.Y % unitCell.Height < unitCell.Height / 4 && rect.Bottom > (rect.Y / unitCell.Height + 1) * unitCell.Height)
                {
                    rect.Height = unitCell.Height - rect.Y % unitCell.Height;
                }
                else if (rect.Bottom >= (rect.Y / unitCell.Height + 1) * unitCell.Height + unitCell.Height * 3 / 4)
                {
                    if (rect.Bottom > (rect.Y / unitCell.Height + 2) * unitCell.Height)
                    {
                        rect.Height = unitCell.Height;
                    }
                    else
                    {
                        rect.Height = rect.Bottom - (rect.Y / unitCell.Height + 1) * unitCell.Height;
                    }

                    rect.Y = (rect.Y / unitCell.Height + 1) * unitCell.Height;
                }

                rect2 = rect;

                rect2.Offset(unitCell.Width / 2, unitCell.Height);
                rect2.Offset(rectTimetable.Location);
                rect2.Offset(rectArea.Location);

                g.DrawString(text, f, Brushes.Black, rect2, format);
            }

            brush = Brushes.LightGray;

            for (i = 0; i < ClassList.Count; i++)
            {
                // Only classes of enabled streams are drawn, so the grid shows the current picks
                // and forced streams.
                if (ClassEnabled(i))
                {
                   if (colour)
                   {
                       // Colour mode makes a new brush for each class and disposes it right after
                       // the fill; the shared light grey brush is never disposed.
                       brush = new SolidBrush(SubjectList[TypeList[StreamList[ClassList[i].stream].type].subject].colour);
                   }

                    rect = new Rectangle(ClassList[i].day * unitCell.Width,
                        ((ClassList[i].startHr - 8) * 60 + ClassList[i].startMin) * unitCell.Height / 60,
                        unitCell.Width,
                        ((ClassList[i].endHr - ClassList[i].startHr) * 60 + ClassList[i].endMin - ClassList[i].startMin) * unitCell.Height / 60);

                    rect2 = rect;

                    rect2.Offset(unitCell.Width / 2, unitCell.Height);
                    rect2.Offset(rectTimetable.Location);
                    rect2.Offset(rectArea.Location);

                    g.FillRectangle(brush, rect2);

                    if (colour)
                    {
                        brush.Dispose();
                    }

                    // The label puts the subject name and stream code on the first line and the
                    // building and room on the second.
                    string text = SubjectList[TypeList[StreamList[ClassList[i].stream].type].subject].name + " " +
                                    StreamToString(ClassList[i].stream) + "\n" +
                                    ClassList[i].building + "-" + ClassList[i].room;

                    // Uses the same label placement rules as the unavailable blocks above.
                    if (rect.Y % unitCell.Height < unitCell.Height / 4 && rect.Bottom > (rect.Y / unitCell.Height + 1) * unitCell.Height)
                    {
                        rect.Height = unitCell.Height - rect.Y % unitCell.Height;
                    }
                    else if (rect.Bottom >= (rect.Y / unitCell.Height + 1) * unitCell.Height + unitCell.Height * 3 / 4)
                    {
                        if (rect.Bottom > (rect.Y / unitCell.Height + 2) * unitCell.Height)
                        {
                            rect.Height = unitCell.Height;
                        }
                        else
                        {
                            rect.Height = rect.Bottom - (rect.Y / unitCell.Height + 1) * unitCell.Height;
                        }

                        rect.Y = (rect.Y / unitCell.Height + 1) * unitCell.Height;
                    }

                    rect2 = rect;

                    rect2.Offset(unitCell.Width / 2, unitCell.Height);
                    rect2.Offset(rectTimetable.Location);
                    rect2.Offset(rectArea.Location);

                    g.DrawString(text, f, Brushes.Black, rect2, format);
                }
            }

            // Draw Times

            for (i = 0; i < 13; i++)
            {
                // Each hour label is half a cell wide and shifted up half a row, so its centre
                // lands on the top line of the hour row it names; the second copy goes in the
                // right-hand half-width column.
                rect = unitCell;
                rect.Width /= 2;

                rect.Offset(0, unitCell.Height / 2);
                rect.Offset(0, i * unitCell.Height);

                rect.Offset(rectTimetable.Location);
                rect.Offset(rectArea.Location);

                g.DrawString(TimeToString(i + 8), f, Brushes.Black, rect, format);

                rect.Offset(unitCell.Width * 8 - unitCell.Width / 2, 0);
                g.DrawString(TimeToString(i + 8), f, Brushes.Black, rect, format);
            }

            // Draw Days

            f = new Font(f.FontFamily, f.Size * 10.0f / 8.25f, FontStyle.Bold);

            // Day names go in the header row, in a bold font 10 / 8.25 times the scaled label
            // font, which is 10 points at a 40-pixel cell.
            for (i = 0; i < 7; i++)
            {
                rect = unitCell;

                rect.Offset(i * unitCell.Width, 0);
                rect.Offset(unitCell.Width / 2, 0);

                rect.Offset(rectTimetable.Location);
                rect.Offset(rectArea.Location);

                g.DrawString(days[i], f, Brushes.Black, rect, format);
            }

            // Draw Lines

            for (i = 0; i < 7; i++)
            {
                // Outlines the 7 by 13 hour cells only; the header row and the time columns get no
                // lines.
                for (j = 0; j < 13; j++)
                {
                    rect = unitCell;

                    rect.Offset(i * unitCell.Width, j * unitCell.Height);
                    rect.Offset(unitCell.Width / 2, unitCell.Height);

                    rect.Offset(rectTimetable.Location);
                    rect.Offset(rectArea.Location);

                    g.DrawRectangle(Pens.Black, rect);
                }
            }
        }

        /// <summary>
        /// Draws a bare 7 by 13 grid for one solution with no labels: unavailable blocks in dark
        /// grey, then each stream the solution picks in its subject colour. This geometry is not
        /// stored, so the cursor methods still refer to the last full timetable.
        /// </summary>
        public void DrawSolutionPreview(Graphics g, Rectangle rectArea, int solutionIndex)
        {
            Rectangle rectTimetable = new Rectangle();

            // Rounds the width and height, each less one pixel, to multiples of 7 and 13, then
            // shrinks one side to 35:26, which makes each cell 5:2 wide to tall. Example for 351
            // by 261: 350 and 260 are already in that ratio, giving 50 by 20 pixel cells.
            rectTimetable.Width = ((rectArea.Width - 1) / 7) * 7;
            rectTimetable.Height = ((rectArea.Height - 1) / 13) * 13;

            if (rectTimetable.Width > rectTimetable.Height * 35 / 26)
            {
                rectTimetable.Width = rectTimetable.Height * 35 / 26;
            }
            else
            {
                rectTimetable.Height = rectTimetable.Width * 26 / 35;
            }

            rectTimetable.X = (rectArea.Width - rectTimetable.Width) / 2;
            rectTimetable.Y = (rectArea.Height - rectTimetable.Height) / 2;

            Rectangle rectBackground = rectTimetable;
            rectBackground.Offset(rectArea.Location);

            g.FillRectangle(Brushes.White, rectBackground);

            Rectangle unitCell = new Rectangle(0, 0, rectTimetable.Width / 7, rectTimetable.Height / 13);

            for (int i = 0; i < UnavailableList.Count; i++)
            {
                Brush brush = Brushes.DarkGray;

                Rectangle rect = new Rectangle(UnavailableList[i].Day * unitCell.Width,
                                    ((UnavailableList[i].StartHr - 8) * 60 + UnavailableList[i].StartMin) * unitCell.Height / 60,
                                    unitCell.Width,
                                    ((UnavailableList[i].EndHr - UnavailableList[i].StartHr) * 60 +
                                            UnavailableList[i].EndMin - UnavailableList[i].StartMin) * unitCell.Height / 60);

                rect.Offset(rectTimetable.Location);
                rect.Offset(rectArea.Location);

                g.FillRectangle(brush, rect);
            }

            // Combination holds one position for each group in UniqueStreamList, so it needs at
            // least as many entries as there are groups. Example: a Combination of [2, 0] picks
            // the third stream of group 0 and the first stream of group 1.
            for (int i = 0; i < UniqueStreamList.Count; i++)
            {
                int stream = UniqueStreamList[i][SolutionList[solutionIndex].Combination[i]];

                // One brush serves each picked stream and is disposed after all of that stream's
                // classes are filled.
                SolidBrush brush = new SolidBrush(SubjectList[TypeList[StreamList[stream].type].subject].colour);

                // Every class of the picked stream is drawn, whatever that stream's current state.
                foreach (int j in StreamList[stream].classes)
                {
                    Rectangle rect = new Rectangle(ClassList[j].day * unitCell.Width,
                        ((ClassList[j].startHr - 8) * 60 + ClassList[j].startMin) * unitCell.Height / 60,
                        unitCell.Width,
                        ((ClassList[j].endHr - ClassList[j].startHr) * 60 + ClassList[j].endMin - ClassList[j].startMin) * unitCell.Height / 60);

                    rect.Offset(rectTimetable.Location);
                    rect.Offset(rectArea.Location);

                    g.FillRectangle(brush, rect);
                }

                brush.Dispose();
            }

            for (int i = 0; i < 7; i++)
            {
                for (int j = 0; j < 13; j++)
                {
                    Rectangle rect = unitCell;

                    rect.Offset(i * unitCell.Width, j * unitCell.Height);
                    rect.Offset(rectTimetable.Location);
                    rect.Offset(rectArea.Location);

                    g.DrawRectangle(Pens.Black, rect);
                }
            }
        }

        /// <summary>
        /// Shows the save dialog first and does nothing unless it is confirmed. The bitmap is
        /// cleared to white, drawn in printer mode, then saved in the format matching the file
        /// name's ending, compared without regard to case. Any other ending shows a warning and
        /// saves nothing.
        /// </summary>
        public void ExportImage(Size size, bool colour, SaveFileDialog saveFileDialog)
        {
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // A 24-bit RGB bitmap has no alpha channel, and the white clear supplies the
            // background that printer mode does not paint.
            Bitmap b = new Bitmap(size.Width, size.Height, PixelFormat.Format24bppRgb);
            Graphics g = Graphics.FromImage(b);

            g.Clear(Color.White);

            // A height one more than the bitmap cancels the pixel DrawTimetable subtracts before
            // rounding to 14 rows, and the Y of -1 moves the drawing up one pixel. Example: a
            // 700-pixel bitmap gives (701 - 1) / 14 * 14 = 700 pixels of height.
            Singleton.Instance.DrawTimetable(g, new Rectangle(0, -1, size.Width, size.Height + 1), colour, true);

            if (saveFileDialog.FileName.EndsWith(".gif", StringComparison.CurrentCultureIgnoreCase))
            {
                b.Save(saveFileDialog.FileName, ImageFormat.Gif);
            }
            else if (saveFileDialog.FileName.EndsWith(".png", StringComparison.CurrentCultureIgnoreCase))
            {
                b.Save(saveFileDialog.FileName, ImageFormat.Png);
            }
            else if (saveFileDialog.FileName.EndsWith(".jpg", StringComparison.CurrentCultureIgnoreCase) ||
                     saveFileDialog.FileName.EndsWith(".jpeg", StringComparison.CurrentCultureIgnoreCase))
            {
                b.Save(saveFileDialog.FileName, ImageFormat.Jpeg);
            }
            else if (saveFileDialog.FileName.EndsWith(".bmp", StringComparison.CurrentCultureIgnoreCase))
            {
                b.Save(saveFileDialog.FileName, ImageFormat.Bmp);
            }
            else
            {
                MessageBox.Show("Invalid file type.", "Export Image", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            g.Dispose();
            b.Dispose();
        }

        #endregion
    }
}
