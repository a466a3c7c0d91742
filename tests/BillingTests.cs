using OnePF;
using Xunit;

public class BillingTests
{
    [Fact]
    public void UnpaidPurchaseDeliversNothing()
    {
        var log = Game.Log(manager => manager.PurchaseProduct(Constants.SKU_SMGPACK));
        Assert.Equal(new[] { "purchaseFailedEvent: unpaid: the store took no payment for smg_pack" }, log);
    }

    [Fact]
    public void PaidPurchaseIsDeliveredAndConsumedUntilAQueryDropsIt()
    {
        // OpenIAB.paid is static, so the finally turns it off again for the tests that expect
        // unpaid failures.
        OpenIAB.paid = true;
        try
        {
            var log = Game.Log(manager =>
            {
                manager.PurchaseProduct(Constants.SKU_AK47PACK);
                manager.ConsumeProduct(Constants.SKU_AK47PACK);
                manager.QueryInventory(Constants.SKU_AK47PACK);
            });
            Assert.Contains("OnPurchaseSucceedCallBack: ak47_pack", log);
            Assert.Contains("consumePurchaseSucceededEvent: ak47_pack", log);
            Assert.Empty(Game.Log(manager => manager.ConsumeProduct(Constants.SKU_AK47PACK)));
        }
        finally
        {
            OpenIAB.paid = false;
        }
    }

    [Fact]
    public void ConsumingASkuNotHeldDoesNothing()
    {
        Assert.Empty(Game.Log(manager => manager.ConsumeProduct(Constants.SKU_M4PACK)));
    }

    [Fact]
    public void SkuPriceIsTheStoresPriceAtStart()
    {
        Assert.Equal("$1.99", Game.Manager.GetSkuPrice(Constants.SKU_SMGPACK));
        Assert.Equal("$2.99", Game.Manager.GetSkuPrice(Constants.SKU_AK47PACK));
        Assert.Equal("$3.99", Game.Manager.GetSkuPrice(Constants.SKU_M4PACK));
        // Game lists store prices for three packs only, yet the cash pack is still expected at
        // $0.99.
        Assert.Equal("$0.99", Game.Manager.GetSkuPrice(Constants.SKU_CASHPACK4));
    }
}
