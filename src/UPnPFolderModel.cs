/*
 * Builds a folder listing from a UPnP browse response carried in a tunnel protocol message.
 * BrowseModelFromLogicDataJSON accepts only messages for the caller's component whose command type
 * is "browse". It parses the JSON response into a UDN and a list of UPnPFolderItem entries. For
 * each entry it can also decode a base64 JSON block into a UPnPItemModel with media details and an
 * EUPnPItemType. Structural or parse failures leave the result null, while a bad per-entry
 * metadata block only leaves that entry without details.
 */
using System;
using System.Collections.Generic;

using fastJSON;

using UnityEngine;


/// <summary>
/// UPnP browse model
/// </summary>
class UPnPBrowseModel
{
    /// <summary>
    /// Entries in the order the response lists them; the constructor stores the list reference it
    /// is given.
    /// </summary>
    private List<UPnPFolderItem> _folderData;
    /// <summary>
    /// UDN of the media server the listing came from, read from the response's udn field.
    /// </summary>
    private string _udn = string.Empty;

    /// <summary>
    /// Initialization constructor
    /// </summary>
    public UPnPBrowseModel(string udn, List<UPnPFolderItem> folderData)
    {
        _udn = udn;
        _folderData = folderData;
    }

    /// <summary>
    /// Gets Udn
    /// </summary>
    public string Udn
    {
        get { return _udn; }
    }

    /// <summary>
    /// Gets or sets FolderData
    /// </summary>
    public List<UPnPFolderItem> FolderData
    {
        get { return _folderData; }
        set { _folderData = value; }
    }

