public interface syvelinIGui3dLoginController : syvelinIGui3dBaseController
{
    syvelinIGui3dTextController textName { get; }
    syvelinIGui3dTextController textHost { get; }
    syvelinIGui3dTextController textUser { get; }
    syvelinIGui3dTextController textPassword { get; }
    syvelinIGui3dButtonController btnCancel { get; }
    syvelinIGui3dButtonController btnOk { get; }
    syvelinIGui3dButtonController btnPrev { get; }
    syvelinIGui3dButtonController btnNext { get; }
    syvelinLoginOnCreateLoginCallback onCreateLoginCallback { get; set; }
    syvelinLoginOnDeleteLoginCallback onDeleteLoginCallback { get; set; }
    syvelinLoginOnLostFocus onLostFocusCallback { get; set; }
    syvelinLoginOnNextCallback onNextCallback { get; set; }
    syvelinLoginOnOkCallback onOkCallback { get; set; }
    syvelinLoginOnPrevCallback onPrevCallback { get; set; }
}
