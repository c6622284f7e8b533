/// <summary>
/// The gui3d views that the item controllers of syvelinGui3dItemController.cs and syvelinInterfaces.cs
/// hand on (iGui3dController); nothing calls a member of them.
/// </summary>
public interface syvelinIGui3dContainerController {
}
public interface syvelinIGui3dClothController {
}
public interface syvelinIGui3dTooltipController {
}
public interface syvelinIGui3dTextEditorController {
}
public interface syvelinIGui3dModelEditorController {
}
public interface syvelinIGui3dModeEditorController {
}
