using syvelin.Eden;

public delegate void PtrEdenClientControllerOnResolveIP(syvelinIEdenClientController sender, string ip);

public interface syvelinIEdenClientController
{
	DriverEve driver { get; }
	syvelinIGui3dButtonController view { get; }
	string beginAddress { get; set; }
	string logPrefix { get; set; }
	void LoginStart(string strHost = "demo.example", ushort usPort = 18000, string strUserName = "demo", string strPassword = "<password>", string strName = "");
	void LoginStop();
}