    /// <summary>
    /// Returns null unless the message matches and holds a parseable browse response; a returned
    /// model may still have an empty folder list.
    /// </summary>
    public static UPnPBrowseModel BrowseModelFromLogicDataJSON(LogicDataTunnelProtocol data, string componentReference)
    {
        UPnPBrowseModel model = null;

        // The component reference must match, the plugin must be UPnP and the command
        // UPnPExecuteCommand before any parameter is read.
        if (data != null && data != null && data.componentReference == componentReference &&
            data.plugin == ELogicDataTunnelPluginType.UPnP && data.command == ELogicDataTunnelCommand.UPnPExecuteCommand)
        {
            string type = string.Empty;
            // Only the command type "browse" is handled; any other type, or a missing one, falls
            // through and returns null.
            if (data.parameters.TryGetValue(ELogicDataTunnelParameterName.commandtype.ToString(), out type))
            {
                switch (type)
                {
                    case "browse": // response from UPnpBrowse

                        string json = string.Empty;
                        // The response parameter is a JSON string whose root object wraps the
                        // payload under a "response" key, which must contain "udn" and "items".
                        if (data.parameters.TryGetValue(ELogicDataTunnelParameterName.response.ToString(), out json))
                        {
                            try
                            {
                                Dictionary<string, object> obj = null;

                                // A parse failure is caught here, so obj stays null and the key
                                // checks below skip the rest.
                                try
                                {
                                    obj = fastJSON.JSON.Parse(json) as Dictionary<string, object>;
                                }
                                catch { }

                                if (obj != null && obj.ContainsKey(ELogicDataTunnelParameterName.response.ToString()))
                                {
                                    // obj is reused for the inner payload; if "response" is not an
                                    // object the cast gives null and nothing is built.
                                    obj = obj[ELogicDataTunnelParameterName.response.ToString()] as Dictionary<string, object>;

                                    if (obj != null && obj.ContainsKey(ELogicDataTunnelParameterName.udn.ToString()) && obj.ContainsKey("items"))
                                    {
                                        string udn = obj[ELogicDataTunnelParameterName.udn.ToString()].ToString();

                                        // A missing or non-array items value, or an empty array,
                                        // still produces a model with an empty folder list.
                                        List<object> foldersInfoModel = obj["items"] as List<object>;
                                        List<UPnPFolderItem> foldersModel = new List<UPnPFolderItem>();
                                        if (foldersInfoModel != null && foldersInfoModel.Count > 0)
                                        {
                                            // Each element is cast to a dictionary; a non-object
                                            // element throws, the outer catch swallows it, and the
                                            // method returns null.
                                            foreach (Dictionary<string, object> folderInfo in foldersInfoModel)
                                            {
                                                // One entry lacking name, id or parent_id makes the
                                                // whole method return null rather than skipping that
                                                // entry.
                                                if (!folderInfo.ContainsKey("name") || !folderInfo.ContainsKey("id") || !folderInfo.ContainsKey("parent_id"))
                                                    return null;

                                                string name = folderInfo["name"].ToString();
                                                string id = folderInfo["id"].ToString();
                                                string parentId = folderInfo["parent_id"].ToString();
                                                string item = string.Empty;

                                                // Stays Other unless folder_data decodes and names
                                                // audio, video or image; the same value goes to both
                                                // the item model and the folder entry.
                                                EUPnPItemType itemType = EUPnPItemType.Other;
                                                UPnPItemModel itemModel = null;
                                                if (folderInfo.ContainsKey("folder_data"))
                                                {
                                                    // folder_data is base64 text holding a further JSON
                                                    // object of media fields; an empty string leaves
                                                    // itemModel null.
                                                    item = folderInfo["folder_data"].ToString();
                                                    if (!string.IsNullOrEmpty(item))
                                                    {
                                                        // Decode or parse failures are logged and leave
                                                        // itemModel null, but the entry is still added
                                                        // below.
                                                        try
                                                        {
                                                            Dictionary<string, object> itemInfo = fastJSON.JSON.Parse(LogicDataTunnelProtocol.DecodeBase64(item)) as Dictionary<string, object>;
                                                            if (itemInfo != null)
                                                            {
                                                                string item_type = string.Empty;
                                                                string artist = string.Empty;
                                                                string genre = string.Empty;
                                                                string album = string.Empty;
                                                                string duration = string.Empty;
                                                                string item_uri = string.Empty;
                                                                string imageUrl = string.Empty;

                                                                // Each optional field is checked with ContainsKey
                                                                // first; a present but null value throws inside
                                                                // ToString and ends up in the catch above.
                                                                if (itemInfo.ContainsKey("item_type"))
                                                                {
                                                                    item_type = itemInfo["item_type"].ToString();
                                                                    // Any value other than these three strings leaves
                                                                    // itemType at Other.
                                                                    switch (item_type)
                                                                    {
                                                                        case "audio": itemType = EUPnPItemType.Audio;
                                                                            break;
                                                                        case "video": itemType = EUPnPItemType.Video;
                                                                            break;
                                                                        case "image": itemType = EUPnPItemType.Image;
                                                                            break;
                                                                    }
                                                                }

                                                                if (itemInfo.ContainsKey("artist"))
                                                                {
                                                                    artist = itemInfo["artist"].ToString();
                                                                }

                                                                if (itemInfo.ContainsKey("genre"))
                                                                {
                                                                    genre = itemInfo["genre"].ToString();
                                                                }

                                                                if (itemInfo.ContainsKey("album"))
                                                                {
                                                                    album = itemInfo["album"].ToString();
                                                                }

                                                                if (itemInfo.ContainsKey("duration"))
                                                                {
                                                                    duration = itemInfo["duration"].ToString();
                                                                }

                                                                if (itemInfo.ContainsKey("item_uri"))
                                                                {
                                                                    item_uri = itemInfo["item_uri"].ToString();
                                                                }

                                                                if (itemInfo.ContainsKey("album_art_uri"))
                                                                {
                                                                    imageUrl = itemInfo["album_art_uri"].ToString();
                                                                }

                                                                // The title comes from the outer entry's name, not
                                                                // from folder_data, and the creator is always empty;
                                                                // absent fields stay empty strings.
                                                                itemModel = new UPnPItemModel(name, string.Empty, artist, genre, album, duration, item_uri, imageUrl, itemType);
                                                            }
                                                        }
                                                        catch (Exception e) { syvelin.Console.WriteLine(e.Message); }
                                                    }
                                                }

                                                // An entry without usable folder_data gets a null
                                                // FoldersInfo and type Other.
                                                foldersModel.Add(new UPnPFolderItem(name, id, parentId, itemModel, itemType));
                                            }
                                        }

                                        // Example:
                                        // {"response":{"udn":"u1","items":[{"name":"Music","id":"1","parent_id":"0"}]}}
                                        // gives udn u1 and one entry named Music with null
                                        // FoldersInfo.
                                        model = new UPnPBrowseModel(udn, foldersModel);
                                    }
                                }
                            }
                            catch { }
                        }

                        break;
                }


            }
        }

        return model;
    }

