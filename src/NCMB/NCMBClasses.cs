/*
 * Declares the callback signatures the backend SDK uses to return results, each paired with an
 * NCMBException for errors, plus internal HTTP callbacks and the request method enum.
 */
using System.Collections.Generic;
using UnityEngine;

namespace NCMB
{
/// <summary>
/// Callback for missing type.
/// </summary>
public delegate void NCMBCallback(NCMBException error);

/// <summary>
/// Callback for getting count.
/// </summary>
public delegate void NCMBCountCallback(int count, NCMBException error);

/// <summary>
/// Callback for getting data from file.
/// </summary>
public delegate void NCMBGetFileCallback(byte[] data, NCMBException error);

/// <summary>
/// Callback for executing script.
/// </summary>
public delegate void NCMBExecuteScriptCallback(byte[] data, NCMBException error);

/// <summary>
/// Callback for getting objects from db.
/// </summary>
public delegate void NCMBGetCallback<T>(T obj, NCMBException error);

/// <summary>
/// Callback for using query from db.
/// </summary>
public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error);

/// <summary>
/// The internal HTTP layer reports status code, body text and any exception in one call.
/// </summary>
internal delegate void HttpClientCallback(int statusCode, string responseData, NCMBException e);

/// <summary>
/// Same as above, but the body arrives as raw bytes.
/// </summary>
internal delegate void HttpClientFileDataCallback(int statusCode
                                            , byte[] responseData
                                            , NCMBException e);

namespace Internal
{
    /// <summary>
    /// The HTTP verbs used for backend requests.
    /// </summary>
    internal enum ConnectType { GET, POST, PUT, DELETE };
}
}
