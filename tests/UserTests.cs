/*
 * Tests the saved progress behind User and MapInfo: skill upgrades paid in diamonds and capped at
 * level five, character ownership, open levels and stars per level. Each test clears ObscuredPrefs
 * first, then works on the shared instances.
 */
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
		// The five upgrades cost 1000, 2500, 4000, 5500 and 6000, which is 19000 in total, so the
		// balance ends at 81000.
		Assert.Equal (100000 - 1000 - 2500 - 4000 - 5500 - 6000, user.diamond);
		Assert.Equal (5, user.getCharacter (0).bullet);
		Assert.False (user.levelUpSkill (0, "bullet"));
		Assert.Equal (81000, user.diamond);
	}
}

public class ProgressTests {
	[Fact]
	public void UpgradeWithTooFewDiamondsChangesNothing () {
		ObscuredPrefs.DeleteAll ();
		// This is one diamond short of the 1000 that the first upgrade costs.
		User.instance.diamond = 999;
		Assert.False (User.instance.levelUpSkill (0, "bullet"));
		Assert.Equal (999, User.instance.diamond);
		Assert.Equal (0, User.instance.getCharacter (0).bullet);
	}

	[Fact]
	public void CharacterZeroIsAlwaysOwnedOthersOnceBought () {
		ObscuredPrefs.DeleteAll ();
		Assert.True (User.instance.isBoughtCharacter (0));
		Assert.False (User.instance.isBoughtCharacter (1));
		User.instance.boughtCharacter (1);
		Assert.True (User.instance.isBoughtCharacter (1));
	}

	[Fact]
	public void LevelZeroIsAlwaysOpenLastLevelOnlyRisesAndStarsAreKeptPerLevel () {
		ObscuredPrefs.DeleteAll ();
		MapInfo map = MapInfo.instance;
		Assert.True (map.isOpenLevel (0));
		Assert.False (map.isOpenLevel (2));
		map.openLevel (2);
		map.openLevel (1);
		Assert.True (map.isOpenLevel (1));
		// Opening level 1 after level 2 leaves lastLevel at 2.
		Assert.Equal (2, map.lastLevel);
		map.setStar (1, 2);
		Assert.Equal (2, map.getStar (1));
		Assert.Equal (0, map.getStar (2));
	}
}
