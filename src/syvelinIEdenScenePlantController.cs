using syvelin.Eden;

public interface syvelinIEdenScenePlantController
{
	void StartBuild(syvelinIEdenClientController client, string strDbPath, string strUser);
	void DispatchData(IFrame iFrame);
	void RefreshValues();
	void SetStateMode(string strMode);
	syvelinEdenScenePlantController.PtrOnStartBuildCallback onStartBuildCallback { get; set; }
	syvelinEdenScenePlantController.PtrOnEndBuildCallback onEndBuildCallback { get; set; }
	syvelinEdenScenePlantController.PtrOnLogoutCallback onLogoutCallback { get; set; }
}
