public interface syvelinIEdenParameterController
{
	uint uid { get; set; }
	string tag { get; set; }
	syvelinIEdenClientController edenDriver { get; set; }
	bool withoutCache { get; set; }
	syvelinEdenParameterController.PtrOnData onDataCallback { get; set; }
}
