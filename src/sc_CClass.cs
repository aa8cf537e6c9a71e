/*
 * Plain record of one timetabled class: its day, start and end as separate hour and minute fields,
 * location and owning stream index.
 */
namespace QuadaRa
{
    public class CClass
    {
        /// <summary>
        /// CSolution.Analyse uses this as an index into seven day buckets, so real classes need
        /// 0..6. The default -1 means unset.
        /// </summary>
        public int day;
        /// <summary>
        /// Analyse combines the hour and minute fields as hours times 60 plus minutes.
        /// </summary>
        public int startHr;
        public int startMin;
        public int endHr;
        public int endMin;
        public string building;
        public string room;
        /// <summary>
        /// -1 when constructed without a stream.
        /// </summary>
        public int stream;

        public CClass()
            : this(-1, 0, 0, 0, 0, "", "")
        {
        }

        public CClass(int classDay, int classStartHr, int classStartMin, int classEndHr, int classEndMin, string classBuilding, string classRoom)
            : this(classDay, classStartHr, classStartMin, classEndHr, classEndMin, classBuilding, classRoom, -1)
        {
        }

        public CClass(int classDay, int classStartHr, int classStartMin, int classEndHr, int classEndMin, string classBuilding, string classRoom, int classStream)
        {
            day = classDay;
            startHr = classStartHr;
            startMin = classStartMin;
            endHr = classEndHr;
            endMin = classEndMin;
            building = classBuilding;
            room = classRoom;
            stream = classStream;
        }
    }
}
