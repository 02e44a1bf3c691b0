/*
 * Keeps the repository name, login name and service context for one repository session.
 */
using System;
using Emc.Documentum.FS.Runtime.Context;

namespace Adobe.FM.Documentum.Connector
{
    internal class DCTMRepContextInfo
    {
    	private String m_strUserName;
    	private String m_strUserLoginName;
    	private String m_strRepositoryName;
    	private IServiceContext m_objIServiceContext;
    	
    	/// <summary>
    	/// UserName is not set here; it stays null until a caller assigns it through the property.
    	/// </summary>
    	public DCTMRepContextInfo(String strRepositoryName, String strUserLoginName, String strPassword, IServiceContext objIServiceContext)
    	{
			this.m_strUserLoginName  = strUserLoginName;
			this.m_strRepositoryName = strRepositoryName;
			this.m_objIServiceContext = objIServiceContext;
    	}
    	
		public String UserLoginName { get{ return this.m_strUserLoginName;} }
		public String UserName { get{ return this.m_strUserName;} set{ this.m_strUserName = value; } }
		public String RepositoryName { get{ return this.m_strRepositoryName;} }
		public IServiceContext ServiceContext { get { return this.m_objIServiceContext; } }
    }
}
