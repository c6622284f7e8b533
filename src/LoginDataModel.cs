/*
 * Holds one saved login profile as mutable properties: its connection fields, two display colours,
 * an optional picture and a favourite flag. It converts the profile into a syvelinAccount for the
 * syvelin layer.
 */
using syvelin;
using UnityEngine;
using UnityEngine.UI;


public class LoginDataModel
{
    #region PRIVATE

    private string _name = string.Empty;
    private string _host = string.Empty;
    private string _password = string.Empty;
    private string _username = string.Empty;
    private Color32 _imageColor = Color.white;
    private Color32 _textColor = Color.white;
    private Texture2D _image;
    private bool _isFavorite;

    #endregion

    #region PUBLIC

    /// <summary>
    /// This only constructor assigns every field, so the field initialisers above never survive
    /// construction.
    /// </summary>
    public LoginDataModel(string name, string host, string password, string username, Color32 imageColor, Color32 textColor, Texture2D image, bool isFavorite)
    {
        _name = name;
        _host = host;
        _password = password;
        _username = username;
        _imageColor = imageColor;
        _textColor = textColor;
        _image = image;
        _isFavorite = isFavorite;
    }
    public string name
    {
        get { return _name; }
        set { _name = value; }
    }
    public string host
    {
        get { return _host; }
        set { _host = value; }
    }
    public string password
    {
        get { return _password; }
        set { _password = value; }
    }
    public string username
    {
        get { return _username; }
        set { _username = value; }
    }
    public Color32 imageColor
    {
        get { return _imageColor; }
        set { _imageColor = value; }
    }
    public Color32 textColor
    {
        get { return _textColor; }
        set { _textColor = value; }
    }
    public Texture2D image
    {
        get { return _image; }
        set { _image = value; }
    }
    public bool isFavorite
    {
        get { return _isFavorite; }
        set { _isFavorite = value; }
    }

    #endregion

    /// <summary>
    /// Builds a new syvelinAccount on each call. username goes to user, and the image colour and
    /// text colour go to color and colorName, both through syvelinMathUtility.ColorToHex. The
    /// picture is re-encoded with Texture2D.EncodeToPNG, giving a new byte array each time, and a
    /// missing picture gives a null image.
    /// </summary>
    public syvelinAccount ConvertTo_syvelinAccount()
    {
        syvelinAccount account = new syvelinAccount();
        account.name = _name;
        account.host = _host;
        account.password = _password;
        account.user = _username;
        account.color = syvelinMathUtility.ColorToHex(_imageColor);
        account.colorName = syvelinMathUtility.ColorToHex(_textColor);
        if (_image != null)
        {
            account.image = _image.EncodeToPNG();
        }
        else
        {
            account.image = null;
        }
        account.isFavorite = _isFavorite;

        return account;
    }
}
