using UnityEngine;

public delegate void syvelinGui3dEveLoginRowFavoriteProEvent(syvelinIGui3dEveLoginRowProController sender, bool value);
public delegate void syvelinGui3dEveLoginRowProEvent(syvelinIGui3dEveLoginRowProController sender);

public interface syvelinIGui3dEveLoginRowProController : syvelinIGui3dBaseController
{
    void setData(string name, string ip, string username, string password, Texture2D image, Color32 nameColor, Color32 imageColor, bool isFavourite);

    /// <summary>
    ///E' una funzione che fa in modo che la riga si cancelli via con una animazione, raccoglie i dati e li manda alla classe
    /// </summary>
    void Hide();

    syvelinGui3dEveLoginRowProEvent onShowAnimation { get; set; }
    syvelinGui3dEveLoginRowProEvent onHideAnimation { get; set; }
    syvelinGui3dEveLoginRowProEvent onEditClicked { get; set; }
    syvelinGui3dEveLoginRowFavoriteProEvent onFavoriteClick { get; set; }
    syvelinGui3dEveLoginRowProEvent onLogin { get; set; }

    string ID { get; }

    LoginDataModel data { get; }

}
