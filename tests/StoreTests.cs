/*
 * Checks the shop, gems and the paid continue against the balance the game keeps. Each run starts
 * from Gems(n) prefs and the default server address of Run. The balance is read from the status
 * line, and upgrade levels from the saved prefs.
 */
using Xunit;
using static Play;

public class StoreTests
{
	[Fact]
	public void UpgradeTakesThePriceRaisesTheLevelAndTheNextRunGetsMore()
	{
		// Shows[0] and Shows[1] are the shop before and after one tomahawk upgrade bought with 500
		// gems. Shows[2] comes 5.8 s into the next run, started with Play Again.
		var play = Run(ToMenu + "click Gui/Results/ButtonShop\nwait 1.1\nshow\nclick Gui/Shop/Tomahawk/ButtonUpgradeTomahawk\nwait 1.1\nshow\n"
			+ "click Gui/Shop/ButtonBack\nclick Gui/Results/ButtonPlayAgain\nwait 0.2\n" + Tap + "wait 5.8\nshow\n", Gems(500));
		Assert.Contains("label Gui/Shop/LabelDiamonds: 500", play.Shows[0]);
		Assert.Contains("label Gui/Shop/Tomahawk/Description: 3 pieces", play.Shows[0]);
		Assert.Contains("label Gui/Shop/Tomahawk/ButtonUpgradeTomahawk/Title: +3 for 100", play.Shows[0]);
		Assert.DoesNotContain("Tomahawk/Front0", play.Shows[0]);
		// The upgrade takes the listed 100, so 500 becomes 400. Pieces go from 3 to 6, the next
		// step costs 250, and one level sprite, Front0, appears.
		Assert.Contains("label Gui/Shop/LabelDiamonds: 400", play.Shows[1]);
		Assert.Contains("label Gui/Shop/Tomahawk/Description: 6 pieces", play.Shows[1]);
		Assert.Contains("label Gui/Shop/Tomahawk/ButtonUpgradeTomahawk/Title: +3 for 250", play.Shows[1]);
		Assert.Contains("sprite Gui/Shop/Tomahawk/Front0", play.Shows[1]);
		Assert.DoesNotContain("Tomahawk/Front1", play.Shows[1]);
		Assert.Equal("400", Status(play.Shows[1], "balance"));
		Assert.Equal(1, play.Prefs.GetProperty("soomla.upgrade.tomahawk").GetInt32());
		Assert.Equal("Tomahawk", Status(play.Shows[2], "weapon"));
		// The next run's HUD shows weapon lines up to Line5 and no Line6.
		Assert.Contains("sprite Hud/WeaponLines/Line5", play.Shows[2]);
		Assert.DoesNotContain("Line6", play.Shows[2]);
	}

	[Fact]
	public void UpgradeWithoutEnoughGemsOpensNotEnoughGems()
	{
		var play = Run(ToMenu + "click Gui/Results/ButtonShop\nwait 1.1\nclick Gui/Shop/Spear/ButtonUpgradeSpear\nwait 0.1\nshow\n", Gems(200));
		// With 200 gems the spear upgrade does not go through: the not-enough panel replaces the
		// shop and the balance stays at 200.
		Assert.Contains("label Gui/NotEnoughGems/Message: Not enough gems", play.Shows[0]);
		Assert.DoesNotContain("Gui/Shop/", play.Shows[0]);
		Assert.Equal("200", Status(play.Shows[0], "balance"));
	}

	[Fact]
	public void BuyingGemsAsksToEnableInAppPurchasing()
	{
		var play = Run(ToMenu + "click Gui/Results/ButtonShop\nwait 0.1\nclick Gui/Shop/ButtonBuyMore\nwait 0.1\nclick Gui/BuyGems/ButtonBuy1000\nwait 0.1\nshow\n", Gems(0));
		Assert.Contains("label Gui/Modal/Camera/AnchorUp/Window/Panel/Message: Please enable in-app purchasing to buy gems.", play.Shows[0]);
		Assert.Equal("0", Status(play.Shows[0], "balance"));
	}

