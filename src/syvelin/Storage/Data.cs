/*
 * Static helpers over SQLite files through Mono.Data.Sqlite. Eden reads rows of an eve_project
 * table from a file whose path is given on each call. Setting works on the single path held in a
 * static field, which must be set through pathDb before Create and the other calls, and Create
 * must run before any table is read or written. Every method opens its own connection, runs one or
 * two statements and closes it. Any exception is written to the console and swallowed, so callers
 * see the default result (empty string, null or an empty or partial list). Keys and login fields
 * are written through Utility.CryptString and read back through Utility.EncryptString.
 */
using UnityEngine;
using SQLite;
using System;
using System.Data;
using Mono.Data.Sqlite;
using System.Collections.Generic;

namespace syvelin.Storage
{
    public class Data
    {
        /// <summary>
        /// Holds no state; each call opens the database file named by pathDb.
        /// </summary>
        public static class Eden
        {
            /// <summary>
            /// Its property names match the eve_project columns that the queries below use: type,
            /// info and data.
            /// </summary>
            public class eve_project
            {
                public string type { set; get; }

                public string info { set; get; }

                public byte[] data { set; get; }
            }
            
            /// <summary>
            /// Returns the INFO text of the type='objects' row, or an empty string when no row
            /// matches or an error occurs. If several rows match, the last one read wins.
            /// </summary>
            public static string LoadProject(string pathDb)
            {
                string strScript = string.Empty;                
                try
                {                                                            
                    SqliteConnection connection = new SqliteConnection("Data Source="+pathDb);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "SELECT INFO FROM eve_project WHERE type='objects'";
                    SqliteDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        // The break after index 0 means only the first column is read per row,
                        // which is the one column the query selects. A NULL INFO makes the string
                        // cast throw, and the catch below then returns whatever strScript already
                        // held.
                        for (int inx = 0; inx < reader.VisibleFieldCount; inx++)
                        {
                            strScript = (string)reader.GetValue(inx);
                            if (inx == 0)
                                break;
                        }
                    }
                    reader.Close(); reader = null;
                    cmd.Connection = null;                    
                    connection.Close(); connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                return strScript;
            }

            /// <summary>
            /// Returns the DATA blob of one image row, or null when nothing matches or an error
            /// occurs. With bUseLike the info only has to contain strInfo, and any % or _ in
            /// strInfo acts as a LIKE wildcard; otherwise the info must equal strInfo exactly.
            /// </summary>
            public static byte[] LoadImage(string pathDb, string strInfo, bool bUseLike = true)
            {
                byte[] buffer = null;
                try
                {
                    string text = string.Empty;
                    if (bUseLike)
                    {
                        // Single quotes are doubled so the value stays inside the SQL literal, for
                        // example a'b becomes 'a''b'. The data <> '' test also drops rows whose
                        // data is NULL, because a comparison with NULL is never true.
                        text = "SELECT DATA FROM eve_project WHERE info like '%" + strInfo.Replace("'", "''") + "%' AND data <> '' AND type='image'";
                    }
                    else
                    {
                        text = "SELECT DATA FROM eve_project WHERE info='" + strInfo.Replace("'", "''") + "' AND data <> '' AND type='image'";
                    }
                    SqliteConnection connection = new SqliteConnection("Data Source=" + pathDb);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = text;
                    SqliteDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        // Only the first row returned is kept. With no ORDER BY, which match comes
                        // first when several qualify is up to SQLite.
                        buffer = (byte[]) reader.GetValue(0);
                        break;
                    }
                    reader.Close(); reader = null;
                    cmd.Connection = null;
                    connection.Close(); connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                return buffer;
            }
        }


        public static class Setting
        {
            /// <summary>
            /// Database path shared by every Setting method; each call reads it when it builds its
            /// connection string.
            /// </summary>
            static string _S_PATH_DB = string.Empty;

            public static string pathDb { get { return _S_PATH_DB; } set { _S_PATH_DB = value; } }
            

            /// <summary>
            /// One row per server name with its MD5 text. SERVER is the primary key, so
            /// SaveLocalDbMd5 overwrites rather than duplicates.
            /// </summary>
            public class LocalDbMb5
            {
                public string SERVER { get; set; }

                public string MD5 { get; set; }

