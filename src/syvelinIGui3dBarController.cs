public interface syvelinIGui3dBarController : syvelinIGui3dBaseController
{
	syvelinIGui3dButtonController center { get; }
	syvelinIGui3dButtonController left { get; }
	syvelinIGui3dButtonController right { get; }
}
