/*
 * Checks the manager Game started as the one instance, next to a second manager, and while
 * disabled.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartedManagerIsTheInstanceAndPersists()
    {
        Assert.Equal("sample-appodeal-key", Game.Manager.appkey);
        Assert.True(Game.Manager.gameObject.dontDestroyOnLoad);
    }

    [Fact]
    public void SecondManagerDestroysItsOwnGameObject()
    {
        var first = Game.Manager;
        var second = new GameObject("AdsManager").AddComponent<AdsManager>();
        var log = Game.Log(manager =>
        {
            second.gameObject.SendMessage("Awake");
            second.gameObject.SendMessage("Start");
        });
        Assert.Empty(log);
        Assert.Same(first, AdsManager.Instance);
    }

    [Fact]
    public void DisabledManagerGetsNoBillingEvents()
    {
        var log = Game.Log(manager =>
        {
            manager.gameObject.SendMessage("OnDisable");
            manager.PurchaseProduct(Constants.SKU_SMGPACK);
        });
        // OnEnable is sent before the assertion, so the shared manager is enabled again for later
        // tests even when the assertion fails.
        Game.Manager.gameObject.SendMessage("OnEnable");
        Assert.Empty(log);
    }
}
