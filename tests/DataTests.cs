// Build issue: saving and loading through GameState, and the coin account's rules.
using Xunit;

public class DataTests : GameTest
{
	[Fact]
	public void SavedDataSurvivesARestartAndMissingKeysGiveDefaults()
	{
		Start();
		GameState.instance.SaveData("flag", true);
		GameState.instance.SaveData("ratio", 0.25f);
		GameState.instance.SaveData("count", 7);
		GameState.instance.SaveData("name", "Ann");
		GameState.instance.SaveData("codes", new[] { "0102030405", "" });
		GameState.instance.SaveData("marks", new[] { true, false, true });
		GameState.instance.UpdateSettings(kSettings.SettingsVolume, 0.5f);
		Start();
		bool flag; float ratio; int count, missing; string name; string[] codes; int[] numbers; bool[] marks; float volume;
		GameState.instance.LoadData("flag", out flag, false);
		GameState.instance.LoadData("ratio", out ratio, 0f);
		GameState.instance.LoadData("count", out count, 0);
		GameState.instance.LoadData("name", out name, "");
		GameState.instance.LoadData("codes", out codes, "x", 3);
		GameState.instance.LoadData("marks", out marks, false, 3);
		GameState.instance.LoadData("absent", out missing, 42);
		GameState.instance.LoadData("absentArray", out numbers, 9, 4);
		GameState.instance.GetSetting(kSettings.SettingsVolume, out volume, 1f);
		Assert.True(flag);
		Assert.Equal(0.25f, ratio);
		Assert.Equal(7, count);
		Assert.Equal("Ann", name);
		Assert.Equal(new[] { "0102030405", "", "x" }, codes);
		Assert.Equal(new[] { true, false, true }, marks);
		Assert.Equal(42, missing);
		Assert.Equal(new[] { 9, 9, 9, 9 }, numbers);
		Assert.Equal(0.5f, volume);
	}

	[Fact]
	public void PositiveCoinAccountRefusesAnOverdraftAndKeepsItsTotal()
	{
		StartMenu();
		AccountingSystem coins = GameController.instance.accountingSystem;
		Assert.Equal(DB.DEFAULT_COINS, coins.GetCurrentValue());
		Assert.False(coins.ValueLost(DB.DEFAULT_COINS + 1));
		Assert.Equal(DB.DEFAULT_COINS, coins.GetCurrentValue());
		Assert.True(coins.ValueLost(DB.DEFAULT_COINS));
		Assert.Equal(0f, coins.GetCurrentValue());
	}
}
