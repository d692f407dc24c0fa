/*
 * Drives the shop through taps, drags and Advertisement.AnswerForTest. With no ad ready nothing is
 * granted, while a finished ad unlocks the chopper hero as the bike and buys an extra life.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The shop of heroes and upgrades.</summary>
public class ShopTests
{
	[Fact]
	public void The_shop_lists_heroes_scrolls_spins_and_without_an_ad_grants_nothing()
	{
		using var r = new Ride();
		Assert.Contains("text awards_badge: 5", r.Do("look"));
		var o = r.Do("tap btn_awards", "wait 0.3");
		Assert.Contains("text label: rinchi", o);
		Assert.Contains("text label: 2 extra lives", o);
		// Button 3 previews the chopper; button 0 leads to the lives upgrade.
		r.Do("tap shop_button(Clone) 3", "wait 0.1");
		Assert.Equal("chopper(Clone)", r.G.shop.player_model.name);
		Assert.Contains("text no_ad: no ad", r.Do("look"));
		Assert.False(r.G.shop.get_new_hero.active);
		r.Do("tap shop_button(Clone) 0", "tap get_new_upgrade");
		Assert.Equal(1, r.G.Spe.lifes);
		Assert.False(r.G.shop.player_on[1]);
		float offset = r.G.shop.shop_offset;
		// The first drag moves the hero list through shop_offset, and the second spins the preview
		// model.
		r.Do("drag 100 600 0 10 0.3");
		Assert.NotEqual(offset, r.G.shop.shop_offset);
		float yaw = r.G.shop.player_model.transform.localEulerAngles.y;
		r.Do("drag 500 600 10 0 0.3");
		Assert.NotEqual(yaw, r.G.shop.player_model.transform.localEulerAngles.y);
		// Leaving the shop destroys the preview and restores the default moto bike.
		r.Do("tap 360 100", "wait 0.5");
		Assert.False(r.G.shop.player_model);
		Assert.True(r.G.player.active);
		Assert.Equal("moto(Clone)", r.G.player.name);
	}

	[Fact]
	public void An_ad_unlocks_a_hero_that_becomes_the_bike_and_buys_an_extra_life()
	{
		using var r = new Ride();
		Advertisement.AnswerForTest(true, ShowResult.Finished);
		r.Do("tap btn_awards", "wait 0.3", "tap shop_button(Clone) 3", "wait 0.3");
		Assert.True(r.G.shop.get_new_hero.active);
		Assert.Contains("ad Finished", r.Do("tap get_new_hero"));
		Assert.True(r.G.shop.player_on[1]);
		Assert.Equal("chopper(Clone)", r.G.player.name);
		Assert.Contains("shop.cur_player\t1", r.Prefs);
		r.Do("tap shop_button(Clone) 0", "wait 0.3", "tap get_new_upgrade");
		Assert.Equal(2, r.G.Spe.lifes);
		// The badge drops from 5 to 3 after one hero and one life are bought.
		Assert.Contains("text awards_badge: 3", r.Do("tap 360 100", "wait 0.5"));
	}
}
