public delegate void syvelinGui3dNumericPadProNumberEvent(syvelinIGui3dNumericPadProController sender);

public interface syvelinIGui3dNumericPadProController : syvelinIGui3dBaseController
{
	int lastNumber { get; }
	syvelinGui3dNumericPadProNumberEvent onNumberCallback { get; set; }
}
