using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Eden.Tests
{
	/// The Pro widgets that msFactory creates, used by taps on their keys.
	public class ProWidgetTests : GuiScene
	{
		static void tapKey(syvelinIGui3dBaseController pad, string id)
		{
			syvelinGui3dEveButtonPresetPro key = PlayerLoop.Components<syvelinGui3dEveButtonPresetPro>()
				.First(k => k.syvelinController.ID == id && k.transform.IsChildOf(pad.item.transform));
			tap(key.syvelinController.item);
		}

		[Fact]
		public void ThePinPadAcceptsTheRightPinAndRefusesAWrongOne()
		{
			syvelinIGui3dEvePinButtonMatrixProController pin = msFactory.CreatePin("pin");
			pin.setPin(msUtility.CalculateMD5Hash("2580"));
			int saves = 0, correct = 0;
			pin.onSavePressed += sender => saves++;
			pin.onCorrectInsertPin += sender => correct++;

			foreach (string k in new[] { "2", "5", "8", "1", "save" })
				tapKey(pin, k);
			Assert.Equal(1, saves);
			Assert.Equal(0, correct);

			foreach (string k in new[] { "delete", "2", "5", "8", "0", "9", "save" })
				tapKey(pin, k);
			Assert.Equal(2, saves);
			Assert.Equal(1, correct);
			Assert.Equal(msUtility.CalculateMD5Hash("2580"), pin.getPin());
		}

		[Fact]
		public void TheNumericPadComposesADecimalValueAndErasesWithC()
		{
			syvelinIGui3dEveNumericPadProController pad = msFactory.CreateEveNumericPad("pad");

			foreach (string k in new[] { "1", "2", ".", "5", "C", "7" })
				tapKey(pad, k);

			bool correct;
			Assert.Equal(12.7, pad.GetValue(out correct), 6);
			Assert.True(correct);
		}

		[Fact]
		public void TheNumericPadReadsBackTheValueItShowsInTheUsersLocale()
		{
			syvelinGui3dMeshText.locale = "it-IT";
			try
			{
				syvelinIGui3dEveNumericPadProController pad = msFactory.CreateEveNumericPad("pad");
				pad.SetText(21.5);

				bool correct;
				Assert.Equal(21.5, pad.GetValue(out correct), 6);
				Assert.True(correct);
			}
			finally
			{
				syvelinGui3dMeshText.locale = "en-US";
			}
		}

		[Fact]
		public void TheDaysPickerMaskAddsDaysOrKeepsOneAsSet()
		{
			syvelinIGui3dDaysProController days = syvelin.Unity.Gui.System.CreateDays();
			place(days.item, 1.4f, 0.2f);
			days.toggle = true;
			days.Update();

			tap(days.days[0].item);
			tap(days.days[2].item);
			Assert.Equal(1 | 4, days.maskDays);

			days.multiSelection = false;
			tap(days.days[6].item);
			Assert.Equal(64, days.maskDays);

			days.alwaysOneSelected = true;
			tap(days.days[6].item);
			Assert.Equal(64, days.maskDays);
		}
	}
}