	[Fact]
	public void ContinueBuysALifeWithGemsAndTheRunResumes()
	{
		var bought = Run(ToHole + "click EndOfGame/First/ButtonContinue\nwait 0.1\nshow\nclick EndOfGame/BuyDialog/ButtonBuy\nwait 0.1\nshow\nwait 3.5\nshow\nwait 2\nshow\n", Gems(6000));
		// Continue costs 5000, printed with a dot as 5.000, so 6000 gems leave 1000. A countdown
		// from 3 runs before the run resumes, and the run then gains more than 5 m in two seconds.
		Assert.Contains("label EndOfGame/BuyDialog/LabelGems: 5.000 gems?", bought.Shows[0]);
		Assert.Equal("1000", Status(bought.Shows[1], "balance"));
		Assert.Contains("label EndOfGame/Countdown/LabelCountdown: 3", bought.Shows[1]);
		Assert.DoesNotContain("Countdown", bought.Shows[2]);
		Assert.Equal("RunFast", Status(bought.Shows[3], "state"));
		Assert.True(Meters(bought.Shows[3]) > Meters(bought.Shows[2]) + 5);

		// With 100 gems the buy leads to the not-enough panel, and buying gems only asks to enable
		// purchasing. Back returns to the buy dialog. After a second buy attempt and Escape,
		// exiting reaches the last screen.
		var poor = Run(ToHole + "click EndOfGame/First/ButtonContinue\nwait 0.1\nclick EndOfGame/BuyDialog/ButtonBuy\nwait 0.1\nshow\n"
			+ "click EndOfGame/NotEnoughGems/ButtonBuyGems\nclick EndOfGame/BuyGems/ButtonBuy1000\nwait 0.1\nshow\nclick EndOfGame/BuyGems/ButtonBack\nwait 0.1\nshow\n"
			+ "click EndOfGame/BuyDialog/ButtonBuy\nwait 0.1\nkey Escape\nwait 0.1\nclick EndOfGame/BuyDialog/ButtonExit\nwait 1.1\nshow\n", Gems(100));
		Assert.Contains("label EndOfGame/NotEnoughGems/Message: Not enough gems", poor.Shows[0]);
		Assert.Equal("100", Status(poor.Shows[0], "balance"));
		Assert.Contains("Message: Please enable in-app purchasing to buy gems.", poor.Shows[1]);
		Assert.Contains("label EndOfGame/BuyDialog/LabelGems", poor.Shows[2]);
		Assert.DoesNotContain("Please enable", poor.Shows[2]);
		string gems = Status(poor.Shows[3], "gems");
		Assert.Contains("label EndOfGame/Last/LabelEndMeters: " + Status(poor.Shows[3], "meters") + " m", poor.Shows[3]);
		// The final balance is 100 plus the run's gems from the status line, so a run that
		// collected 40 gems would show 140.
		Assert.Equal((100 + int.Parse(gems)).ToString(), Status(poor.Shows[3], "balance"));
	}

	[Fact]
	public void RunGemsAreAddedToTheBalanceOnTheLastScreen()
	{
		var play = Run(ToHole + "click EndOfGame/First/ButtonExit\nwait 1.1\nshow\n", Gems(1000));
		string gems = Status(play.Shows[0], "gems");
		Assert.Contains("label EndOfGame/Last/LabelEndGems: " + gems, play.Shows[0]);
		// The last screen prints the run's gems and the new total, and both must match the
		// balance: 1000 plus 40 run gems would give 1040.
		Assert.Contains("label EndOfGame/Last/LabelEndTotalGems: " + (1000 + int.Parse(gems)), play.Shows[0]);
		Assert.Equal((1000 + int.Parse(gems)).ToString(), Status(play.Shows[0], "balance"));
	}
}
