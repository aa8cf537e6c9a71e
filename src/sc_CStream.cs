/*
 * Plain record of one stream of a type: its number, state, selection flags and index lists linking
 * it to classes and to other streams.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace QuadaRa
{
    public class CStream
    {
        public int number;
        public State state;
        public bool selected;
        public int selectedIndex;
        public int type;
        /// <summary>
        /// Indices into ClassList. Analyse places each of these classes on its day.
        /// </summary>
        public List<int> classes;
        /// <summary>
        /// Streams that cannot be combined with this one. FormProgress checks only the earlier
        /// stream's list.
        /// </summary>
        public List<int> incompatible;
        /// <summary>
        /// Streams counted as duplicates of this one, so FormProgress leaves them out of the
        /// candidate list.
        /// </summary>
        public List<int> equivalent;

        public CStream()
            : this(-1, State.Null)
        {
        }

        public CStream(int streamNumber, State streamState)
            : this(streamNumber, streamState, -1)
        {
        }

        /// <summary>
        /// Stores -1 as the type; the string argument is not used.
        /// </summary>
        public CStream(int streamNumber, State streamState, string streamType)
            : this(streamNumber, streamState, -1)
        {
        }

        public CStream(int streamNumber, State streamState, int streamType)
        {
            number = streamNumber;
            state = streamState;
            selected = false;
            type = streamType;
            classes = new List<int>();
            incompatible = new List<int>();
            equivalent = new List<int>();
        }
    }
}
