using UnityEngine;
using Xunit;

public class WalletTests : Fresh
{
    [Fact]
    public void Spent_gold_is_read_back_by_a_new_wallet()
    {
        var wallet = new GameObject("Wallet").AddComponent<Player_Wallet>();
        wallet.SetGold(500);
        wallet.ModifyGold(-120);
        Engine.Step(0.02f);

        Restart();
        new GameObject("Wallet").AddComponent<Player_Wallet>();

        Assert.Equal(380, Player_Wallet._instance.gold);
    }
}
