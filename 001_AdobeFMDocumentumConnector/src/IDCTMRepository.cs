using System;

namespace Adobe.FM.Documentum.Connector
{
    public interface IDCTMRepository
    {
        /// <summary>
        /// The signed-in user's name (user_name of the dm_user whose user_login_name is the login).
        /// </summary>
        String UserName { get; }
    }
}
