/*
 * Holds one filter rule on a numbered solution field and tests a CSolution against it. The
 * reference is stored in whole minutes, or as a plain count for field 3, so Pass can compare it
 * with CSolution.FieldToInt on the same scale. Exclude inverts the result.
 */
using System;

namespace QuadaRa
{
    public class CFilter
    {
        public bool Exclude;
        public TestType Test;
        public int Criteria;
        public int Reference;

        public CFilter()
        {
        }

        /// <summary>
        /// Only whole minutes are kept, so a span of 1:30:45 becomes 90.
        /// </summary>
        public CFilter(bool exclude, TestType test, int criteria, TimeSpan reference)
            : this(exclude, test, criteria, (int)reference.TotalMinutes)
        {
        }

        /// <summary>
        /// Only the time of day is kept, truncated to minutes, so 14:45:30 on any date becomes 885.
        /// </summary>
        public CFilter(bool exclude, TestType test, int criteria, DateTime reference)
            : this(exclude, test, criteria, (int)reference.TimeOfDay.TotalMinutes)
        {
        }

        public CFilter(bool exclude, TestType test, int criteria, int reference)
        {
            Exclude = exclude;
            Test = test;
            Criteria = criteria;
            Reference = reference;
        }

        /// <summary>
        /// Fields 0–2 and 4–9 are durations shown as hours and minutes, so 125 gives "2:05". Fields
        /// 10–15 are times of day in the culture's short format, and field 3 is a day count.
        /// </summary>
        public string ReferenceToString()
        {
            switch (Criteria)
            {
                case 0:
                case 1:
                case 2:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                    return (Reference / 60) + ":" + (Reference % 60).ToString("00");
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    return (new DateTime().AddMinutes(Reference)).ToShortTimeString();
                case 3:
                    return Reference.ToString();
                default:
                    return "";
            }
        }

        public bool Pass(CSolution solution)
        {
            bool pass;

            switch (Test)
            {
                case TestType.LessThan: pass = solution.FieldToInt(Criteria) < Reference; break;
                case TestType.GreaterThan: pass = solution.FieldToInt(Criteria) > Reference; break;
                case TestType.EqualTo: pass = solution.FieldToInt(Criteria) == Reference; break;
                // Any other Test value lets every solution pass, before Exclude is applied.
                default: pass = true; break;
            }

            if (Exclude) pass = !pass;

            return pass;
        }
    }
}