                public static string SQL_CREATE
                {
                    get { return "CREATE TABLE IF NOT EXISTS LOCALDBMD5(SERVER TEXT PRIMARY KEY NOT NULL,MD5 TEXT)"; }
                }
            }

            /// <summary>
            /// Saved connection entry keyed by NAME. The four text columns are NOT NULL, and
            /// FAVORITE defaults to 0 and decides the order in LoadAllLogins.
            /// </summary>
            public class Login
            {
                public string NAME { get; set; }

                public string HOST { get; set; }

                public string USER { get; set; }

                public string PASSWORD { get; set; }

                public int FAVORITE { get; set; }

                public static string SQL_CREATE
                {
                    get
                    {
                        return "CREATE TABLE IF NOT EXISTS LOGIN(" +
                            "NAME TEXT PRIMARY KEY NOT NULL," +
                            "HOST TEXT NOT NULL," +
                            "USER TEXT NOT NULL,"+
                            "PASSWORD TEXT NOT NULL,"+
                            "FAVORITE INTEGER DEFAULT 0)";
                    }
                }
            }
            
            /// <summary>
            /// Per-name display settings. COLOR and COLORNAME are NOT NULL, while TEXTURE is an
            /// optional BLOB.
            /// </summary>
            public class LoginResources
            {
                public string NAME { get; set; }

                public string COLOR { get; set; }

                public string COLORNAME { get; set; }

                public byte[] TEXTURE { get; set; }

                public static string SQL_CREATE
                {
                    get
                    {
                        return "CREATE TABLE IF NOT EXISTS LOGINRESOURCES(" +
                            "NAME TEXT PRIMARY KEY NOT NULL," +
                            "COLOR TEXT NOT NULL,"+
                            "COLORNAME TEXT NOT NULL,"+
                            "TEXTURE BLOB)";
                    }
                }
            }

            /// <summary>
            /// Name-keyed text entry whose DATA column may be NULL.
            /// </summary>
            public class LoginResolve
            {
                public string NAME { get; set; }

                public string DATA { get; set; }

                public static string SQL_CREATE
                {
                    get
                    {
                        return "CREATE TABLE IF NOT EXISTS LOGINRESOLVE(" +
                            "NAME TEXT PRIMARY KEY NOT NULL," +
                            "DATA TEXT DEFAULT NULL)";
                    }
                }
            }

