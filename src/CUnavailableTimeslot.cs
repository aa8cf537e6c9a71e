/*
 * Plain record of a named period on a given day during which the user is unavailable, with times
 * kept as separate hour and minute fields.
 */
namespace QuadaRa
{
    public class CUnavailableTimeslot
    {
        public string Name;
        public int Day;
        public int StartHr;
        public int StartMin;
        public int EndHr;
        public int EndMin;

        /// <summary>
        /// Day -1 and all-zero times mark an empty slot.
        /// </summary>
        public CUnavailableTimeslot()
            : this("", -1, 0, 0, 0, 0)
        {
        }

        public CUnavailableTimeslot(string name, int day, int startHr, int startMin, int endHr, int endMin)
        {
            Name = name;
            Day = day;
            StartHr = startHr;
            StartMin = startMin;
            EndHr = endHr;
            EndMin = endMin;
        }

        /// <summary>
        /// Field-by-field copy, so changes to the copy do not touch this instance.
        /// </summary>
        public CUnavailableTimeslot Clone()
        {
            return new CUnavailableTimeslot(Name, Day, StartHr, StartMin, EndHr, EndMin);
        }
    }
}
