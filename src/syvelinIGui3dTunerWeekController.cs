public interface syvelinIGui3dTunerWeekController : syvelinIGui3dBaseController
{
	void SelectToday();
	void SetData(float[] hoursWeek);
	void SetParameters(float min, float max, float step, string suffix, syvelinSliderFormatInfoCallback onFormatCallBack = null);
	syvelinIGui3dButtonController btnCopy { get; }
	syvelinIGui3dButtonController btnEdit { get; }
	syvelinIGui3dButtonController btnOff { get; }
	syvelinIGui3dButtonController btnOn { get; }
	syvelinIGui3dButtonController btnPaste { get; }
	bool edit { get; set; }
	float[] hoursWeekValues { get; }
	bool manual { get; set; }
	syvelinTunerWeekOnModeChangeCallback onModeChangeCallback { get; set; }
}
