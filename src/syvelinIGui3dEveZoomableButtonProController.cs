using UnityEngine;
using System.Collections.Generic;

public interface syvelinIGui3dEveZoomableButtonProController : syvelinIGui3dBaseController
{
	/// <summary>Whether the content can be moved and zoomed by the pointer.</summary>
	bool isZoomableAreaGesturable { get; set; }
	/// <summary>The image drawn under the children, zoomed with them.</summary>
	Texture2D backgroundImage { get; set; }
	/// <summary>Whether the children's positions and sizes are fractions of the area.</summary>
	bool IsMapComponents { get; set; }
	/// <summary>The children.</summary>
	List<syvelinIGui3dBaseController> allItems { get; }

	void addChildren(syvelinIGui3dBaseController item, Vector3 position, Vector2 size);
	void removeAllComponents();
}
