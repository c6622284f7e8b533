using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Eden.Tests
{
	public class GuiHost : MonoBehaviour { }

	/// A scene after syvelin.Unity.Gui.System.Init, whose widgets are picked through the stand-in's
	/// mouse at their screen position.
	public abstract class GuiScene : Scene
	{
		protected const float FRAME = 1f / 60f;

		/// init false: the start class of the test initialises the GUI itself, as in its process.
		protected GuiScene(syvelinEGui3dSkinPro eSkin = syvelinEGui3dSkinPro.Eve, bool init = true)
		{
			if (!init)
				return;
			GuiHost host = new GameObject("host").AddComponent<GuiHost>();
			syvelin.Unity.Gui.System.Init(host, 60, false, eSkin, 0);
			PlayerLoop.Step(FRAME);
		}

		/// Frames in real time until the condition holds or 10 s have passed.
		protected static bool until(System.Func<bool> condition)
		{
			System.Diagnostics.Stopwatch w = System.Diagnostics.Stopwatch.StartNew();
			while (!condition() && w.Elapsed.TotalSeconds < 10)
			{
				PlayerLoop.Step(FRAME);
				System.Threading.Thread.Sleep(5);
			}
			return condition();
		}

		protected static void place(syvelinIGui3dItem item, float w, float h)
		{
			item.size = new Vector3(w, h, 0f);
			item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		}

		protected static Vector2 screen(syvelinIGui3dItem item, float fx = 0.5f, float fy = 0.5f)
		{
			return screen(item.gameObject, fx, fy);
		}

		protected static Vector2 screen(GameObject go, float fx = 0.5f, float fy = 0.5f)
		{
			Bounds b = go.GetComponent<BoxCollider>().bounds;
			Vector3 p = new Vector3(Mathf.Lerp(b.min.x, b.max.x, fx), Mathf.Lerp(b.min.y, b.max.y, fy), b.center.z);
			return syvelin.Unity.Gui.System.mainCamera.camera.WorldToScreenPoint(p);
		}

		protected static void frames(float seconds)
		{
			PlayerLoop.Run(seconds, FRAME);
		}

		protected static void down(Vector2 p) { Input.PostMouseMove(p.x, p.y); Input.PostMouseDown(p.x, p.y); frames(0.05f); }
		protected static void move(Vector2 p) { Input.PostMouseMove(p.x, p.y); frames(0.05f); }
		protected static void up(Vector2 p) { Input.PostMouseMove(p.x, p.y); Input.PostMouseUp(p.x, p.y); frames(0.05f); }
		protected static void tap(syvelinIGui3dItem item) { tap(item.gameObject); }
		protected static void tap(GameObject go) { down(screen(go)); up(screen(go)); }

		/// The object of that name under root.
		protected static GameObject child(syvelinIGui3dBaseController root, string name)
		{
			foreach (GameObject go in PlayerLoop.Hierarchy())
				if (go.name == name && go.transform.IsChildOf(root.item.transform))
					return go;
			throw new System.Exception("no " + name);
		}
	}

	/// The widgets of syvelinGui3dSystem, picked at their screen position.
	public class PickingTests : GuiScene
	{
		[Fact]
		public void ATapOnAButtonClicksItAndATapOutsideClicksNothing()
		{
			syvelinIGui3dButtonController button = syvelinGui3dSystem.Create3dButton().syvelinController;
			place(button.item, 0.5f, 0.2f);
			int clicks = 0;
			button.onClickedCallback += sender => clicks++;

			Vector2 outside = new Vector2(5f, 5f);
			down(outside);
			up(outside);
			Assert.Equal(0, clicks);

			tap(button.item);
			Assert.Equal(1, clicks);
		}

		[Fact]
		public void AButtonsBoxSelectsTheButtonTappedWithItsIndex()
		{
			syvelinIGui3dButtonsBoxController box = syvelinGui3dSystem.Create3dButtonsBox().syvelinController;
			syvelinIGui3dButtonController[] buttons = new syvelinIGui3dButtonController[3];
			for (int i = 0; i < 3; i++)
				buttons[i] = box.CreateButton();
			box.buttonSize = 0.2f;
			place(box.item, box.bestFitSize.x, box.bestFitSize.y);
			box.Update();
			int selected = -1;
			box.onSelectCallback += (btn, id) => selected = id;

			syvelinIGui3dButtonController third = buttons[2];
			tap(third.item);

			Assert.Equal(2, selected);
		}

		[Fact]
		public void DraggingTheSliderToItsRightEndGivesItsMaximum()
		{
			syvelinIGui3dSliderController slider = syvelinGui3dSystem.Create3dSlider().syvelinController;
			place(slider.item, 1f, 0.15f);
			slider.min = 0f;
			slider.max = 50f;
			slider.value = 10f;
			slider.Update();
			float changed = -1f;
			slider.onChangedCallback += v => changed = v;

			down(screen(slider.slider));
			move(screen(slider.item, 0.75f));
			move(screen(slider.item, 1.2f));
			up(screen(slider.item, 1.2f));

			Assert.Equal(50f, changed);
			Assert.Equal(50f, slider.value);
		}

		[Fact]
		public void ALongPressIsALongDownAndNotAClick()
		{
			syvelinIGui3dButtonProController button = syvelin.Unity.Gui.System.CreateButton();
			place(button.item, 0.5f, 0.2f);
			button.longDown = true;
			int clicks = 0, longDowns = 0;
			button.onClickedCallback += sender => clicks++;
			button.onLongDownCallback += sender => longDowns++;

			down(screen(button.item));
			frames(1.0f);
			up(screen(button.item));

			Assert.Equal(1, longDowns);
			Assert.Equal(0, clicks);
		}

		[Fact]
		public void APressDraggedOffTheItemIsALostClick()
		{
			syvelinIGui3dButtonProController button = syvelin.Unity.Gui.System.CreateButton();
			place(button.item, 0.5f, 0.2f);
			int clicks = 0, lost = 0;
			button.onClickedCallback += sender => clicks++;
			button.onLostClickCallback += sender => lost++;

			down(screen(button.item));
			move(screen(button.item, 3f, 3f));
			up(screen(button.item, 3f, 3f));

			Assert.Equal(0, clicks);
			Assert.Equal(1, lost);
		}

		[Fact]
		public void AnItemOfAListSeenThroughItsViewportCameraIsPickedBeforeTheListBehindIt()
		{
			syvelinIGui3dButtonController holder = syvelinGui3dSystem.Create3dButton().syvelinController;
			place(holder.item, 0.2f, 0.2f);
			syvelinIGui3dMenuProController menu = syvelin.Unity.Factory.CreateMenu(holder.item.transform, true);
			menu.horizontal = false;
			foreach (string name in new[] { "one", "two" })
			{
				syvelinIGui3dButtonProController b = syvelinGui3dSystem.Create3dButtonPro().syvelinController;
				b.item.name = name;
				b.item.size = new Vector3(1f, 0.25f);
				menu.AddItem(b);
			}
			menu.CreateViewPort();
			menu.item.size = new Vector3(1f, 1f);
			menu.Update();
			string selected = null;
			menu.onSelectionChangedCallback += (sender, item, lost) => selected = item == null ? null : item.item.name;
			frames(0.1f);

			tap(child(menu, "two"));

			Assert.Equal("two", selected);
		}

		/// With isArabic the mesh shows the text as ArabicFixer shapes it, without it the text as given.
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void TheMeshTextIsShapedOnlyForArabic(bool arabic)
		{
			const string input = "\u0644\u0627 1";
			syvelinGui3dMeshText text = new syvelinGui3dMeshText();
			text.Init();
			syvelinGui3dMeshText.isArabic = arabic;
			try
			{
				text.text = input;
				text.Update();
				Assert.Equal(arabic ? ArabicSupport.ArabicFixer.Fix(input, true, false) : input, text.gameObject.GetComponent<TextMesh>().text);
			}
			finally
			{
				syvelinGui3dMeshText.isArabic = false;
			}
		}
	}
}
