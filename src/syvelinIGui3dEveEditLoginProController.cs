using UnityEngine;

/// <summary>
/// The found Eve is passed as a plain string, and the sender is not included.
/// </summary>
public delegate void syvelinIGui3dEveEditLoginProAutoSearchEvent(string foundEve);
public interface syvelinIGui3dEveEditLoginProController : syvelinIGui3dBaseController
{
    /// <summary>
	/// aggiunge un oggetto di tipo edit nell'apposita sezione
	/// </summary>
	/// <param name="item">controller da aggiungere</param>
    void AddEditRow(syvelinIGui3dBaseController item);

    syvelinIGui3dListProController list { get; }

    syvelinIGui3dEveEditLoginProAutoSearchEvent onFoundNewEve { get; set; }
}
