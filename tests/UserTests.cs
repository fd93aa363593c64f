using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

// The scripts share static state (prefs, singletons, the scene), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UserTests {
	[Fact]
	public void UpgradeCostsItsPriceAndStopsAtLevelFive () {
		ObscuredPrefs.DeleteAll ();
		User user = User.instance;
		user.diamond = 100000;
		for (int level = 1; level <= 5; level++) Assert.True (user.levelUpSkill (0, "bullet"));
		Assert.Equal (100000 - 1000 - 2500 - 4000 - 5500 - 6000, user.diamond);
		Assert.Equal (5, user.getCharacter (0).bullet);
		Assert.False (user.levelUpSkill (0, "bullet"));
		Assert.Equal (81000, user.diamond);
	}
}
