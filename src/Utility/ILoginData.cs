/*
 * Holds a user name and password pair as settable strings.
 */
using System;

namespace qualelia.DBSyncPlugin.Utility
{
    interface ILoginData
    {
        String Username { set; get; }
        String Password { set; get; }
    }
}
