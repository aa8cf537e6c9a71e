/*
 * Comparers that sort integer indexes by the Singleton entries they point to. Subjects and types
 * are ordered by name; streams by type code text, then number; classes chronologically by day,
 * start and end. SolutionComparer holds an editable list of sort keys, each a field number paired
 * with a SortOrder, and leaves the actual comparison to CSolution.CompareTo.
 */
using System;
using System.Collections.Generic;

namespace QuadaRa
{
    public class SubjectIndexComparer : IComparer<int>
    {
        public SubjectIndexComparer() { }

        public int Compare(int x, int y)
        {
            string xname = Singleton.Instance.SubjectList[x].name;
            string yname = Singleton.Instance.SubjectList[y].name;
            // Uses string.CompareTo, which is a culture-sensitive comparison under the current
            // culture.
            return (xname.CompareTo(yname));
        }
    }

    public class TypeIndexComparer : IComparer<int>
    {
        public TypeIndexComparer() { }

        public int Compare(int x, int y)
        {
            string xname = Singleton.Instance.TypeList[x].name;
            string yname = Singleton.Instance.TypeList[y].name;
            return (xname.CompareTo(yname));
        }
    }

    public class StreamIndexComparer : IComparer<int>
    {
        public StreamIndexComparer() { }

        public int Compare(int x, int y)
        {
            int comp;
            // Looks up each stream's type and compares the text form of that type's code. Ties
            // fall through to the stream number.
            string xname = Singleton.Instance.TypeList[Singleton.Instance.StreamList[x].type].code.ToString();
            string yname = Singleton.Instance.TypeList[Singleton.Instance.StreamList[y].type].code.ToString();
            comp = xname.CompareTo(yname);
            if (comp != 0) return comp;

            int xnumber = Singleton.Instance.StreamList[x].number;
            int ynumber = Singleton.Instance.StreamList[y].number;
            comp = xnumber.CompareTo(ynumber);
            return comp;
        }
    }

    public class ClassIndexComparer : IComparer<int>
    {
        public ClassIndexComparer() { }

        public int Compare(int x, int y)
        {
            int comp;
            // Keys in order: day, start hour, start minute, end hour, end minute. For example, on
            // the same day, 9:00–10:00 sorts before 9:00–11:00, and both sort before 9:30–10:00.
            int xi = Singleton.Instance.ClassList[x].day;
            int yi = Singleton.Instance.ClassList[y].day;
            comp = xi.CompareTo(yi);
            if (comp != 0) return comp;

            xi = Singleton.Instance.ClassList[x].startHr;
            yi = Singleton.Instance.ClassList[y].startHr;
            comp = xi.CompareTo(yi);
            if (comp != 0) return comp;

            xi = Singleton.Instance.ClassList[x].startMin;
            yi = Singleton.Instance.ClassList[y].startMin;
            comp = xi.CompareTo(yi);
            if (comp != 0) return comp;

            xi = Singleton.Instance.ClassList[x].endHr;
            yi = Singleton.Instance.ClassList[y].endHr;
            comp = xi.CompareTo(yi);
            if (comp != 0) return comp;

            xi = Singleton.Instance.ClassList[x].endMin;
            yi = Singleton.Instance.ClassList[y].endMin;
            comp = xi.CompareTo(yi);
            return comp;
        }
    }

    public class SolutionComparer : IComparer<CSolution>
    {
        /// <summary>
        /// Fields and Orders are parallel lists: index i in both describes one sort key. Every
        /// mutator below changes both at once to keep their lengths and pairing equal.
        /// </summary>
        public List<int> Fields;
        public List<System.Windows.Forms.SortOrder> Orders;

        public SolutionComparer()
        {
            Fields = new List<int>();
            Orders = new List<System.Windows.Forms.SortOrder>();
        }

        public void Add(int field, System.Windows.Forms.SortOrder order)
        {
            Fields.Add(field);
            Orders.Add(order);
        }

        public void Clear()
        {
            Fields.Clear();
            Orders.Clear();
        }

        public void RemoveAt(int index)
        {
            Fields.RemoveAt(index);
            Orders.RemoveAt(index);
        }

        public void Insert(int index, int field, System.Windows.Forms.SortOrder order)
        {
            Fields.Insert(index, field);
            Orders.Insert(index, order);
        }

        /// <summary>
        /// Exchanges two keys together with their sort orders, so each field keeps its own
        /// direction.
        /// </summary>
        public void Swap(int index1, int index2)
        {
            int tempField = Fields[index1];
            System.Windows.Forms.SortOrder tempOrder = Orders[index1];
            Fields[index1] = Fields[index2];
            Orders[index1] = Orders[index2];
            Fields[index2] = tempField;
            Orders[index2] = tempOrder;
        }

        #region IComparer<CSolution> Members

        public int Compare(CSolution x, CSolution y)
        {
            // Passes this comparer to CSolution.CompareTo, which decides how field numbers and
            // orders are applied.
            return x.CompareTo(y, this);
        }

        #endregion

        /// <summary>
        /// The new lists hold ints and enum values, so editing the clone's keys leaves this
        /// comparer unchanged.
        /// </summary>
        public SolutionComparer Clone()
        {
            SolutionComparer comp = new SolutionComparer();
            comp.Fields.AddRange(Fields);
            comp.Orders.AddRange(Orders);
            return comp;
        }

        /// <summary>
        /// Replaces all keys with a fixed set of six: four ascending and two descending.
        /// </summary>
        public void Default()
        {
            Fields.Clear();
            Orders.Clear();
            Add(3, System.Windows.Forms.SortOrder.Ascending);
            Add(8, System.Windows.Forms.SortOrder.Ascending);
            Add(10, System.Windows.Forms.SortOrder.Descending);
            Add(0, System.Windows.Forms.SortOrder.Ascending);
            Add(12, System.Windows.Forms.SortOrder.Descending);
            Add(5, System.Windows.Forms.SortOrder.Ascending);
        }
    }
}
