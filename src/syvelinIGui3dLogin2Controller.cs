public delegate void syvelinLogin2OnCallback(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item);
public delegate void syvelinLogin2OnChangedCallback(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item, syvelinLogin2ItemProperties oldProperties);

public interface syvelinIGui3dLogin2Controller : syvelinIGui3dBaseController
{
	syvelinIGui3dLogin2ItemController AddLogin(syvelinLogin2ItemProperties itemProperties);
	void SetLoginFavorite(syvelinIGui3dLogin2ItemController oItem);
	syvelinIGui3dLogin2ItemController currentLogin { get; }
	syvelinLogin2OnCallback onAddCallback { get; set; }
	syvelinLogin2OnChangedCallback onChangedCallback { get; set; }
	syvelinLogin2OnCallback onFavoriteCallback { get; set; }
	syvelinLogin2OnCallback onRemoveCallback { get; set; }
	syvelinLogin2OnCallback onStartLoginCallback { get; set; }
	syvelinLogin2OnCallback onStopLoginCallback { get; set; }
	syvelinIGui3dLogin2ItemViewController sharedItemView { get; }
	void SetTitleBarMode(ELogin2TitelBarMode eMode);
	syvelinIGui3dBarController titleBar { get; }
}
