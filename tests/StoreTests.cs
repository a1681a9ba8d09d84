using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : Scene {
	[Fact]
	public void BuyCompletesNothingAndBackClosesTheWindowFailingOnce() {
		var window = Inactive("Buy window");
		var go = Inactive("IAP");
		var iap = go.AddComponent<IAP>();
		iap.tapjoyBuyWindow = go.AddComponent<UIButtonTween>();
		iap.tapjoyBuyWindow.tweenTarget = window;
		iap.tapjoyCloseWindow = go.AddComponent<UIButtonTween>();
		iap.tapjoyCloseWindow.tweenTarget = window;
		iap.tapjoyCloseWindow.playDirection = UIButtonTween.Direction.Reverse;
		go.SetActive(true);
		// Lets the IAP component start before Purchase is called.
		Host.Step();

		bool bought = false;
		int failures = 0;
		IAP.Purchase("gems", () => bought = true, () => failures++);
		Assert.True(window.activeSelf);
		// Buying completes nothing; the first Back closes the window and reports one failure, the
		// second reports none.
		iap.OnBuy();
		iap.OnBack();
		iap.OnBack();
		Assert.False(window.activeSelf);
		Assert.False(bought);
		Assert.Equal(1, failures);
	}

	[Fact]
	public void IfIAPRemovesItsObject() {
		var go = new GameObject("Store only");
		go.AddComponent<IfIAP>();
		Host.Step();
		// Unity's == is true for a destroyed object, which Assert.Null would not see.
		Assert.True(go == null);
	}

	[Fact]
	public void UpgradeProductIsReadWithItsSkuAsAnAttribute() {
		var xml = "<UpgradeProduct sku=\"creative\"><price><int>3</int></price><title>Creative</title></UpgradeProduct>";
		var product = (UpgradeProduct)new XmlSerializer(typeof(UpgradeProduct)).Deserialize(new StringReader(xml));
		Assert.Equal("creative", product.sku);
		Assert.Equal(new[] { 3 }, product.price);
	}

	[Fact]
	public void TheSharedModuleReturnsTheExtensionBoundToItsTypeAndThrowsForAnUnboundOne() {
		var module = UniversalPurchasingModule.Instance();
		// Instance hands back the same module on every call.
		Assert.Same(module, UniversalPurchasingModule.Instance());
		module.Configure();
		var steam = new SteamStoreExtension();
		module.extensions.BindExtension<ISteamStoreExtension>(steam);
		Assert.Same(steam, module.extensions.GetExtension<ISteamStoreExtension>());
		Assert.Throws<KeyNotFoundException>(() => module.extensions.GetExtension<IStoreExtension>());
	}
}
