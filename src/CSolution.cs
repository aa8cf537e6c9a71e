/*
 * Holds one combination of streams and the timetable statistics worked out from it. FormProgress
 * builds each instance from its combination counter and then calls Analyse, which reads the shared
 * Singleton lists to put each chosen stream's classes on days and fill in the duration and time
 * fields. The sixteen statistics share one field number, 0 to 15. FieldToString formats them,
 * FieldToInt gives them in minutes for CFilter, and CompareTo orders two solutions by a
 * SolutionComparer's fields in priority order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QuadaRa
{
    public class CSolution
    {
        /// <summary>
        /// FormProgress sets this to the value of its enumeration counter i when the combination is
        /// stored.
        /// </summary>
        public int ID;
        /// <summary>
        /// The number of valid solutions stored before this one, so its position in SolutionList.
        /// </summary>
        public int Index;
        /// <summary>
        /// Each entry indexes the matching row of UniqueStreamList, not StreamList directly.
        /// </summary>
        public List<int> Combination;
        public TimeSpan TimeAtUni;
        public TimeSpan TimeInClasses;
        public TimeSpan TimeInBreaks;
        public int Days;
        public TimeSpan MinDayLength;
        public TimeSpan MaxDayLength;
        public TimeSpan AverageDayLength;
        public TimeSpan ShortBreak;
        public TimeSpan LongBreak;
        public TimeSpan AverageBreak;
        /// <summary>
        /// All DateTime fields hold only a time on the first day of DateTime's range. Their date
        /// part carries no meaning.
        /// </summary>
        public DateTime EarlyStart;
        public DateTime LateStart;
        public DateTime AverageStart;
        public DateTime EarlyEnd;
        public DateTime LateEnd;
        public DateTime AverageEnd;
        
        public CSolution(int id, int index, ICollection<int> combination)
        {
            ID = id;
            Index = index;
            // Copied because FormProgress passes its live counter list, which keeps changing after
            // this call.
            Combination = new List<int>(combination);
            TimeAtUni = new TimeSpan();
            TimeInClasses = new TimeSpan();
            TimeInBreaks = new TimeSpan();
            Days = 0;
            AverageDayLength = new TimeSpan();
            MinDayLength = new TimeSpan();
            MaxDayLength = new TimeSpan();
            AverageBreak = new TimeSpan();
            ShortBreak = new TimeSpan();
            LongBreak = new TimeSpan();
            // Starting one day ahead makes any real start, which is always on day zero, compare
            // earlier. EarlyEnd uses the same trick.
            EarlyStart = new DateTime().AddDays(1);
            LateStart = new DateTime();
            AverageStart = new DateTime();
            EarlyEnd = new DateTime().AddDays(1);
            LateEnd = new DateTime();
            AverageEnd = new DateTime();
        }

        /// <summary>
        /// Adds into the statistic fields instead of resetting them, so it expects a freshly
        /// constructed instance and a single call.
        /// </summary>
        public void Analyse()
        {
            // One bucket per weekday, indexed by CClass.day, so every class day must lie in 0..6.
            List<List<int>> days = new List<List<int>>();
            ClassIndexComparer classIndexComparer = new ClassIndexComparer();
            int numBreaks = 0;
            for (int i = 0; i < 7; i++)
            {
                days.Add(new List<int>());
            }
            for (int i = 0; i < Combination.Count; i++)
            {
                // Turns the combination's position in row i into a stream index, whose classes are
                // then sorted onto their days.
                int j = Singleton.Instance.UniqueStreamList[i][Combination[i]];
                foreach (int k in Singleton.Instance.StreamList[j].classes)
                {
                    days[Singleton.Instance.ClassList[k].day].Add(k);
                }
            }
            for (int i = 0; i < 7; i++)
            {
                // After the sort, the code takes each day's first class as its start and its last
                // class as its end.
                days[i].Sort(classIndexComparer);
            }

            TimeSpan totalStartTime = new TimeSpan();
            TimeSpan totalEndTime = new TimeSpan();
            for (int i = 0; i < 7; i++)
            {
                if (days[i].Count > 0)
                {
                    Days++;
                    // A day with classes 9:00–10:00 and 11:00–12:30 gives start 9:00, end 12:30
                    // and a day length of 3:30.
                    DateTime start = new DateTime().AddMinutes(Singleton.Instance.ClassList[days[i][0]].startHr * 60 + Singleton.Instance.ClassList[days[i][0]].startMin);
                    DateTime end = new DateTime().AddMinutes(Singleton.Instance.ClassList[days[i][days[i].Count - 1]].endHr * 60 + Singleton.Instance.ClassList[days[i][days[i].Count - 1]].endMin);
                    if (start < EarlyStart)
                    {
                        EarlyStart = start;
                    }
                    if (start > LateStart)
                    {
                        LateStart = start;
                    }
                    if (end < EarlyEnd)
                    {
                        EarlyEnd = end;
                    }
                    if (end > LateEnd)
                    {
                        LateEnd = end;
                    }
                    totalStartTime += new TimeSpan(Singleton.Instance.ClassList[days[i][0]].startHr, Singleton.Instance.ClassList[days[i][0]].startMin, 0);
                    totalEndTime += new TimeSpan(Singleton.Instance.ClassList[days[i][days[i].Count - 1]].endHr, Singleton.Instance.ClassList[days[i][days[i].Count - 1]].endMin, 0);

                    TimeSpan TimeSpan_DayLength = end - start;
                    // A zero MinDayLength counts as unset, so the first day with classes sets it.
                    if (TimeSpan_DayLength < MinDayLength || MinDayLength.TotalSeconds == 0)
                    {
                        MinDayLength = TimeSpan_DayLength;
                    }
                    if (TimeSpan_DayLength > MaxDayLength)
                    {
                        MaxDayLength = TimeSpan_DayLength;
                    }
                    TimeAtUni += TimeSpan_DayLength;
                    for (int j = 0; j < days[i].Count; j++)
                    {
                        // Adds each class's length in minutes. In the example above that is 60 +
                        // 90 = 150 minutes.
                        TimeInClasses += new TimeSpan(0, Singleton.Instance.ClassList[days[i][j]].endHr * 60 + Singleton.Instance.ClassList[days[i][j]].endMin - (Singleton.Instance.ClassList[days[i][j]].startHr * 60 + Singleton.Instance.ClassList[days[i][j]].startMin), 0);
                        if (j < days[i].Count - 1)
                        {
                            numBreaks++;
                            // The gap runs from this class's end to the next class's start. In the
                            // example that is 10:00 to 11:00, so 60 minutes.
                            TimeSpan TimeSpan_Break = new TimeSpan(0, Singleton.Instance.ClassList[days[i][j + 1]].startHr * 60 + Singleton.Instance.ClassList[days[i][j + 1]].startMin - (Singleton.Instance.ClassList[days[i][j]].endHr * 60 + Singleton.Instance.ClassList[days[i][j]].endMin), 0);
                            TimeInBreaks += TimeSpan_Break;
                            // The first break sets it, so a zero break between back-to-back
                            // classes stays the shortest.
                            if (TimeSpan_Break < ShortBreak || numBreaks == 1)
                            {
                                ShortBreak = TimeSpan_Break;
                            }
                            if (TimeSpan_Break > LongBreak)
                            {
                                LongBreak = TimeSpan_Break;
                            }
                        }
                    }
                }
            }
            // Days must be nonzero here, so the combination must put at least one class on some
            // day.
            AverageDayLength = new TimeSpan(TimeAtUni.Ticks / Days);
            // When every day has a single class, there are no breaks and AverageBreak stays zero.
            if (numBreaks > 0)
            {
                AverageBreak = new TimeSpan(TimeInBreaks.Ticks / numBreaks);
            }
            // Starts of 9:00 and 10:00 over two days average to 9:30, on day zero like the other
            // times.
            AverageStart = new DateTime() + new TimeSpan(totalStartTime.Ticks / Days);
            AverageEnd = new DateTime() + new TimeSpan(totalEndTime.Ticks / Days);
        }

        /// <summary>
        /// Uses the truncated TotalHours, so durations over a day keep counting hours: 26 hours 5
        /// minutes gives "26:05".
        /// </summary>
        public string FieldToString(int field)
        {
            switch (field)
            {
                case 0: return (int)TimeAtUni.TotalHours + ":" + TimeAtUni.Minutes.ToString("00");
                case 1: return (int)TimeInClasses.TotalHours + ":" + TimeInClasses.Minutes.ToString("00");
                case 2: return (int)TimeInBreaks.TotalHours + ":" + TimeInBreaks.Minutes.ToString("00");
                case 3: return Days.ToString();
                case 4: return (int)MinDayLength.TotalHours + ":" + MinDayLength.Minutes.ToString("00");
                case 5: return (int)MaxDayLength.TotalHours + ":" + MaxDayLength.Minutes.ToString("00");
                case 6: return (int)AverageDayLength.TotalHours + ":" + AverageDayLength.Minutes.ToString("00");
                case 7: return (int)ShortBreak.TotalHours + ":" + ShortBreak.Minutes.ToString("00");
                case 8: return (int)LongBreak.TotalHours + ":" + LongBreak.Minutes.ToString("00");
                case 9: return (int)AverageBreak.TotalHours + ":" + AverageBreak.Minutes.ToString("00");
                case 10: return EarlyStart.ToShortTimeString();
                case 11: return LateStart.ToShortTimeString();
                case 12: return AverageStart.ToShortTimeString();
                case 13: return EarlyEnd.ToShortTimeString();
                case 14: return LateEnd.ToShortTimeString();
                case 15: return AverageEnd.ToShortTimeString();
                default: return "";
            }
        }
    
        /// <summary>
        /// Walks the comparer's fields in priority order and skips entries whose order is None. The
        /// first field that differs decides, negated for Descending. If every field ties, the
        /// result is 0. Orders is read at each index of Fields, so it needs at least as many
        /// entries.
        /// </summary>
        public int CompareTo(CSolution solution, SolutionComparer solutionComparer)
        {
            for (int i = 0; i < solutionComparer.Fields.Count; i++)
            {
                if (solutionComparer.Orders[i] != SortOrder.None)
                {
                    int diff;
                    switch (solutionComparer.Fields[i])
                    {
                        case 0: diff = TimeAtUni.CompareTo(solution.TimeAtUni); break;
                        case 1: diff = TimeInClasses.CompareTo(solution.TimeInClasses); break;
                        case 2: diff = TimeInBreaks.CompareTo(solution.TimeInBreaks); break;
                        case 3: diff = Days.CompareTo(solution.Days); break;
                        case 4: diff = MinDayLength.CompareTo(solution.MinDayLength); break;
                        case 5: diff = MaxDayLength.CompareTo(solution.MaxDayLength); break;
                        case 6: diff = AverageDayLength.CompareTo(solution.AverageDayLength); break;
                        case 7: diff = ShortBreak.CompareTo(solution.ShortBreak); break;
                        case 8: diff = LongBreak.CompareTo(solution.LongBreak); break;
                        case 9: diff = AverageBreak.CompareTo(solution.AverageBreak); break;
                        case 10: diff = EarlyStart.CompareTo(solution.EarlyStart); break;
                        case 11: diff = LateStart.CompareTo(solution.LateStart); break;
                        case 12: diff = AverageStart.CompareTo(solution.AverageStart); break;
                        case 13: diff = EarlyEnd.CompareTo(solution.EarlyEnd); break;
                        case 14: diff = LateEnd.CompareTo(solution.LateEnd); break;
                        case 15: diff = AverageEnd.CompareTo(solution.AverageEnd); break;
                        // An unknown field number counts as a tie, so the next field decides.
                        default: diff = 0; break;
                    }
                    if (diff != 0)
                    {
                        if (solutionComparer.Orders[i] == SortOrder.Descending)
                        {
                            diff = -diff;
                        }
                        return diff;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Gives durations in whole minutes and times as minutes past midnight, for example 9:30 as
        /// 570, which matches CFilter.Reference.
        /// </summary>
        public int FieldToInt(int field)
        {
            switch (field)
            {
                case 0: return (int)TimeAtUni.TotalMinutes;
                case 1: return (int)TimeInClasses.TotalMinutes;
                case 2: return (int)TimeInBreaks.TotalMinutes;
                case 3: return Days;
                case 4: return (int)MinDayLength.TotalMinutes;
                case 5: return (int)MaxDayLength.TotalMinutes;
                case 6: return (int)AverageDayLength.TotalMinutes;
                case 7: return (int)ShortBreak.TotalMinutes;
                case 8: return (int)LongBreak.TotalMinutes;
                case 9: return (int)AverageBreak.TotalMinutes;
                case 10: return (int)EarlyStart.TimeOfDay.TotalMinutes;
                case 11: return (int)LateStart.TimeOfDay.TotalMinutes;
                case 12: return (int)AverageStart.TimeOfDay.TotalMinutes;
                case 13: return (int)EarlyEnd.TimeOfDay.TotalMinutes;
                case 14: return (int)LateEnd.TimeOfDay.TotalMinutes;
                case 15: return (int)AverageEnd.TimeOfDay.TotalMinutes;
                default: return 0;
            }
        }
    }
}
