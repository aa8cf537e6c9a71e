/*
 * Plain record of a subject: its name, display colour and the indices of its types.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace QuadaRa
{
    public class CSubject
    {
        public string name;
        public Color colour;
        public List<int> types;

        public CSubject()
            : this("")
        {
        }

        public CSubject(string subjName)
            : this(subjName, Color.White)
        {
        }

        /// <summary>
        /// Copies the name and colour only, so the new subject starts with an empty types list.
        /// </summary>
        public CSubject(CSubject subject)
            : this(subject.name, subject.colour)
        {
        }

        /// <summary>
        /// A single-argument construction falls back to white.
        /// </summary>
        public CSubject(string subjName, Color subjColour)
        {
            name = subjName;
            colour = subjColour;
            types = new List<int>();
        }
    }
}
