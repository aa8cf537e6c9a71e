/*
 * Plain record of a class type: a one-character code, name, whether it is required, owning subject
 * index and the indices of its streams. FormProgress enumerates only required types, using their
 * streams lists.
 */
using System.Collections.Generic;

namespace QuadaRa
{
    public class CType
    {
        public char code;
        public string name;
        public bool required;
        public int subject;
        public List<int> streams;

        /// <summary>
        /// The default type counts as required and has no subject (-1).
        /// </summary>
        public CType()
            : this('\0', "", true)
        {
        }

        public CType(char typeCode, string typeName, bool typeRequired)
            : this(typeCode, typeName, typeRequired, -1)
        {
        }

        /// <summary>
        /// Stores -1 as the subject; the string argument is not used.
        /// </summary>
        public CType(char typeCode, string typeName, bool typeRequired, string typeSubject)
            : this(typeCode, typeName, typeRequired, -1)
        {
        }

        public CType(char typeCode, string typeName, bool typeRequired, int typeSubject)
        {
            code = typeCode;
            name = typeName;
            required = typeRequired;
            subject = typeSubject;
            streams = new List<int>();
        }
    }
}
