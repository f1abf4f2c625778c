/*
 * Tests for the hero's equipment in the brick scene and for the banner-ad listener. Slots takes a
 * snapshot of every slot of an InvEquipment in enum order, so two snapshots can be compared slot
 * by slot. The banner test feeds MoreGamers a delivery through its singleton and reads the
 * listener's static fields.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The character's inventory and the banner ads.
public class InventoryAndBannerTests : Harness {
	static InvGameItem[] Slots(InvEquipment equipment) {
		// GetItem is called for each Slot value; an empty slot gives null, as the weapon test
		// shows.
		return Enum.GetValues<InvBaseItem.Slot>().Select(equipment.GetItem).ToArray();
	}

	[Fact]
	public void EquipItemsEquipsKnownIdsWarnsAboutUnknownOnesAndGoes() {
		Open("brick");
		string log = Play("wait 0.02");
		GameObject hero = Find("Character");
		InvGameItem sword = hero.GetComponent<InvEquipment>().GetItem(InvBaseItem.Slot.Weapon);
		InvGameItem helmet = hero.GetComponent<InvEquipment>().GetItem(InvBaseItem.Slot.Head);
		Assert.Equal("Sword", sword.baseItem.name);
		Assert.InRange(sword.itemLevel, 1, 5);
		Assert.InRange((int)sword.quality, 0, 11);
		Assert.Equal("Helmet", helmet.baseItem.name);
		Assert.InRange(helmet.itemLevel, 1, 3);
		// The item list has no ID 7, so that ID is reported and skipped while the sword and helmet
		// are still equipped; the EquipItems component is gone once it has run.
		Assert.Contains("Warning: Can't resolve the item ID of 7", log);
		Assert.Null(hero.GetComponent<EquipItems>());
	}

	[Fact]
	public void EquipRandomItemAndTheEquipmentSlotActOnClick() {
		Open("brick");
		Play("wait 0.02");
		InvEquipment equipment = Find("Character").GetComponent<InvEquipment>();
		InvGameItem[] before = Slots(equipment);
		Play("send btnRandomItem OnClick");
		InvGameItem[] after = Slots(equipment);
		// Exactly one slot holds a different item after the click.
		Assert.Single(Enumerable.Range(0, before.Length), i => before[i] != after[i]);
		InvGameItem weapon = equipment.GetItem(InvBaseItem.Slot.Weapon);
		// A click on a filled slot takes the item off and logs the empty slot; the next click puts
		// back that same instance.
		Assert.Contains("slotWeapon holds nothing", Play("send slotWeapon OnClick"));
		Assert.Null(equipment.GetItem(InvBaseItem.Slot.Weapon));
		Assert.Contains("slotWeapon holds " + weapon.baseItem.name, Play("send slotWeapon OnClick"));
		Assert.Same(weapon, equipment.GetItem(InvBaseItem.Slot.Weapon));
	}

	[Fact]
	public void BannerListenerKeepsTheBannerOrReportsTheFailureAndStaysAlone() {
		Open("Menu");
		Play("wait 0.02");
		Open("brick");
		// After Menu and then brick have been opened, there is still exactly one listener.
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(MoreGamersListener)));
		new GameObject("ads").AddComponent<Example>();
		// With nothing delivered, the Example component's first frame reports AdFailed.
		Assert.Contains("category Internal Advertisement, screen AdFailed", Play("wait 0.02"));
		Texture2D image = new Texture2D(320, 50);
		MG.Utils.Singleton<MoreGamers>.Instance.deliver = new MG.Models.Banner { clickURL = "http://ads.example/1", image = image };
		new GameObject("ads").AddComponent<Example>();
		Assert.DoesNotContain("AdFailed", Play("wait 0.02"));
		Assert.Equal("http://ads.example/1", MoreGamersListener.m_URLToOpen);
		Assert.Same(image, MoreGamersListener.m_bannerTexture);
		// A second listener removes its own GameObject on its first frame, which leaves one.
		new GameObject("second").AddComponent<MoreGamersListener>();
		Play("wait 0.02");
		Assert.Null(Find("second"));
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(MoreGamersListener)));
	}
}
