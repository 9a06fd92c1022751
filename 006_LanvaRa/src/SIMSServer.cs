/*
 * Two settable holders for connection settings: one holds the server name, database name and
 * install path, and the other holds a username and password. Every value starts as an empty
 * string, and the classes only store what callers set.
 */
using SIMS.Processes;
using WelsaNo;

namespace LanvaRa
{
public class SIMSServer
{
    string serverName = string.Empty;
    string databaseName = string.Empty;
    string installPath = string.Empty;

    public string ServerName {
        get { return serverName; }
        set { serverName = value; }
    }
    public string DatabaseName { 
        get { return databaseName; } 
        set { databaseName = value; }
    }
    public string InstallPath
    {
        get { return installPath; }
        set { installPath = value; }
    }

    public SIMSServer()
    {
    }
}

/// <summary>
/// Username and password are kept as plain strings and read back unchanged through the getters.
/// </summary>
public class SIMSUser
{
    string username = string.Empty;
    string password = string.Empty;

    public string Username
    {
        get { return username; }
        set { username = value; }
    }

    public string Password
    {
        get { return password; }
        set { password = value; }
    }

    public SIMSUser()
    {
    }
}

}