    /// <summary>
    /// Returns an empty string for every instance.
    /// </summary>
    public override string ToString()
    {
        return string.Empty;
    }

}

/// <summary>
/// Media kind of a browse entry; Other is used whenever no recognised item_type string is present.
/// </summary>
public enum EUPnPItemType
{
    Other,
    Audio,
    Video,
    Image,
}

/// <summary>
/// Read-only media details of one browse entry; every constructor argument has a default of an
/// empty string or Other, so new UPnPItemModel() is all empty.
/// </summary>
public class UPnPItemModel
{
    private string _title = string.Empty;
    private string _creator = string.Empty;
    private string _artist = string.Empty;
    private string _genre = string.Empty;
    private string _albumName = string.Empty;
    private string _duration = string.Empty;
    private string _itemURL = string.Empty;
    private string _imageUrl = string.Empty;
    private EUPnPItemType _type = EUPnPItemType.Other;

    public UPnPItemModel(string title = "", string creator = "", string artist = "",
        string genre = "", string albumName = "", string duration = "", string itemURL = "", string imageUrl = "", EUPnPItemType type = EUPnPItemType.Other)
    {
        _title = title;
        _creator = creator;
        _artist = artist;
        _genre = genre;
        _albumName = albumName;
        _duration = duration;
        _itemURL = itemURL;
        _imageUrl = imageUrl;

        _type = type;
    }

    /// <summary> Gets title value </summary>
    public string Title
    {
        get { return _title; }
    }

    /// <summary> Gets creator value </summary>
    public string Creator
    {
        get { return _creator; }
    }

    /// <summary> Gets artist value </summary>
    public string Artist
    {
        get { return _artist; }
    }

    /// <summary> Gets genre value </summary>
    public string Genre
    {
        get { return _genre; }
    }

    /// <summary> Gets albumName value </summary>
    public string AlbumName
    {
        get { return _albumName; }
    }

    /// <summary> Gets duration value </summary>
    public string Duration
    {
        get { return _duration; }
    }

    /// <summary> Gets itemURL value </summary>
    public string ItemURL
    {
        get { return _itemURL; }
    }

    /// <summary> Gets imageUrl value </summary>
    public string ImageUrl
    {
        get { return _imageUrl; }
    }

    /// <summary> Gets item type value </summary>
    public EUPnPItemType Type
    {
        get { return _type; }
    }

    /// <summary>
    /// Gets string containing data contained in the object
    /// </summary>
    /// <returns>
    /// string</returns>
    public override string ToString()
    {
        return string.Empty;
    }
}

/// <summary>
/// One entry of a browse listing, linked to its parent through Parent_id; every field except Type
/// can be changed after construction.
/// </summary>
public class UPnPFolderItem
{
    /// <summary>
    /// Null when the entry had no decodable folder_data.
    /// </summary>
    private UPnPItemModel _foldersInfo;
    private string _name = string.Empty;
    private string _id = string.Empty;
    private string _parent_id = string.Empty;
    private EUPnPItemType _type = EUPnPItemType.Other;

    /// <summary>
    /// The type defaults to Other when omitted; the browse parser passes the same value it gave the
    /// item model.
    /// </summary>
    public UPnPFolderItem(string name, string id, string parent_id, UPnPItemModel foldersInfo, EUPnPItemType type = EUPnPItemType.Other)
    {
        _name = name;
        _id = id;
        _foldersInfo = foldersInfo;
        _parent_id = parent_id;
        _type = type;
    }

    /// <summary> Gets or sets name </summary>
    public string Name { get { return _name; } set { _name = value; } }

    /// <summary> Gets or sets id </summary>
    public string Id { get { return _id; } set { _id = value; } }

    /// <summary> Gets or sets parent id </summary>
    public string Parent_id { get { return _parent_id; } set { _parent_id = value; } }

    /// <summary> Gets or sets folders info </summary>
    public UPnPItemModel FoldersInfo { get { return _foldersInfo; } set { _foldersInfo = value; } }

    /// <summary>
    /// Gets item type value
    /// </summary>
    public EUPnPItemType Type { get { return _type; } }
}
