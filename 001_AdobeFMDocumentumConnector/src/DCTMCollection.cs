/*
 * A minimal list of objects: items are appended with Add, read back by zero-based position with
 * Get, and counted with Count, all through one ArrayList.
 */
using System;
using System.Collections;

namespace Adobe.FM.Documentum.Connector
{
    /// <summary>
    /// ArrayList-backed base of the connector's collections.
    /// </summary>
    internal class DCTMCollection
    {
        private ArrayList m_aObjList;

        public DCTMCollection()
        {
            this.m_aObjList = new ArrayList();
        }

        /// <summary>
        /// Keeps the caller's list itself, not a copy, so items already in it count and later
        /// changes show on both sides.
        /// </summary>
        public DCTMCollection(ArrayList aObjList)
        {
            this.m_aObjList = aObjList;
        }

        public void Add(Object objDCTMObject)
        {
            this.m_aObjList.Add(objDCTMObject);
        }

        /// <summary>
        /// ArrayList throws ArgumentOutOfRangeException for an index outside 0 to Count - 1.
        /// </summary>
        public Object Get(int nIndex)
        {
            return this.m_aObjList[nIndex];
        }

        public int Count { get { return this.m_aObjList.Count; } }
    }
}
