/*
 * Declares the controller contract for a row-style button built on the shared base row, with the
 * same hide, disable, callback and interaction members as the other rows here.
 */
#region using
using UnityEngine.UI;
using UnityEngine;
using System.Security.Cryptography;
using System.Security;
using System.Xml.Serialization;
#endregion

public interface syvelinIGui3dEveSafeButtonProController : syvelinIGui3dBaseController {
	syvelinGui3dEveRowProController baseItemRow { get; }


	syvelinIGui3dItem  item { get; }
	syvelinIGui3dMeshText  text { get; }

	float zHeight { get; }
	bool isFeedbackBarVisible { get; set; }
	bool isArrowSubMenuVisible { get; set; }


	syvelinGui3dEveRowProEvent onClickedCallback { get; set; }
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }

	bool IsHide { get; set; }
	bool IsDisable { get; set; }

	void DisableAllInteraction ( bool value );
}

