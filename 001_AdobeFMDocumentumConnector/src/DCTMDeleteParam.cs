/*
 * Carries the two deletion choices, one for versions and one for virtual documents, as plain
 * settable properties; a property that is never set holds its enum's zero value.
 */
namespace Adobe.FM.Documentum.Connector
{
    internal class DCTMDeleteParam : IDCTMDeleteParam
    {
    	
    	private DCTM_VERSION_DELETION_STRATEGY m_kVersion_Deletion_Strategy;
    	private DCTM_VIRTUAL_DOCUMENT_DELETION_STRATEGY m_kVirtual_Document_Deletion_Strategy;

		public DCTM_VERSION_DELETION_STRATEGY Version_Deletion_Strategy 
		{
			get{ return m_kVersion_Deletion_Strategy;}
			set{ m_kVersion_Deletion_Strategy = value;}
		}
		
		public DCTM_VIRTUAL_DOCUMENT_DELETION_STRATEGY Virtual_Document_Deletion_Strategy 
		{
			get{ return m_kVirtual_Document_Deletion_Strategy;}
			set{ m_kVirtual_Document_Deletion_Strategy = value;}
		}
    }
}
