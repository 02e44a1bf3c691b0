/*
 * A collection of peer relations that adds nothing to its base collection beyond the two
 * constructors.
 */
using System.Collections;

namespace Adobe.FM.Documentum.Connector
{
    internal class DCTMPeerRelations : DCTMCollection
    {
        public DCTMPeerRelations() { }
        public DCTMPeerRelations(ArrayList aObjList)
            : base(aObjList)
        {
        }
    }
}