            /// <summary>
            /// Runs the four CREATE TABLE IF NOT EXISTS statements in order on one connection.
            /// Repeat calls leave existing tables and rows untouched. If one statement throws, the
            /// later ones are skipped and the error is only logged.
            /// </summary>
            public static void Create()
            {
                try
                {
                    string connectionString = "Data Source="+_S_PATH_DB;
                    SqliteConnection connection = new SqliteConnection(connectionString);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = LocalDbMb5.SQL_CREATE;
                    // Each command is detached from the connection before a fresh one is created
                    // for the next statement.
                    cmd.ExecuteNonQuery(); cmd.Connection = null; cmd = connection.CreateCommand();
                    cmd.CommandText = Login.SQL_CREATE;
                    cmd.ExecuteNonQuery(); cmd.Connection = null; cmd = connection.CreateCommand();
                    cmd.CommandText = LoginResources.SQL_CREATE;
                    cmd.ExecuteNonQuery(); cmd.Connection = null; cmd = connection.CreateCommand();
                    cmd.CommandText = LoginResolve.SQL_CREATE;
                    cmd.ExecuteNonQuery(); cmd.Connection = null;                                        
                    connection.Close(); connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }                      

            /// <summary>
            /// Inserts or replaces the row whose stored NAME matches. With bOnlyOneFavorite and
            /// FAVORITE &gt; 0 it first sets FAVORITE=0 on every row, so the saved row ends up the
            /// only favourite. For example, with rows A(1) and B(0), saving C with FAVORITE 1
            /// leaves A 0, B 0 and C 1. A FAVORITE of 0 clears nothing.
            /// </summary>
            public static void SaveLogin(Login login, bool bOnlyOneFavorite = true)
            {
                try
                {
                    string connectionString = "Data Source=" + _S_PATH_DB;
                    SqliteConnection connection = new SqliteConnection(connectionString);
                    connection.Open();
                    SqliteCommand cmd = null;                    
                    if (bOnlyOneFavorite)
                    {
                        cmd = connection.CreateCommand();
                        if (login.FAVORITE > 0)
                        {
                            cmd.CommandText = "UPDATE LOGIN SET FAVORITE=0";
                            cmd.ExecuteNonQuery(); cmd.Connection = null;
                        }                        
                    }
                    cmd = connection.CreateCommand();
                    // FAVORITE is an int, so it is concatenated as digits; the text fields go
                    // through parameters. INSERT OR REPLACE replaces the whole row that has the
                    // same NAME key.
                    cmd.CommandText = "INSERT OR REPLACE INTO LOGIN(NAME,HOST,USER,PASSWORD,FAVORITE) VALUES("
                        + "@NAME,@HOST,@USER,@PASSWORD," + login.FAVORITE.ToString() + ")";
                    // All four text fields are stored in their CryptString form. LoadLogin and
                    // LoadAllLogins read them back through EncryptString.
                    cmd.Parameters.AddWithValue("@NAME", Utility.CryptString(login.NAME));
                    cmd.Parameters.AddWithValue("@HOST", Utility.CryptString(login.HOST));
                    cmd.Parameters.AddWithValue("@USER", Utility.CryptString(login.USER));
                    cmd.Parameters.AddWithValue("@PASSWORD", Utility.CryptString(login.PASSWORD));
                    cmd.ExecuteNonQuery(); cmd.Connection = null;
                    connection.Close(); connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }            

            /// <summary>
            /// Inserts or replaces by the CryptString form of NAME. COLOR and COLORNAME are stored
            /// as given, with null mapped to an empty string so the NOT NULL columns accept the
            /// row.
            /// </summary>
            public static void SaveLoginResources(LoginResources oResources)
            {
                try
                {
                    string connectionString = "Data Source=" + _S_PATH_DB;
                    SqliteConnection connection = new SqliteConnection(connectionString);
                    connection.Open();
                    SqliteCommand cmd = null;                                        
                    cmd = connection.CreateCommand();
                    cmd.CommandText = "INSERT OR REPLACE INTO LOGINRESOURCES(NAME,COLOR,COLORNAME,TEXTURE) VALUES(@NAME,@COLOR,@COLORNAME,@TEXTURE)";
                    cmd.Parameters.AddWithValue("@NAME", Utility.CryptString(oResources.NAME));
                    cmd.Parameters.AddWithValue("@COLOR", oResources.COLOR ?? string.Empty);
                    cmd.Parameters.AddWithValue("@COLORNAME", oResources.COLORNAME ?? string.Empty);
                    // A present texture is bound as Binary sized to its length. A null texture
                    // gets a zero-size parameter whose value is null.
                    if(oResources.TEXTURE!=null)
                        cmd.Parameters.Add("@TEXTURE", System.Data.DbType.Binary,oResources.TEXTURE.Length).Value = oResources.TEXTURE;
                    else
                        cmd.Parameters.Add("@TEXTURE", System.Data.DbType.Binary, 0).Value = null;
                    cmd.ExecuteNonQuery(); cmd.Connection = null;
                    connection.Close(); connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }

            /// <summary>
            /// Both NAME and DATA are stored through CryptString. LoadLoginResolve and
            /// LoadAllLoginsResolve read them back through EncryptString.
            /// </summary>
            public static void SaveLoginResolve(LoginResolve oResolve)
            {
                try
                {
                    string connectionString = "Data Source=" + _S_PATH_DB;
                    SqliteConnection connection = new SqliteConnection(connectionString);
                    connection.Open();
                    SqliteCommand cmd = null;
                    cmd = connection.CreateCommand();
                    cmd.CommandText = "INSERT OR REPLACE INTO LOGINRESOLVE(NAME,DATA) VALUES(@NAME,@DATA)";
                    cmd.Parameters.AddWithValue("@NAME", Utility.CryptString(oResolve.NAME));
                    cmd.Parameters.AddWithValue("@DATA", Utility.CryptString(oResolve.DATA));
                    cmd.ExecuteNonQuery(); cmd.Connection = null;
                    connection.Close(); connection = null;
                }catch(Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }

            /// <summary>
            /// Matches on the CryptString form of name; when no row matches, nothing changes. Only
            /// the LOGIN row is removed, and rows with the same name in LOGINRESOURCES and
            /// LOGINRESOLVE need their own delete calls.
            /// </summary>
            public static void DeleteLogin(string name)
            {
                try
                {
                    string connectionString = "Data Source=" + _S_PATH_DB;
                    SqliteConnection connection = new SqliteConnection(connectionString);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "DELETE FROM LOGIN WHERE NAME=@NAME";
                    cmd.Parameters.AddWithValue("@NAME", Utility.CryptString(name));
                    cmd.ExecuteNonQuery(); cmd.Connection = null;
                    connection.Close(); connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }            

            public static void DeleteLoginResources(string name)
            {
                try
                {
                    string connectionString = "Data Source=" + _S_PATH_DB;
                    SqliteConnection connection = new SqliteConnection(connectionString);
                    connection.Open();
                    SqliteCommand cmd = null;
                    cmd = connection.CreateCommand();
                    cmd.CommandText = "DELETE FROM LOGINRESOURCES WHERE NAME=@NAME";
                    cmd.Parameters.AddWithValue("@NAME", Utility.CryptString(name));
                    cmd.ExecuteNonQuery(); cmd.Connection = null;
                    connection.Close(); connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }              
            }

            public static void DeleteLoginResolve(string name)
            {
                try
                {
                    string connectionString = "Data Source=" + _S_PATH_DB;
                    SqliteConnection connection = new SqliteConnection(connectionString);
                    connection.Open();
                    SqliteCommand cmd = null;
                    cmd = connection.CreateCommand();
                    cmd.CommandText = "DELETE FROM LOGINRESOLVE WHERE NAME=@NAME";
                    cmd.Parameters.AddWithValue("@NAME", Utility.CryptString(name));
                    cmd.ExecuteNonQuery(); cmd.Connection = null;
                    connection.Close(); connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            

            /// <summary>
            /// Sets FAVORITE to 1 or 0 on the one named row. Unlike SaveLogin it clears no other
            /// rows, so several logins can be flagged at once.
            /// </summary>
            public static void SetFavoriteLogin(string name, bool bFavorite = true)
            {
                try
                {
                    string connectionString = "Data Source=" + _S_PATH_DB;
                    SqliteConnection connection = new SqliteConnection(connectionString);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "UPDATE LOGIN SET FAVORITE=" 
                        + (bFavorite?"1":"0") + " WHERE NAME=@NAME";
                    cmd.Parameters.AddWithValue("@NAME", Utility.CryptString(name));
                    cmd.ExecuteNonQuery(); cmd.Connection = null;
                    connection.Close(); connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }

            /// <summary>
            /// Looks up one login by name and returns it with HOST, USER and PASSWORD read through
            /// EncryptString, plus FAVORITE. It returns null when no row matches or on error.
            /// </summary>
            public static Login LoadLogin(string name)
            {
                Login login = null;
                try
                {
                    bool bExists = false;
                    string connectionString = "Data Source=" + _S_PATH_DB;
                    SqliteConnection connection = new SqliteConnection(connectionString);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "SELECT HOST,USER,PASSWORD,FAVORITE FROM LOGIN WHERE NAME=@NAME";
                    cmd.Parameters.AddWithValue("@NAME", Utility.CryptString(name));
                    SqliteDataReader reader = cmd.ExecuteReader();
                    login = new Login();
                    while (reader.Read())
                    {
                        for (int inx = 0; inx < reader.VisibleFieldCount; inx++)
                        {
                            // Columns are matched by name, so the order in the SELECT list does
                            // not matter.
                            if (reader.GetName(inx) == "HOST")
                                login.HOST = Utility.EncryptString((string)reader.GetValue(inx));
                            else if (reader.GetName(inx) == "USER")
                                login.USER = Utility.EncryptString((string)reader.GetValue(inx));
                            else if (reader.GetName(inx) == "PASSWORD")
                                login.PASSWORD = Utility.EncryptString((string)reader.GetValue(inx));
                            else if (reader.GetName(inx) == "FAVORITE")
                                login.FAVORITE = reader.GetInt32(inx);                            
                            // Set for every column visited, so any returned row marks the login as
                            // found.
                            bExists = true;
                        }
                    }
                    reader.Close();
                    cmd.Connection = null;
                    connection.Close(); connection = null;
                    // NAME comes from the argument as passed, since the stored column holds the
                    // CryptString form and is not selected.
                    if (bExists) login.NAME = name;
                    else login = null;                     
                }catch(Exception ex)
                {
                    Console.WriteLine(ex);
                }
                return login;
            }

            /// <summary>
            /// Reads every LOGINRESOURCES row with NAME read through EncryptString and the colors
            /// as stored. An exception part-way through returns the rows collected so far.
            /// </summary>
            public static List<LoginResources> LoadAllLoginsResources()
            {
                List<LoginResources> all = new List<LoginResources>();
                try
                {
                    bool bExists = false;
                    string connectionString = "Data Source=" + _S_PATH_DB;
                    SqliteConnection connection = new SqliteConnection(connectionString);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "SELECT * FROM LOGINRESOURCES";
                    SqliteDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        LoginResources res = new LoginResources();
                        bExists = false;
                        for (int inx = 0; inx < reader.VisibleFieldCount; inx++)
                        {

                            if (reader.GetName(inx) == "NAME")
                                res.NAME = Utility.EncryptString((string)reader.GetValue(inx));
                            else if (reader.GetName(inx) == "COLOR")
                                res.COLOR = (string)reader.GetValue(inx);
                            else if (reader.GetName(inx) == "COLORNAME")
                                res.COLORNAME = (string)reader.GetValue(inx);
                            else if (reader.GetName(inx) == "TEXTURE")
                            {
                                // Checked first because casting a DBNull value to byte[] would
                                // throw.
                                if (reader.IsDBNull(inx))
                                    res.TEXTURE = null;
                                else 
                                    res.TEXTURE = (byte[])reader.GetValue(inx);
                            }
                            bExists = true;
                        }
                        // Any row with at least one column is kept, which covers every row of the
                        // table.
                        if (bExists) all.Add(res);
                        else res = null;
                    }

                    reader.Close();
                    cmd.Connection = null;
                    connection.Close(); connection = null;                    
                }
                catch(Exception ex)
                {
                    Console.WriteLine(ex);
                }
                return all;
            }

            /// <summary>
            /// Reads every login, favourites first: with ORDER BY FAVORITE DESC, rows with 1 come
            /// before rows with 0, and order among equal values is left to SQLite. An exception
            /// part-way through returns the logins read so far.
            /// </summary>
            public static List<Login> LoadAllLogins()
            {
                List<Login> logins = new List<Login>();
                try
                {
                    bool bExists = false;
                    string connectionString = "Data Source=" + _S_PATH_DB;
                    SqliteConnection connection = new SqliteConnection(connectionString);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "SELECT * FROM LOGIN ORDER BY FAVORITE DESC";
                    SqliteDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        Login login = new Login();
                        bExists = false;
                        for (int inx = 0; inx < reader.VisibleFieldCount; inx++)
                        {
                            if (reader.GetName(inx) == "NAME")
                                login.NAME = Utility.EncryptString((string)reader.GetValue(inx));
                            else if(reader.GetName(inx) == "HOST")
                                login.HOST = Utility.EncryptString((string)reader.GetValue(inx));
                            else if (reader.GetName(inx) == "USER")
                                login.USER = Utility.EncryptString((string)reader.GetValue(inx));
                            else if (reader.GetName(inx) == "PASSWORD")
                                login.PASSWORD = Utility.EncryptString((string)reader.GetValue(inx));
                            else if (reader.GetName(inx) == "FAVORITE")
                                login.FAVORITE = reader.GetInt32(inx);
                            bExists = true;
                        }
                        if (bExists) logins.Add(login);
                        else login = null;
                    }
                    reader.Close();
                    cmd.Connection = null;
                    connection.Close(); connection = null;       
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                return logins;
            }

            /// <summary>
            /// Reads every LOGINRESOLVE row with both columns read through EncryptString. A NULL
            /// DATA makes the string cast throw, so loading stops there and the rows read so far
            /// are returned.
            /// </summary>
            public static List<LoginResolve> LoadAllLoginsResolve()
            {
                List<LoginResolve> all = new List<LoginResolve>();
                try
                {                    
                    string connectionString = "Data Source=" + _S_PATH_DB;
                    SqliteConnection connection = new SqliteConnection(connectionString);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "SELECT * FROM LOGINRESOLVE";
                    SqliteDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        LoginResolve resolve = new LoginResolve();
                        for (int inx = 0; inx < reader.VisibleFieldCount; inx++)
                        {
                            if (reader.GetName(inx) == "NAME")
                                resolve.NAME = Utility.EncryptString((string)reader.GetValue(inx));
                            else if (reader.GetName(inx) == "DATA")
                                resolve.DATA = Utility.EncryptString((string)reader.GetValue(inx));
                        }
                        all.Add(resolve);
                    }
                    reader.Close();
                    cmd.Connection = null;
                    connection.Close(); connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                return all;
            }

            /// <summary>
            /// Returns the entry for name with DATA read through EncryptString and NAME set to the
            /// argument, or null when absent or on error. A NULL DATA throws in the cast and also
            /// yields null.
            /// </summary>
            public static LoginResolve LoadLoginResolve(string name)
            {
                LoginResolve resolve = null;
                try
                {
                    bool bExists = false;
                    string connectionString = "Data Source=" + _S_PATH_DB;
                    SqliteConnection connection = new SqliteConnection(connectionString);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "SELECT DATA FROM LOGINRESOLVE WHERE NAME=@NAME";
                    cmd.Parameters.AddWithValue("@NAME", Utility.CryptString(name));
                    SqliteDataReader reader = cmd.ExecuteReader();
                    resolve = new LoginResolve();
                    while (reader.Read())
                    {
                        for (int inx = 0; inx < reader.VisibleFieldCount; inx++)
                        {
                            if (reader.GetName(inx) == "DATA")
                                resolve.DATA = Utility.EncryptString((string)reader.GetValue(inx));                            
                            bExists = true;
                        }
                    }
                    reader.Close();
                    cmd.Connection = null;
                    connection.Close(); connection = null;
                    if (bExists) resolve.NAME = name;
                    else resolve = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                return resolve;
            }

            /// <summary>
            /// Unlike the login tables, SERVER and MD5 are stored as given, with null mapped to an
            /// empty string.
            /// </summary>
            public static void SaveLocalDbMd5(LocalDbMb5 localDbMd5)
            {
                try
                {
                    string connectionString = "Data Source=" + _S_PATH_DB;
                    SqliteConnection connection = new SqliteConnection(connectionString);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();                    
                    cmd.CommandText = "INSERT OR REPLACE INTO LOCALDBMD5(SERVER,MD5) VALUES(@SERVER,@MD5)";
                    cmd.Parameters.AddWithValue("@SERVER", localDbMd5.SERVER ?? string.Empty);
                    cmd.Parameters.AddWithValue("@MD5", localDbMd5.MD5 ?? string.Empty);
                    cmd.ExecuteNonQuery(); cmd.Connection = null;
                    connection.Close(); connection = null;
                }catch(Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }

            /// <summary>
            /// A null key is looked up as an empty string, but the returned SERVER is the argument
            /// exactly as passed. SERVER is the primary key, so at most one row is read. The result
            /// is null when none is found or on error.
            /// </summary>
            public static LocalDbMb5 LoadLocalDbMd5(string strSerialServer)
            {
                LocalDbMb5 localDbMd5 = null;
                try
                {
                    bool bExists = false;
                    string connectionString = "Data Source=" + _S_PATH_DB;
                    SqliteConnection connection = new SqliteConnection(connectionString);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "SELECT MD5 FROM LOCALDBMD5 WHERE SERVER=@SERVER";
                    cmd.Parameters.AddWithValue("@SERVER", strSerialServer ?? string.Empty);
                    SqliteDataReader reader = cmd.ExecuteReader();
                    localDbMd5 = new LocalDbMb5();
                    while (reader.Read())
                    {
                        localDbMd5.MD5 = (string) reader.GetValue(0);
                        bExists = true;
                    }
                    reader.Close();
                    cmd.Connection = null;
                    connection.Close(); connection = null;
                    if (bExists) localDbMd5.SERVER = strSerialServer;
                    else localDbMd5 = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                return localDbMd5;
            }

            /// <summary>
            /// Removes the row for the server, with null treated as an empty string as in
            /// SaveLocalDbMd5. When no row matches, nothing changes.
            /// </summary>
            public static void DeleteLocalDbMd5(string strSerialServer)
            {
                try
                {
                    string connectionString = "Data Source=" + _S_PATH_DB;
                    SqliteConnection connection = new SqliteConnection(connectionString);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "DELETE FROM LOCALDBMD5 WHERE SERVER=@SERVER";
                    cmd.Parameters.AddWithValue("@SERVER", strSerialServer ?? string.Empty);
                    cmd.ExecuteNonQuery(); cmd.Connection = null;
                    connection.Close(); connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
        }
    }
}
