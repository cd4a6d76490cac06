// The coin account's rules.
using Xunit;

public class DataTests : GameTest
{
	[Fact]
	public void PositiveCoinAccountRefusesAnOverdraftAndKeepsItsTotal()
	{
		StartMenu();
		AccountingSystem coins = GameController.instance.accountingSystem;
		Assert.Equal(DB.DEFAULT_COINS, coins.GetCurrentValue());
		// Asking for one coin more than the balance returns false and leaves the total as it was.
		// Spending exactly the balance succeeds and leaves zero.
		Assert.False(coins.ValueLost(DB.DEFAULT_COINS + 1));
		Assert.Equal(DB.DEFAULT_COINS, coins.GetCurrentValue());
		Assert.True(coins.ValueLost(DB.DEFAULT_COINS));
		Assert.Equal(0f, coins.GetCurrentValue());
	}
}
