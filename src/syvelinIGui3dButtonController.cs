using UnityEngine;

public delegate void syvelinButtonOnClickedCallback(syvelinIGui3dButtonController sender);
public delegate void syvelinButtonOnDownCallback(syvelinIGui3dButtonController sender);
public delegate void syvelinButtonOnLostCallback(syvelinIGui3dButtonController sender);
public delegate void syvelinButtonOnUpCallback(syvelinIGui3dButtonController sender);

public interface syvelinIGui3dButtonController : syvelinIGui3dBaseController
{
	syvelinButtonOnClickedCallback onClickedCallback { get; set; }
	syvelinButtonOnDownCallback onDownCallback { get; set; }
	syvelinButtonOnUpCallback onUpCallback { get; set; }
	bool selected { get; set; }
	Texture2D texture { get; set; }
	Texture2D textureSelected { get; set; }
}
