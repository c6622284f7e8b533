public interface syvelinIEdenSceneController
{
	bool autoConnect { get; set; }
	syvelinIEdenClientController client { get; }
	syvelinIGui3dLogin2Controller login { get; }
}
