/*
 * Tests both purchase handlers for persistence across instances. It also tests how Helpers reacts
 * to a declined payment and to a purchase recorded before start.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PurchaseTests : EngineTest
{
    public static TheoryData<string> Handlers => new TheoryData<string> { "binary", "playerprefs" };

    private static IPurchasesHandler NewHandler(string kind)
    {
        // Any kind other than binary gets the PlayerPrefs handler.
        return kind == "binary" ? new BinaryPurchasesHandler() : new PlayerPrefsPurchasesHandler();
    }

    [Theory]
    [MemberData(nameof(Handlers))]
    public void EachHandlerKeepsPurchasesForALaterStart(string kind)
    {
        IPurchasesHandler handler = NewHandler(kind);
        handler.saveAllPurchases(new List<string> { "premium", "stickers" });
        handler.savePurchase("fonts");

        // A fresh handler shares no fields with the first, so these reads come from what was
        // saved. The binary one also keeps the order of saving.
        IPurchasesHandler later = NewHandler(kind);
        Assert.True(later.isPurchased("premium"));
        Assert.True(later.isPurchased("stickers"));
        Assert.True(later.isPurchased("fonts"));
        Assert.False(later.isPurchased("backgrounds"));
        if (kind == "binary")
            Assert.Equal(new[] { "premium", "stickers", "fonts" }, later.loadAllPurchases());
    }

    [Fact]
    public void ADeclinedPurchaseChangesNothing()
    {
        Helpers helpers = new GameObject("Helpers").AddComponent<Helpers>();
        bool done = false;
        helpers.onPurchaseDone += () => done = true;

        // The payment is declined: the failure is logged, onPurchaseDone never fires, the lock
        // stays on and nothing is recorded.
        helpers.PurchasePremium();

        Assert.Contains("Purchase failed: PaymentDeclined", log);
        Assert.False(done);
        Assert.True(ConfigAndCache.locked);
        Assert.False(new BinaryPurchasesHandler().isPurchased(Purchaser.PREMIUM));
    }

    [Fact]
    public void AtStartTheLockFollowsTheRecordedPurchase()
    {
        new GameObject("Helpers").AddComponent<Helpers>();
        Assert.True(ConfigAndCache.locked);

        // Recording the purchase directly, then creating Helpers again, turns the lock off.
        new BinaryPurchasesHandler().savePurchase(Purchaser.PREMIUM);
        new GameObject("Helpers").AddComponent<Helpers>();
        Assert.False(ConfigAndCache.locked);
    }
}
