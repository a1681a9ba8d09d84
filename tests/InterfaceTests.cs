using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class InterfaceTests : Scene {
	[Fact]
	public void MouseMovesAreSmoothedAndAcceleratedPastTheThreshold() {
		// The step sets the frame time the smoother reads.
		Host.Step(1f / 60);
		var smoother = new MouseSmoother();
		smoother.Reset();
		Assert.Equal(0.2f * 5 / 1.998046875f, smoother.UpdateMouseLook(new Vector2(0.2f, 0)).x, 3);
		for (int i = 0; i < 20; i++) smoother.UpdateMouseLook(new Vector2(1, 0));
		// Twenty moves of 1 fill the smoothing history, so the result is the move times 5 plus 1
		// of acceleration.
		Assert.Equal(1 * (5 + 1f), smoother.UpdateMouseLook(new Vector2(1, 0)).x, 3);

		var direct = new MouseSmoother2();
		// The expected 0.25 is 0.1 halved for a frame half of 1/60 long, times 5.
		Assert.Equal(0.05f * 5, direct.UpdateMouseLook(new Vector2(0.1f, 0), 1f / 120).x, 4);
		Assert.Equal(0.5f * 5.5f, direct.UpdateMouseLook(new Vector2(0.5f, 0), 1f / 60).x, 4);
	}

	[Fact]
	public void StandaloneDisablesTheListedScriptsAndCollidersThenTheSwitchGoes() {
		var go = Inactive("Switch");
		var script = go.AddComponent<HUDQuickAccess>();
		var box = go.AddComponent<BoxCollider>();
		var disabler = go.AddComponent<ScriptDisabler>();
		disabler.platforms = new[] { ScriptDisabler.Platform.Mobile, ScriptDisabler.Platform.Standalone };
		disabler.scripts = new MonoBehaviour[] { script };
		disabler.colliders = new[] { box };
		go.SetActive(true);
		Host.Step();
		Assert.False(script.enabled || box.enabled);
		// The disabler removes itself after acting; a destroyed component compares equal to null.
		Assert.True(disabler == null);
	}

	[Fact]
	public void NotIAPEnablesTheListedScriptsAndMobileLeavesThem() {
		var scripts = new[] { ScriptEnabler.Platform.NotIAP, ScriptEnabler.Platform.Mobile }.Select(platform => {
			var go = Inactive("Switch");
			var script = go.AddComponent<HUDQuickAccess>();
			script.enabled = false;
			var enabler = go.AddComponent<ScriptEnabler>();
			enabler.platforms = new[] { platform };
			enabler.scripts = new MonoBehaviour[] { script };
			go.SetActive(true);
			return script;
		}).ToList();
		Host.Step();
		Assert.True(scripts[0].enabled);
		Assert.False(scripts[1].enabled);
	}

	[Fact]
	public void ButtonHintsFollowTheQuickAccessState() {
		var hud = new GameObject("HUD").AddComponent<HUDQuickAccess>();
		hud.imageA = new GameObject("A");
		hud.imageSelect = new GameObject("Select");
		hud.enabled = false;
		// The hints follow enabled at once, without waiting for a frame.
		Assert.False(hud.imageA.activeSelf || hud.imageSelect.activeSelf);
		hud.enabled = true;
		Assert.True(hud.imageA.activeSelf && hud.imageSelect.activeSelf);
	}

	class CountingPanel : UIDraggablePanel {
		public int updates;
		/// <summary>
		/// Only recalculating calls are counted.
		/// </summary>
		public override void UpdateScrollbars(bool recalculateBounds) { if (recalculateBounds) updates++; }
	}

	[Fact]
	public void ScrollbarsAreRecalculatedAtTheEndOfTheFrameTheListIsEnabled() {
		var go = Inactive("List");
		var panel = go.AddComponent<CountingPanel>();
		go.AddComponent<ResetScrollBar>().mDrag = panel;
		go.SetActive(true);
		// Nothing happens on enable; the recalculation waits for the end of the frame.
		Assert.Equal(0, panel.updates);
		Host.Step();
		Assert.Equal(1, panel.updates);
	}

	[Fact]
	public void DragsReachTheCameraFoundInTheParentsWhileEnabled() {
		var camera = new GameObject("UI Camera").AddComponent<UIDraggableCamera>();
		camera.scrollWheelFactor = 1;
		var button = new GameObject("Button");
		button.transform.parent = camera.transform;
		var drag = button.AddComponent<UIDragCamera>();
		button.SendMessage("OnPress", true);
		button.SendMessage("OnDrag", new Vector2(2, 3));
		// The camera moves opposite to the drag.
		Assert.Equal(new Vector3(-2, -3, 0), camera.transform.localPosition);
		drag.enabled = false;
		button.SendMessage("OnScroll", 1f);
		// While disabled, scrolls no longer reach the camera.
		Assert.Equal(new Vector3(-2, -3, 0), camera.transform.localPosition);
	}

	[Fact]
	public void PanelContentsPassPressDragAndScrollToTheirPanel() {
		var panel = new GameObject("Panel").AddComponent<UIPanel>();
		var item = Inactive("Item");
		var contents = item.AddComponent<UIDragPanelContents>();
		// The private field is set by name; renaming it makes GetField return null and this line
		// throw.
		typeof(UIDragPanelContents).GetField("panel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(contents, panel);
		item.SetActive(true);
		var draggable = panel.GetComponent<UIDraggablePanel>();
		Assert.Same(draggable, contents.draggablePanel);
		draggable.scrollWheelFactor = 10;
		UICamera.currentTouch = new UICamera.MouseOrTouch { delta = new Vector2(0, 4) };
		item.SendMessage("OnPress", true);
		item.SendMessage("OnDrag", new Vector2(0, 4));
		item.SendMessage("OnScroll", 0.5f);
		// 4 from the drag plus 0.5 × 10 from the scroll is 9.
		Assert.Equal(new Vector3(0, 9, 0), panel.transform.localPosition);
	}

	[Fact]
	public void TheSeedFieldIsFilledWithAFreshKeyOfAnyLettersAndDigitsWhenEnabled() {
		var go = Inactive("Seed");
		var seed = go.AddComponent<UIInputSeed>();
		seed.label = go.AddComponent<UILabel>();
		go.SetActive(true);
		string first = seed.label.text;
		var seen = new HashSet<char>(first);
		for (int i = 0; i < 300; i++) {
			seed.enabled = false;
			seed.enabled = true;
			Assert.Matches("^[a-zA-Z0-9]{15}$", seed.label.text);
			seen.UnionWith(seed.label.text);
		}
		// 300 fresh keys of 15 characters show all 62 letters and digits.
		Assert.Equal(62, seen.Count);
		Assert.NotEqual(first, seed.label.text);
	}

	[Fact]
	public void TheMaterialEasesToABrightHuePickedAfterEachDrawnWait() {
		var hue = new GameObject("Crystal").AddComponent<RandomMaterialHue>();
		hue.material = new Material();
		// With min equal to max each wait is exactly 10 seconds, so 30 seconds make three picks.
		hue.ColorChangeTime = new MinMaxRange { min = 10, max = 10 };
		Host.Run(30);
		Assert.Equal(3, Regex.Matches(Log, "Current selected channel").Count);
		var c = hue.material.GetColor("_Color");
		var channels = new[] { c.r, c.g, c.b }.OrderBy(v => v).ToArray();
		// A bright hue: the lowest channel sits at 140/255 and the highest at 1.
		Assert.Equal(140 / 255f, channels[0], 3);
		Assert.Equal(1, channels[2], 3);
	}
}
