/*
 * Tests the store links, the saved weapon and the shop, equip and upgrade panels by building them
 * from plain objects, running frames and reading each object's shown state with Rig.on. The saved
 * weapon in game_data is kept in PlayerPrefs and is shared state. The shop and equip tests set it
 * through one game_data and read it back through the scripts that open the panels.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Rig;

public class ShopTests : Scene
{
	[Theory]
	[InlineData(RuntimePlatform.Android, links.game_for.android, "details?id=com.example.gunsimulator", "developer?id=Example+Studio", "Studio")]
	[InlineData(RuntimePlatform.Android, links.game_for.amazon, "p=com.example.gunshipbattle", "&showAll=1", "")]
	[InlineData(RuntimePlatform.IPhonePlayer, links.game_for.android, "/id111", "/id222", "/id222")]
	public void Store_links_follow_the_build(RuntimePlatform platform, links.game_for store, string rate, string more, string more1)
	{
		Host.platform = platform;
		// The links are static, so they are emptied first to keep one row from seeing another
		// row's values.
		links.rate_us_link = links.more_games_link = links.more_games_link1 = "";
		// The object starts inactive so the store and app ids are set before the component runs on
		// activation.
		var g = go("links", active: false);
		var l = g.AddComponent<links>();
		l.plate_form = store;
		l.ios_rate_app = "111";
		l.ios_more_app = "222";
		g.SetActive(true);
		Host.Frame();
		// On iPhone both more-games links end with the given app id, whatever store is set.
		Assert.EndsWith(rate, links.rate_us_link);
		Assert.EndsWith(more, links.more_games_link);
		Assert.EndsWith(more1, links.more_games_link1);
	}

	[Fact]
	public void Saved_weapon_is_1_until_set_then_the_one_set_in_PlayerPrefs()
	{
		var d = go("data").AddComponent<game_data>();
		Assert.Equal(1, d.get_ist_weapon_no());
		d.set_ist_weapon_no(2);
		Assert.Equal(2, PlayerPrefs.GetInt("weapon_sel_1"));
		// A new game_data reads the 2 back from PlayerPrefs.
		Assert.Equal(2, go("data").AddComponent<game_data>().get_ist_weapon_no());
	}

	[Fact]
	public void Shop_shows_only_the_saved_weapon_and_item_clicked_shows_n()
	{
		go("data").AddComponent<game_data>().set_ist_weapon_no(2);
		var s = go("shop").AddComponent<store_item_open>();
		s.items = gos(3);
		s.items_button = gos(3);
		s.items_upgrade = gos(3);
		// A null upgrade slot shows as - and must be skipped.
		s.items_upgrade[0] = null;
		Host.Frame();
		// With weapon 2 saved, only entry 2 of the items, buttons and upgrades shows.
		Assert.Equal("001 001 -01", on(s.items) + " " + on(s.items_button) + " " + on(s.items_upgrade));
		s.item_clicked(0);
		Assert.Equal("100 100 -00", on(s.items) + " " + on(s.items_button) + " " + on(s.items_upgrade));
	}

	[Fact]
	public void Gun_shop_opens_entry_1_and_greys_the_chosen_upgrade()
	{
		var s = go("shop").AddComponent<store_item_open>();
		s.is_gun_related = true;
		s.items = gos(3);
		s.items_upgrade = gos(3);
		foreach (var u in s.items_upgrade) u.AddComponent<Image>();
		string greys() { return string.Concat(s.items_upgrade.Select(u => u.GetComponent<Image>().color.r < 1 ? "g" : "w")); }
		Host.Frame();
		// An upgrade counts as grey when its red is under 1. Entry 1 opens by default, and its
		// upgrade is the grey one.
		Assert.Equal("010 wgw", on(s.items) + " " + greys());
		s.item_clicked(2);
		Assert.Equal("001 wwg", on(s.items) + " " + greys());
	}

	[Fact]
	public void Equip_buttons_follow_the_saved_weapon_and_fill_game_data()
	{
		var data = go("data").AddComponent<game_data>();
		var sel = go("selection").AddComponent<weapon_selection>();
		sel.clip_size = new[] { 10, 20, 30 };
		sel.damage = new[] { 7, 8, 9 };
		sel.zoom = new[] { 4, 5, 6 };
		var panel = go("panel", active: false);
		var b = new equip_weapon_buttons[3];
		for (int i = 0; i < 3; i++)
		{
			var g = go("weapon" + i);
			g.transform.parent = panel.transform;
			b[i] = g.AddComponent<equip_weapon_buttons>();
			b[i].my_weapon_no = i;
			b[i].equip_btn_obj = go("equip");
			b[i].equiped_btn_obj = go("equipped");
			b[i].play_button = go("play");
		}
		// Each button reads as equip, equipped, play: "100" offers equip, while "011" shows
		// equipped and play.
		string state() { return string.Join(" ", b.Select(x => on(x.equip_btn_obj, x.equiped_btn_obj, x.play_button))); }
		panel.SetActive(true);
		Host.Frame();
		// Weapon 1 is the saved default, so only button 1 shows equipped.
		Assert.Equal("100 011 100", state());
		b[2].btn_equip();
		// btn_equip changes only its own button; button 1 still shows equipped until the panel is
		// shown again.
		Assert.Equal("100 011 011", state());
		data.set_ist_weapon_no(0);
		panel.SetActive(false);
		// Hiding and showing the panel makes the buttons read the newly saved weapon 0.
		panel.SetActive(true);
		Assert.Equal("011 100 100", state());
		b[0].set_data_values();
		// Entry 0 of each array fills the game data: clip 10 for both clip fields, damage 7 and
		// zoom 4.
		Assert.Equal(new[] { 10, 10, 7, 4 }, new[] { data.current_clipszie, data.ist_clip_size, data.ist_damage, data.zoom });
	}

	[Fact]
	public void Upgrade_panels_start_hidden_then_only_panel_n_shows()
	{
		var u = go("upgrades").AddComponent<weapon_upgrade>();
		u.items = gos(3);
		Host.Frame();
		Assert.Equal("000", on(u.items));
		u.active(0);
		// Opening panel 2 hides panel 0 again.
		u.active(2);
		Assert.Equal("001", on(u.items));
	}

	[Fact]
	public void Freeze_timer_fills_with_time_left_then_frees_the_enemies_and_restarts_when_shown()
	{
		var item = go("item", active: false);
		go("store", "store_item_controller").AddComponent<store_item_controller>().item = item;
		var anims = new Animation[2];
		for (int i = 0; i < 2; i++)
		{
			var e = go("soldier", "enemy_soldier").AddComponent<enemy_controller>();
			anims[i] = e.anim = e.gameObject.AddComponent<Animation>();
			// A slowed walk of 0.1 marks each enemy as frozen, so the reset to 1 can be seen.
			anims[i]["walk"].speed = 0.1f;
		}
		var timer = go("timer").AddComponent<time_controller_for_freez>();
		var fill = timer.loading_image = go("fill").AddComponent<Image>();
		// 13 frames of 0.5 leave the fill at 0.4. The timer stays up through 7 more frames and
		// closes on the 21st, which shows the item and restores the walks.
		Host.Frames(13, 0.5f);
		Assert.Equal(0.4, fill.fillAmount, 0.001);
		Host.Frames(7, 0.5f);
		Assert.True(timer.gameObject.activeSelf);
		Assert.False(item.activeSelf);
		Host.Frame(0.5f);
		Assert.False(timer.gameObject.activeSelf);
		Assert.True(item.activeSelf);
		Assert.All(anims, a => Assert.Equal(1f, a["walk"].speed));
		timer.gameObject.SetActive(true);
		// Shown again, the timer starts over: 10 frames read 0.5.
		Host.Frames(10, 0.5f);
		Assert.Equal(0.5, fill.fillAmount, 0.001);
	}
}
