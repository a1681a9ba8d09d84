using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The gem balance: the install credit, spending, saving and the animated counter.
/// </summary>
public class GemsTests : Scene {
	/// <summary>
	/// One frame lets the manager load or credit the balance.
	/// </summary>
	static void StartDiamonds() {
		new GameObject("Diamonds").AddComponent<DiamondManager>();
		Host.Step();
	}

	[Fact]
	public void NewInstallIsCreditedOnceAndEveryChangeIsSaved() {
		StartDiamonds();
		// A new install is credited 1500 gems.
		Assert.Equal(1500, DiamondManager.amount);
		DiamondManager.Spend(1500);
		DiamondManager.Award(20);

		// The reset keeps saved data, so the restart reads 20 rather than crediting 1500 again.
		Host.Reset(dataPath);
		StartDiamonds();
		Assert.Equal(20, DiamondManager.amount);
	}

	[Fact]
	public void SpendAboveTheBalanceIsRefusedAndLogged() {
		StartDiamonds();
		// One gem over the balance is refused whole, leaving 1500.
		DiamondManager.Spend(1501);
		Assert.Equal(1500, DiamondManager.amount);
		Assert.Contains("Tried to spend 1501, but I only have 1500", Log);
	}

	[Fact]
	public void ShownGemsCountTowardTheBalanceWhileTheDiamondSpins() {
		StartDiamonds();
		var go = Inactive("Gems");
		var label = go.AddComponent<UILabel>();
		var display = go.AddComponent<DisplayCurrency>();
		display.tween = new GameObject("Diamond").AddComponent<TweenRotation>();
		display.tween.enabled = false;
		display.particles = new GameObject("Particles");
		go.SetActive(true);

		PlayInRealTime(1.5);
		int shown = int.Parse(label.text);
		Assert.InRange(shown, 1, 1499);
		Assert.True(display.tween.enabled && display.particles.activeSelf);

		PlayInRealTime(2.5);
		Assert.Equal("1500", label.text);
		Assert.False(display.tween.enabled || display.particles.activeSelf);
	}

	/// <summary>The count follows the clock, so these frames take their time.</summary>
	static void PlayInRealTime(double seconds) {
		float start = Time.unscaledTime;
		for (var clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < seconds;) {
			Thread.Sleep(20);
			Host.Step((float)(clock.Elapsed.TotalSeconds - Time.unscaledTime + start));
		}
	}
}
