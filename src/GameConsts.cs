/*
 * Provides lookup tables and yes-or-no checks for the game's object, action, task and achievement
 * enums. Most checks compare an ObjectType against one or a few named members. IsHouse, IsMill,
 * IsSawmill, IsQuarry and IsMine instead test an ordered range, and IsResource tests the member's
 * name prefix. Combined checks such as IsObstacle and IsProductionBuilding OR smaller checks
 * together, and GetUpgradeType uses them to find the next tier by rewriting the two-digit number
 * at the end of a member's name. Switch mappers turn enum values into string keys and return empty
 * strings for anything they do not list; apart from the nested InGameConstants fields nothing here
 * holds state, so the methods can be called in any order.
 */
using UnityEngine;
using System.Reflection;
using TimeManagerEngine;

namespace TimeManagerEngine
{
	/// <summary>
	/// Every member is static, so these lookups run without an instance. The nested InGameConstants
	/// class and RatePanelModeType enum are reached through this class, as
	/// GameConsts.InGameConstants and GameConsts.RatePanelModeType.
	/// </summary>
	public static class GameConsts
	{

		/// <summary>
		/// Returns a fixed duration for an action as a float, with no unit stated in this code. Any
		/// action not named in the switch falls to the default and gets 0, including integers cast
		/// to ActionType that match no member, so a caller cannot tell a zero-length action from an
		/// unlisted one.
		/// </summary>
		public static float GetActionTime (ActionType act)
		{
			// The times do not depend on the object or its tier. For example, Act_Obj_Build,
			// Act_Obj_Upgrade and Act_Obj_Demolish all return the same 5f whatever building they
			// act on.
			switch (act) {
				case ActionType.Act_Obj_Build:
					return 5f;
				case ActionType.Act_Obj_Upgrade:
					return 5f;
				case ActionType.Act_Obj_Work:
					return 3f;
				case ActionType.Act_Obj_Demolish:
					return 5f;
				case ActionType.Act_Res_Take:
					// Taking a resource is the only listed action below 1, so it finishes almost
					// at once compared with the multi-unit actions around it.
					return 0.1f;
				case ActionType.Act_Obst_Remove:
					return 3f;
				case ActionType.Act_Obj_SpeedUpProduction:
					return 20.0f;
				case ActionType.Act_Obj_HealWorker:	// Lechit
					return 2f;
				case ActionType.Act_Obj_RepairBuilding:
					return 10.0f;
				// The member name Acr_Obj_Enable is used exactly as the enum declares it; renaming
				// it in the enum would have to change here as well.
				case ActionType.Acr_Obj_Enable:
					return 5.0f;
				// Unlisted actions end up here and get 0 rather than an exception.
				default:
					return 0;
			}
		}

		/// <summary>
		/// Holds true for exactly one member, Obj_BuildingPlace. ObjectTypeToInfoName also singles
		/// out this member and gives it an empty key.
		/// </summary>
		public static bool IsBuildingPlace (ObjectType objType)
		{
			return objType == ObjectType.Obj_BuildingPlace;
		}

		/// <summary>
		/// Works as a range test, so it depends on the declaration order of ObjectType. For
		/// example, Obj_House02 sits between Obj_House01 and Obj_House03 and returns true, but any
		/// member declared between those two bounds would also return true, whatever its name.
		/// </summary>
		public static bool IsHouse (ObjectType objType)
		{
			return (objType >= ObjectType.Obj_House01 && objType <= ObjectType.Obj_House03);
		}

		/// <summary>
		/// Names all three tiers explicitly instead of using a range, so the result does not change
		/// if other members are declared between them in the enum.
		/// </summary>
		public static bool IsFiremanHouse (ObjectType objType)
		{
			return (objType == ObjectType.Obj_FiremanHouse01 || objType == ObjectType.Obj_FiremanHouse02 || objType == ObjectType.Obj_FiremanHouse03);
		}

		public static bool IsWizardHouse (ObjectType objType)
		{
			return (objType == ObjectType.Obj_WizardHouse01 || objType == ObjectType.Obj_WizardHouse02 || objType == ObjectType.Obj_WizardHouse03);
		}
		/// <summary>
		/// Like the fireman and wizard checks, this compares against three numbered tiers, which
		/// GetUpgradeType then steps through one by one.
		/// </summary>
		public static bool IsHumoristHouse (ObjectType objType)
		{
			return (objType == ObjectType.Obj_HumoristHouse01 || objType == ObjectType.Obj_HumoristHouse02 || objType == ObjectType.Obj_HumoristHouse03);
		}

		/// <summary>
		/// Three explicit workshop tiers. GetUpgradeType advances within them using the 01/02/03
		/// suffixes.
		/// </summary>
		public static bool IsWorkshopHouse (ObjectType objType)
		{
			return (objType == ObjectType.Obj_WorkshopHouse01 || objType == ObjectType.Obj_WorkshopHouse02 || objType == ObjectType.Obj_WorkshopHouse03);
		}
		/// <summary>
		/// Only one healer member exists in this check, and its name does not end in two digits. So
		/// when GetUpgradeType reaches the suffix step, parsing fails and it returns Obj_None.
		/// </summary>
		public static bool IsHealerHouse (ObjectType objType)
		{
			return (objType == ObjectType.Obj_HealerHouse);
		}

		/// <summary>
		/// Uses the same range approach as IsHouse, so it relies on Obj_Mill01 through Obj_Mill03
		/// being declared in order with nothing else between them.
		/// </summary>
		public static bool IsMill (ObjectType objType)
		{
			return (objType >= ObjectType.Obj_Mill01 && objType <= ObjectType.Obj_Mill03);
		}

		/// <summary>
		/// Range test over the sawmill tiers, with the same dependence on enum order as IsMill.
		/// </summary>
		public static bool IsSawmill (ObjectType objType)
		{
			return (objType >= ObjectType.Obj_Sawmill01 && objType <= ObjectType.Obj_Sawmill03);
		}

		/// <summary>
		/// Range test over the quarry tiers, with the same dependence on enum order as IsMill.
		/// </summary>
		public static bool IsQuarry (ObjectType objType)
		{
			return (objType >= ObjectType.Obj_Quarry01 && objType <= ObjectType.Obj_Quarry03);
		}

		/// <summary>
		/// Range test over the mine tiers, with the same dependence on enum order as IsMill.
		/// </summary>
		public static bool IsMine (ObjectType objType)
		{
			return (objType >= ObjectType.Obj_Mine01 && objType <= ObjectType.Obj_Mine03);
		}

		/// <summary>
		/// Checks four farm members explicitly. GetUpgradeType gives every one of them Obj_Farm01,
		/// so farms never move on to Farm02 and later through that method.
		/// </summary>
		public static bool IsFarm (ObjectType objType)
		{
			return (objType == ObjectType.Obj_Farm01 || objType == ObjectType.Obj_Farm02 || objType == ObjectType.Obj_Farm03 || objType == ObjectType.Obj_Farm04);
		}

		/// <summary>
		/// A type counts as an obstacle only if one of the chained checks accepts it, and
		/// evaluation stops at the first one that returns true. Obst_crystalr, Obst_gapr,
		/// Obst_Bees, Obst_Ifrit and Obst_Geese have checks elsewhere in this class but are not in
		/// the chain, so they return false here. A new obstacle kind has to be appended to this
		/// expression before it counts.
		/// </summary>
		public static bool IsObstacle (ObjectType objType)
		{
			return IsObst_Bridge (objType) || IsObst_Pit (objType) || IsObst_Stone (objType) || IsObst_Swamp (objType) || IsObst_Wood (objType)
				|| IsObst_Sleepyhead (objType) || IsObst_Troll (objType) || IsObst_Waterlily (objType) || IsObst_Fern (objType) || IsObst_Ghost (objType) || IsObst_Wolf (objType) || IsObst_Idol (objType) || IsObst_Bear (objType) || IsObst_Fish (objType) || IsObst_Stonewall (objType) || IsObst_Tornado (objType) || IsObst_Bats (objType) || IsObst_Shark (objType)
				||  IsObst_Octopus(objType) || IsObst_Obelus(objType) || IsObst_coll_anchor(objType) || IsObst_coll_crystal_ball(objType) || IsObst_coll_figurinegnome(objType) || IsObst_coll_fortification_book(objType) || IsObst_coll_harpy_helmet(objType) || IsObst_coll_kraken_tentacle(objType) || IsObst_coll_magic_coral(objType) || IsObst_coll_magic_wand(objType) || IsObst_coll_shark_jaws(objType) || IsObst_coll_standardvictory(objType) || IsObst_coll_troll_club(objType) || IsObst_coll_troll_crown(objType) || IsObst_coll_troll_shield(objType) || IsObst_coll_wizards_hat(objType) ;
		}


		/// <summary>
		/// The Res_ checks here and the Obst_ checks below are separate members of the same enum.
		/// IsOctopus is true only for Res_octopus, and IsObst_Octopus only for Obst_octopus, so the
		/// resource and the obstacle never match each other's check.
		/// </summary>
		public static bool IsOctopus (ObjectType objType)
		{
			return (objType == ObjectType.Res_octopus);
		}

		public static bool IsObelus (ObjectType objType)
		{
			return (objType == ObjectType.Res_obelus);
		}

		public static bool IsGapr (ObjectType objType)
		{
			return (objType == ObjectType.Res_gapr);
		}

		public static bool IsCrystalr (ObjectType objType)
		{
			return (objType == ObjectType.Res_crystalr);
		}

		/// <summary>
		/// This check and IsObst_Obelus are part of the IsObstacle chain. The crystalr and gapr
		/// obstacle checks that follow are not.
		/// </summary>
		public static bool IsObst_Octopus (ObjectType objType)
		{
			return (objType == ObjectType.Obst_octopus);
		}

		public static bool IsObst_Obelus (ObjectType objType)
		{
			return (objType == ObjectType.Obst_obelus);
		}

		public static bool IsObst_crystalr (ObjectType objType)
		{
			return (objType == ObjectType.Obst_crystalr);
		}

		public static bool IsObst_gapr (ObjectType objType)
		{
			return (objType == ObjectType.Obst_gapr);
		}

		/// <summary>
		/// Obj_chest_product is a different member from kObject_Enemy_Chest, which IsChest tests,
		/// so the two checks never agree on the same value.
		/// </summary>
		public static bool IsChestProduct (ObjectType objType)
		{
			return (objType == ObjectType.Obj_chest_product );
		}

		/// <summary>
		/// Matches the fourteen Res_coll_ members, the same set the individual Iscoll_ checks
		/// cover. The Obst_coll_ and Coll_ members with the same item names return false here.
		/// </summary>
		public static bool IsCollectionItem (ObjectType objType)
		{
			return (objType == ObjectType.Res_coll_anchor || objType == ObjectType.Res_coll_crystal_ball || objType == ObjectType.Res_coll_figurinegnome || objType == ObjectType.Res_coll_fortification_book || objType == ObjectType.Res_coll_harpy_helmet || objType == ObjectType.Res_coll_kraken_tentacle || objType == ObjectType.Res_coll_magic_coral || objType == ObjectType.Res_coll_magic_wand || objType == ObjectType.Res_coll_shark_jaws || objType == ObjectType.Res_coll_standardvictory || objType == ObjectType.Res_coll_troll_club || objType == ObjectType.Res_coll_troll_crown || objType == ObjectType.Res_coll_troll_shield || objType == ObjectType.Res_coll_wizards_hat );
		}



		/// <summary>
		/// Decides by the enum member's name instead of a list. Res_Food becomes "Res_Food", which
		/// starts with "Res_", so it returns true. Res_coll_anchor and Res_Key also return true, so
		/// collection items and the key count as resources. Obst_octopus returns false. A value
		/// with no named member formats as digits and so returns false. Each call builds a new
		/// string.
		/// </summary>
		public static bool IsResource (ObjectType objType)
		{
			return objType.ToString().StartsWith("Res_");
		}

		/// <summary>
		/// The four basic resource checks below each match one Res_ member. ObjectTypeToInfoName
		/// gives them resources01 to resources04 in the same order.
		/// </summary>
		public static bool IsFood (ObjectType objType)
		{
			return objType == ObjectType.Res_Food;
		}

		public static bool IsWood (ObjectType objType)
		{
			return objType == ObjectType.Res_Wood;
		}

		public static bool IsStone (ObjectType objType)
		{
			return objType == ObjectType.Res_Stone;
		}

		public static bool IsGem (ObjectType objType)
		{
			return objType == ObjectType.Res_Gem;
		}

		/// <summary>
		/// One check per Res_coll_ member. Together they accept the same fourteen members as
		/// IsCollectionItem, and each rejects the Obst_coll_ and Coll_ variants of its item.
		/// </summary>
		public static bool Iscoll_anchor (ObjectType objType)
		{
			return objType == ObjectType.Res_coll_anchor;
		}

		public static bool Iscoll_crystal_ball (ObjectType objType)
		{
			return objType == ObjectType.Res_coll_crystal_ball;
		}

		public static bool Iscoll_figurinegnome (ObjectType objType)
		{
			return objType == ObjectType.Res_coll_figurinegnome;
		}

		public static bool Iscoll_fortification_book (ObjectType objType)
		{
			return objType == ObjectType.Res_coll_fortification_book;
		}

		public static bool Iscoll_harpy_helmet (ObjectType objType)
		{
			return objType == ObjectType.Res_coll_harpy_helmet;
		}

		public static bool Iscoll_kraken_tentacle (ObjectType objType)
		{
			return objType == ObjectType.Res_coll_kraken_tentacle;
		}

		public static bool Iscoll_magic_coral (ObjectType objType)
		{
			return objType == ObjectType.Res_coll_magic_coral;
		}

		public static bool Iscoll_magic_wand (ObjectType objType)
		{
			return objType == ObjectType.Res_coll_magic_wand;
		}

		public static bool Iscoll_shark_jaws (ObjectType objType)
		{
			return objType == ObjectType.Res_coll_shark_jaws;
		}

		public static bool Iscoll_standardvictory (ObjectType objType)
		{
			return objType == ObjectType.Res_coll_standardvictory;
		}

		public static bool Iscoll_troll_club (ObjectType objType)
		{
			return objType == ObjectType.Res_coll_troll_club;
		}

		public static bool Iscoll_troll_crown (ObjectType objType)
		{
			return objType == ObjectType.Res_coll_troll_crown;
		}

		public static bool Iscoll_troll_shield (ObjectType objType)
		{
			return objType == ObjectType.Res_coll_troll_shield;
		}

		public static bool Iscoll_wizards_hat (ObjectType objType)
		{
			return objType == ObjectType.Res_coll_wizards_hat;
		}



		/// <summary>
		/// These match the Obst_coll_ counterparts of the collection items. All fourteen are in the
		/// IsObstacle chain, so each of these members also counts as an obstacle.
		/// </summary>
		public static bool IsObst_coll_anchor (ObjectType objType)
		{
			return objType == ObjectType.Obst_coll_anchor;
		}

		public static bool IsObst_coll_crystal_ball (ObjectType objType)
		{
			return objType == ObjectType.Obst_coll_crystal_ball;
		}

		public static bool IsObst_coll_figurinegnome (ObjectType objType)
		{
			return objType == ObjectType.Obst_coll_figurinegnome;
		}

		public static bool IsObst_coll_fortification_book (ObjectType objType)
		{
			return objType == ObjectType.Obst_coll_fortification_book;
		}

		public static bool IsObst_coll_harpy_helmet (ObjectType objType)
		{
			return objType == ObjectType.Obst_coll_harpy_helmet;
		}

		public static bool IsObst_coll_kraken_tentacle (ObjectType objType)
		{
			return objType == ObjectType.Obst_coll_kraken_tentacle;
		}

		public static bool IsObst_coll_magic_coral (ObjectType objType)
		{
			return objType == ObjectType.Obst_coll_magic_coral;
		}

		public static bool IsObst_coll_magic_wand (ObjectType objType)
		{
			return objType == ObjectType.Obst_coll_magic_wand;
		}

		public static bool IsObst_coll_shark_jaws (ObjectType objType)
		{
			return objType == ObjectType.Obst_coll_shark_jaws;
		}

		public static bool IsObst_coll_standardvictory (ObjectType objType)
		{
			return objType == ObjectType.Obst_coll_standardvictory;
		}

		public static bool IsObst_coll_troll_club (ObjectType objType)
		{
			return objType == ObjectType.Obst_coll_troll_club;
		}

		public static bool IsObst_coll_troll_crown (ObjectType objType)
		{
			return objType == ObjectType.Obst_coll_troll_crown;
		}

		public static bool IsObst_coll_troll_shield (ObjectType objType)
		{
			return objType == ObjectType.Obst_coll_troll_shield;
		}

		public static bool IsObst_coll_wizards_hat (ObjectType objType)
		{
			return objType == ObjectType.Obst_coll_wizards_hat;
		}






		/// <summary>
		/// The five bridge members are listed one by one. Obst_Bridge05 is included even though
		/// ObjectTypeToInfoName maps it to a key numbered apart from the first four.
		/// </summary>
		public static bool IsObst_Bridge (ObjectType objType)
		{
			return (objType == ObjectType.Obst_Bridge01 || objType == ObjectType.Obst_Bridge02 || objType == ObjectType.Obst_Bridge03 || objType == ObjectType.Obst_Bridge04 || objType == ObjectType.Obst_Bridge05);
		}

		/// <summary>
		/// Only Obst_Fern01 is matched. ObjectTypeToInfoName has no case for it, so it gets an
		/// empty key there.
		/// </summary>
		public static bool IsObst_Fern (ObjectType objType)
		{
			return (objType == ObjectType.Obst_Fern01 ) ;
		}

		/// <summary>
		/// Compares against the same member as IsWaterlily further down, so the two checks always
		/// give the same answer.
		/// </summary>
		public static bool IsObst_Waterlily (ObjectType objType)
		{
			return (objType == ObjectType.Obst_Waterlily ) ;
		}


		/// <summary>
		/// Stone, wood, swamp and pit obstacles each have three explicit tiers. All four checks are
		/// in the IsObstacle chain.
		/// </summary>
		public static bool IsObst_Stone (ObjectType objType)
		{
			return (objType == ObjectType.Obst_Stone01 || objType == ObjectType.Obst_Stone02 || objType == ObjectType.Obst_Stone03);
		}

		public static bool IsObst_Wood (ObjectType objType)
		{
			return (objType == ObjectType.Obst_Wood01 || objType == ObjectType.Obst_Wood02 || objType == ObjectType.Obst_Wood03);
		}

		public static bool IsObst_Swamp (ObjectType objType)
		{
			return (objType == ObjectType.Obst_Swamp01 || objType == ObjectType.Obst_Swamp02 || objType == ObjectType.Obst_Swamp03);
		}

		public static bool IsObst_Pit (ObjectType objType)
		{
			return (objType == ObjectType.Obst_Pit01 || objType == ObjectType.Obst_Pit02 || objType == ObjectType.Obst_Pit03);
		}

		/// <summary>
		/// From here on, most checks match a single Obj_ member. ObjectTypeToInfoName gives each of
		/// these members its own goal-object key.
		/// </summary>
		public static bool IsDeadTree (ObjectType objType)
		{
			return (objType == ObjectType.Obj_DeadTree);
		}

		public static bool IsGardenTree (ObjectType objType)
		{
			return (objType == ObjectType.Obj_GardenTree);
		}
		public static bool IsQuest_tables (ObjectType objType)
		{
			return (objType == ObjectType.Obj_Quest_tables);
		}

		public static bool IsStoneheadge (ObjectType objType)
		{
			return (objType == ObjectType.Obj_Stoneheadge);
		}

		public static bool IsMagicTree (ObjectType objType)
		{
			return (objType == ObjectType.Obj_MagicTree);
		}

		/// <summary>
		/// Obst_Bees is matched here but is left out of the IsObstacle chain.
		/// </summary>
		public static bool IsObst_Bees (ObjectType objType)
		{
			return (objType == ObjectType.Obst_Bees);
		}
		/// <summary>
		/// The member is spelled Obj_Behives in the enum, and the check uses that spelling.
		/// </summary>
		public static bool IsBeeHives (ObjectType objType)
		{
			return (objType == ObjectType.Obj_Behives);
		}

		public static bool IsMagicLamp (ObjectType objType)
		{
			return (objType == ObjectType.Obj_MagicLamp);
		}

		/// <summary>
		/// Obst_Ifrit, like Obst_Geese below, has its own check but is not part of IsObstacle.
		/// </summary>
		public static bool IsObst_Ifrit (ObjectType objType)
		{
			return (objType == ObjectType.Obst_Ifrit);
		}

		public static bool IsObst_Geese (ObjectType objType)
		{
			return (objType == ObjectType.Obst_Geese);
		}

		public static bool IsBarn (ObjectType objType)
		{
			return (objType == ObjectType.Obj_Barn);
		}

		public static bool IsFishNet (ObjectType objType)
		{
			return (objType == ObjectType.Obj_FishNet);
		}

		public static bool IsTower (ObjectType objType)
		{
			return (objType == ObjectType.Obj_Tower);
		}

		public static bool IsCastle (ObjectType objType)
		{
			return (objType == ObjectType.Obj_Castle);
		}

		public static bool IsStatue (ObjectType objType)
		{
			return (objType == ObjectType.Obj_Statue);
		}

		public static bool IsWharf (ObjectType objType)
		{
			return (objType == ObjectType.Obj_Wharf);
		}

		/// <summary>
		/// Matches Obst_Waterlily, an obstacle member, despite having no Obst prefix in its own
		/// name, and agrees with IsObst_Waterlily in every case.
		/// </summary>
		public static bool IsWaterlily (ObjectType objType)
		{
			return (objType == ObjectType.Obst_Waterlily);
		}
		public static bool IsPortal (ObjectType objType)
		{
			return (objType == ObjectType.Obj_Portal);
		}

		public static bool IsCableway (ObjectType objType)
		{
			return (objType == ObjectType.Obj_Cableway);
		}

		public static bool IsAltar (ObjectType objType)
		{
			return (objType == ObjectType.Obj_Altar);
		}

		public static bool IsWaterColumn (ObjectType objType)
		{
			return (objType == ObjectType.Obj_WaterColumn);
		}

		// general
		public static bool IsProductionBuilding (ObjectType objType)
		{
			return IsMill (objType) || IsMine (objType) || IsQuarry (objType) || IsSawmill (objType);
		}

		public static bool IsHall (ObjectType objType)
		{
			return objType == ObjectType.Obj_Hall;
		}

		/// <summary>
		/// Tests the kObject_Enemy_Gremlin member, which sits outside the Obj_/Obst_/Res_ naming
		/// used by most checks here.
		/// </summary>
		public static bool IsGremlin (ObjectType objType)
		{
			return objType == ObjectType.kObject_Enemy_Gremlin;
		}

		public static bool IsChest (ObjectType objType)
		{
			return objType == ObjectType.kObject_Enemy_Chest;
		}

		/// <summary>
		/// Matches both Obst_Slepyhead members. They map to different keys in ObjectTypeToInfoName.
		/// </summary>
		public static bool IsObst_Sleepyhead (ObjectType objType)
		{
			return (objType == ObjectType.Obst_Slepyhead || objType == ObjectType.Obst_Slepyhead2);
		}

		/// <summary>
		/// Both troll members are accepted. ObjectTypeToInfoName gives them the same key.
		/// </summary>
		public static bool IsObst_Troll (ObjectType objType)
		{
			return (objType == ObjectType.Obst_Troll || objType == ObjectType.Obst_Troll2);
		}

		/// <summary>
		/// Both fish members are accepted. ObjectTypeToInfoName maps Obst_Fish to fish02 and
		/// Obst_Fish2 to fish01.
		/// </summary>
		public static bool IsObst_Fish (ObjectType objType)
		{
			return (objType == ObjectType.Obst_Fish || objType == ObjectType.Obst_Fish2);
		}

		public static bool IsObst_Stonewall (ObjectType objType)
		{
			return (objType == ObjectType.Obst_Stonewall);
		}

		public static bool IsObst_Shark (ObjectType objType)
		{
			return (objType == ObjectType.Obst_Shark);
		}

		public static bool IsObst_Tornado (ObjectType objType)
		{
			return (objType == ObjectType.Obst_Tornado);
		}

		public static bool IsObst_Bats (ObjectType objType)
		{
			return (objType == ObjectType.Obst_Bats);
		}

		/// <summary>
		/// Tests kObject_Obj_Lantern01, a member with a different prefix from the Obj_JackLantern
		/// tested by the next check.
		/// </summary>
		public static bool IsLantern (ObjectType objType)
		{
			return (objType == ObjectType.kObject_Obj_Lantern01);
		}

		public static bool IsJackLantern (ObjectType objType)
		{
			return objType == ObjectType.Obj_JackLantern;
		}

		/// <summary>
		/// Returns true for exactly Obst_Wood01. It therefore agrees with IsObst_Wood for that one
		/// member and returns false for Obst_Wood02 and Obst_Wood03.
		/// </summary>
		public static bool IsObst_Ket (ObjectType objType)
		{
			return objType == ObjectType.Obst_Wood01;
		}

		/// <summary>
		/// Res_Key also passes IsResource, because its name starts with "Res_".
		/// </summary>
		public static bool IsKey (ObjectType objType)
		{
			return objType == ObjectType.Res_Key;
		}

		public static bool IsObst_Ghost (ObjectType objType)
		{
			return objType == ObjectType.Obst_Ghost;
		}

		public static bool IsObst_Wolf (ObjectType objType)
		{
			return objType == ObjectType.Obst_Wolf;
		}

		public static bool IsObst_Idol (ObjectType objType)
		{
			return objType == ObjectType.Obst_Idol;
		}

		public static bool IsRock_pass (ObjectType objType)
		{
			return objType == ObjectType.Obj_Rock_pass;
		}
		
		public static bool IsTables (ObjectType objType)
		{
			return objType == ObjectType.Obj_Tables;
		}

		public static bool IsObelisk (ObjectType objType)
		{
			return objType == ObjectType.Obj_Obelisk;
		}

		public static bool IsFlyship (ObjectType objType)
		{
			return objType == ObjectType.Obj_Flyship;
		}

		public static bool IsGap (ObjectType objType)
		{
			return objType == ObjectType.Obj_Gap;
		}

		public static bool IsWall (ObjectType objType)
		{
			return objType == ObjectType.Obj_Wall;
		}

		public static bool IsDef_tower (ObjectType objType)
		{
			return objType == ObjectType.Obj_Def_tower;
		}

		public static bool IsRudnik (ObjectType objType)
		{
			return objType == ObjectType.Obj_Rudnik;
		}

		public static bool IsHeaven_forge (ObjectType objType)
		{
			return objType == ObjectType.Obj_Heaven_forge;
		}

		public static bool IsCrystals (ObjectType objType)
		{
			return objType == ObjectType.Obj_Crystals;
		}

		public static bool IsKuvshin (ObjectType objType)
		{
			return objType == ObjectType.Obj_Kuvshin;
		}

		public static bool IsObst_Bear (ObjectType objType)
		{
			return objType == ObjectType.Obst_Bear;
		}

		public static bool IsChristmasTree (ObjectType objType)
		{
			return objType == ObjectType.Obj_Christmas_Tree;
		}

		public static bool IsChristmasBall (ObjectType objType)
		{
			return objType == ObjectType.Obj_Christmas_Ball;
		}

		/// <summary>
		/// Works out the next tier for an object. Any farm returns Obj_Farm01. House, fireman,
		/// wizard, humorist, workshop, healer and production types either return a special member
		/// unchanged or get the number at the end of their name raised by one. Everything else
		/// returns Obj_None, which is also the result whenever no next member exists.
		/// </summary>
		public static ObjectType GetUpgradeType (ObjectType type)
		{
			// Farms are checked first, so a farm never reaches the name-suffix step below.
			if (IsFarm (type)) {
				return ObjectType.Obj_Farm01;
			} else if (IsHouse (type) || IsFiremanHouse (type) || IsWizardHouse (type) || IsProductionBuilding (type) || IsHumoristHouse (type) 
				||IsWorkshopHouse(type) || IsHealerHouse(type)
				) {
				// These checks run only for types the outer condition has already accepted. When
				// one matches, the method returns the same type it tested, so that type is never
				// moved on to a next tier.
				if (IsLantern (type)) 
			      {
				   return ObjectType.kObject_Obj_Lantern01;
			      } 
				if (IsJackLantern (type))
			      {
				   return ObjectType.Obj_JackLantern;
			      } 
				   
				if (IsChristmasTree (type)) 
			      {
				   return ObjectType.Obj_Christmas_Tree;
			      } 
				   
				if (IsChristmasBall (type)) 
				 {
				   return ObjectType.Obj_Christmas_Ball;
			      } 
				 
				if (IsRock_pass (type)) 
				 {
				   return ObjectType.Obj_Rock_pass;
			      } 
				
				if (IsTables (type)) 
				 {
				   return ObjectType.Obj_Tables;
			      } 
				
				if (IsObelisk (type)) 
				 {
				   return ObjectType.Obj_Obelisk;
			      } 
				
				if (IsFlyship (type)) 
				 {
				   return ObjectType.Obj_Flyship;
			      } 
				if (IsGap (type)) 
				 {
				   return ObjectType.Obj_Gap;
			      } 
				if (IsWall (type)) 
				 {
				   return ObjectType.Obj_Wall;
			      } 
				if (IsDef_tower (type)) 
				 {
				   return ObjectType.Obj_Def_tower;
			      } 
				if (IsRudnik (type)) 
				 {
				   return ObjectType.Obj_Rudnik;
			      } 
				  if (IsHeaven_forge (type)) 
				 {
				   return ObjectType.Obj_Heaven_forge;
			      } 
				 if (IsCrystals (type)) 
				 {
				   return ObjectType.Obj_Crystals;
			      } 
				 if (IsKuvshin (type)) 
				 {
				   return ObjectType.Obj_Kuvshin;
			      } 
				// The name is split into its last two characters and the rest. For Obj_House01,
				// numStr is "01" and nonNum is "Obj_House". The step assumes the name has at least
				// two characters, which holds for the names in this enum.
				string typeName = type.ToString ();
				string numStr = typeName.Substring (typeName.Length - 2, 2);
				string nonNum = typeName.Substring (0, typeName.Length - 2);

				int num = 0;
				// If the last two characters are not a number, there is no tier to advance. For
				// example, Obj_HealerHouse ends in "se", parsing fails, and the result is
				// Obj_None.
				if (!int.TryParse (numStr, out num)) {
					return ObjectType.Obj_None;
				}

				ObjectType newtype = ObjectType.Obj_None;
				// Raising the number and formatting it with "D2" keeps the two-digit form. For
				// example, 1 becomes "02", giving "Obj_House02". Without the padding the name
				// would be "Obj_House2", which would not match the numbered members.
				num++;
				string newName = nonNum + num.ToString ("D2");
				// Enum.Parse throws on a name it does not know, so IsDefined is checked first.
				// When no member by the new name exists, as for the top tier of a family that has
				// no 04 member, newtype stays Obj_None.
				if (System.Enum.IsDefined (typeof(ObjectType), newName)) {
					newtype = (ObjectType)System.Enum.Parse (typeof(ObjectType), newName);
				}
				return newtype;
			}
			// Reached by any type outside the farm and building families accepted above, such as
			// obstacles or resources.
			return ObjectType.Obj_None;
		}

		/// <summary>
		/// Returns the number it receives unchanged for every input, including values that match no
		/// ObjectType member.
		/// </summary>
		public static int UpdateObjType (int oldObjType)
		{
			return oldObjType;
		}



		/// <summary>
		/// Maps an object type to a string key. Obj_BuildingPlace and every type without a case
		/// both return an empty string, so the two cannot be told apart. Keys are not unique: for
		/// example, Obst_Troll and Obst_Troll2 share one key, and Obst_gapr shares Obj_Gap's key,
		/// so the mapping cannot be reversed to find the type.
		/// </summary>
		public static string ObjectTypeToInfoName (ObjectType objType)
		{
			switch (objType) {
				case ObjectType.Obj_BuildingPlace:
					return string.Empty;
				case ObjectType.Obj_Hall:
					return "game_hnt_market";
				case ObjectType.Obj_House01:
					return "game_hnt_build01_upgrade01";
				case ObjectType.Obj_House02:
					return "game_hnt_build01_upgrade02";
				case ObjectType.Obj_House03:
					return "game_hnt_build01_upgrade03";
				
				case ObjectType.Obj_WizardHouse01:
					return "game_hnt_build02_upgrade01";
				case ObjectType.Obj_WizardHouse02:
					return "game_hnt_build02_upgrade02";
				case ObjectType.Obj_WizardHouse03:
					return "game_hnt_build02_upgrade03";
				case ObjectType.Obj_FiremanHouse01:
					return "game_hnt_build03_upgrade01";
				case ObjectType.Obj_FiremanHouse02:
					return "game_hnt_build03_upgrade02";
				case ObjectType.Obj_FiremanHouse03:
					return "game_hnt_build03_upgrade03";
				// The humorist houses use keys with a gnt prefix and build09, unlike the hnt build
				// keys around them.
				case ObjectType.Obj_HumoristHouse01:
					return "game_gnt_build09_upgrade01";
				case ObjectType.Obj_HumoristHouse02:
					return "game_gnt_build09_upgrade02";
				case ObjectType.Obj_HumoristHouse03:
					return "game_gnt_build09_upgrade03";
				case ObjectType.Obj_Mill01:
					return "game_hnt_build04_upgrade01";
				case ObjectType.Obj_Mill02:
					return "game_hnt_build04_upgrade02";
				case ObjectType.Obj_Mill03:
					return "game_hnt_build04_upgrade03";

				case ObjectType.Obj_Sawmill01:
					return "game_hnt_build05_upgrade01";
				case ObjectType.Obj_Sawmill02:
					return "game_hnt_build05_upgrade02";
				case ObjectType.Obj_Sawmill03:
					return "game_hnt_build05_upgrade03";

				case ObjectType.Obj_Quarry01:
					return "game_hnt_build06_upgrade01";
				case ObjectType.Obj_Quarry02:
					return "game_hnt_build06_upgrade02";
				case ObjectType.Obj_Quarry03:
					return "game_hnt_build06_upgrade03";

				case ObjectType.Obj_Mine01:
					return "game_hnt_build07_upgrade01";
				case ObjectType.Obj_Mine02:
					return "game_hnt_build07_upgrade02";
				case ObjectType.Obj_Mine03:
					return "game_hnt_build07_upgrade03";

				// The first farm uses an area key, and the later farms use version keys numbered
				// one below their own tier. For example, Obj_Farm02 maps to version01.
				case ObjectType.Obj_Farm01:
					return "game_hnt_build_area08";
				case ObjectType.Obj_Farm02:
					return "game_hnt_build08_version01";
				case ObjectType.Obj_Farm03:
					return "game_hnt_build08_version02";
				case ObjectType.Obj_Farm04:
					return "game_hnt_build08_version03";

				case ObjectType.Obj_DeadTree:
					return "game_hnt_goal_object01";
				case ObjectType.Obj_GardenTree:
					return "game_hnt_goal_object02";
				case ObjectType.Obj_Stoneheadge:
					return "game_hnt_goal_object03";
				case ObjectType.Obj_WaterColumn:
					return "game_hnt_goal_object04";
				case ObjectType.Obj_MagicTree:
					return "game_hnt_goal_object05";
				case ObjectType.Obj_Behives:
					return "game_hnt_goal_object06";
				case ObjectType.Obj_FishNet:
					return "game_hnt_goal_object07";
				case ObjectType.Obj_Tower:
					return "game_hnt_goal_object08";
				case ObjectType.Obj_Wharf:
					return "game_hnt_goal_object11";
				case ObjectType.Obj_Portal:
					return "game_hnt_portal";
				case ObjectType.Obj_Altar:
					return "game_hnt_altar";
				case ObjectType.Obst_Waterlily:
					return "game_hnt_obstacle07";
				case ObjectType.Obst_Bees:
					return "game_hnt_obstacle05";

				case ObjectType.Obst_Stone01:
					return "game_hnt_resourceobstacle01_upgrade01";
				case ObjectType.Obst_Stone02:
					return "game_hnt_resourceobstacle01_upgrade02";
				case ObjectType.Obst_Stone03:
					return "game_hnt_resourceobstacle01_upgrade03";

				case ObjectType.Obst_Wood01:
					return "game_hnt_resourceobstacle02_upgrade01";
				case ObjectType.Obst_Wood02:
					return "game_hnt_resourceobstacle02_upgrade02";
				case ObjectType.Obst_Wood03:
					return "game_hnt_resourceobstacle02_upgrade03";

				case ObjectType.Obst_Swamp01:
					return "game_hnt_obstacle01_upgrade01";
				case ObjectType.Obst_Swamp02:
					return "game_hnt_obstacle01_upgrade02";
				case ObjectType.Obst_Swamp03:
					return "game_hnt_obstacle01_upgrade03";

				case ObjectType.Obst_Pit01:
					return "game_hnt_obstacle02_upgrade01";
				case ObjectType.Obst_Pit02:
					return "game_hnt_obstacle02_upgrade02";
				case ObjectType.Obst_Pit03:
					return "game_hnt_obstacle02_upgrade03";

				// Bridges 01 to 04 map to obstacle01 to obstacle04, but Obst_Bridge05 maps to
				// obstacle15.
				case ObjectType.Obst_Bridge01:
					return "game_hnt_obstacle01";
				case ObjectType.Obst_Bridge02:
					return "game_hnt_obstacle02";
				case ObjectType.Obst_Bridge03:
					return "game_hnt_obstacle03";
				case ObjectType.Obst_Bridge04:
					return "game_hnt_obstacle04";
				case ObjectType.Obst_Bridge05:
					return "game_hnt_obstacle15";

				case ObjectType.Res_Food:
					return "game_hnt_resources01";
				case ObjectType.Res_Wood:
					return "game_hnt_resources02";
				case ObjectType.Res_Stone:
					return "game_hnt_resources03";
				case ObjectType.Res_Gem:
					return "game_hnt_resources04";
				case ObjectType.Obj_Statue:
					return "game_hnt_goal_object12";
				case ObjectType.Obj_Cableway:
					return "game_hnt_monorail";
				case ObjectType.Obst_Troll:
					return "game_hnt_obstacle08";
				case ObjectType.Obst_Troll2:
					return "game_hnt_obstacle08";
				case ObjectType.Obst_Slepyhead:
					return "game_hnt_obstacle09";
				case ObjectType.Obj_Castle:
					return "game_hnt_goal_object10";
				case ObjectType.kObject_Obj_Lantern01:
					return "game_hnt_goal_object13";
				case ObjectType.Obst_Slepyhead2:
					return "game_hnt_obstacle12";
				case ObjectType.Obj_JackLantern:
					return "game_hnt_goal_object13";
				case ObjectType.Res_Key:
					return "game_hnt_goal_object14";
				case ObjectType.Obst_Ghost:
					return "game_hnt_obstacle11";
				case ObjectType.Obst_Wolf:
					return "game_hnt_obstacle12";
				case ObjectType.Obst_Idol:
					return "game_hnt_obstacle11";
				case ObjectType.Obst_Bear:
					return "game_hnt_obstacle12";
				case ObjectType.Obj_Christmas_Tree:
					return "game_hnt_goal_object13";
				case ObjectType.Obj_Christmas_Ball:
					return "game_hnt_goal_object14";

				case ObjectType.Obj_Rock_pass:
					return "game_hnt_goal_rock_pass";

				case ObjectType.Obj_Obelisk:
					return "game_hnt_goal_obelisk";

				case ObjectType.Obj_Flyship:
					return "game_hnt_goal_flyship";

				case ObjectType.Obj_Gap:
					return "game_hnt_goal_gap";

				case ObjectType.Obj_Wall:
					return "game_hnt_goal_wall";

				case ObjectType.Obj_Def_tower:
					return "game_hnt_goal_def_tower";

				case ObjectType.Obj_Rudnik:
					return "game_hnt_goal_rudnik";

				case ObjectType.Obj_Heaven_forge:
					return "game_hnt_goal_heaven_forge";

				case ObjectType.Obj_Crystals:
					return "game_hnt_goal_ctystals";

				case ObjectType.Obst_octopus:
					return "game_hnt_resourceobstacle62";
				// Each Res_/Obst_ pair here shares a number, such as 62 for octopus and 63 for
				// obelus. The resource form uses a resources key and the obstacle form a
				// resourceobstacle key, except Obst_gapr, which takes the Obj_Gap key.
				case ObjectType.Res_octopus:
					return "game_hnt_resources62";

				case ObjectType.Obst_obelus:
					return "game_hnt_resourceobstacle63";
				case ObjectType.Res_obelus:
					return "game_hnt_resources63";

				case ObjectType.Obst_gapr:
					return "game_hnt_goal_gap";
				case ObjectType.Res_gapr:
					return "game_hnt_resources64";

				case ObjectType.Obst_crystalr:
					return "game_hnt_resourceobstacle65";
				case ObjectType.Res_crystalr:
					return "game_hnt_resources65";
				case ObjectType.Obj_Tables:
					return "game_hnt_goal_tables";

				case ObjectType.Obst_Fish:
					return "game_hnt_fish02";
				case ObjectType.Obst_Fish2:
					return "game_hnt_fish01";
				case ObjectType.Obst_Tornado:
					return "game_hnt_tornado";
				case ObjectType.Obst_Stonewall:
					return "game_hnt_stonewall";
				case ObjectType.Obst_Shark:
					return "game_hnt_shark";
				case ObjectType.Obst_Bats:
					return "game_hnt_bats";
				case ObjectType.Obj_Quest_tables:
					return "game_hnt_qtables";	
				
				// The three workshop tiers follow three different key patterns, so a key for
				// another tier cannot be built from this one.
				case ObjectType.Obj_WorkshopHouse01:
					return "game_gnt_workshop_upgrade01";
				case ObjectType.Obj_WorkshopHouse02:
					return "game_gnt_build49_upgrade02";
				case ObjectType.Obj_WorkshopHouse03:
					return "game_gnt_build049_upgrade03";
				case ObjectType.Obj_HealerHouse:
					return "game_gnt_healer";


				case ObjectType.Obst_Ifrit:
					return "game_hnt_ifrit";
				case ObjectType.Obst_Geese:
					return "game_hnt_geese";
				case ObjectType.Obj_Barn:
					return "game_hnt_geese";
				case ObjectType.Obj_MagicLamp:
					return "game_hnt_ifrit";
				//Коллекционные предметы:
				case ObjectType.Res_coll_anchor:
					// Each Res_coll_ title key here matches the title that
					// GetCollectionItemStrings gives the same member.
					return "collinfopanel_title_03";
				case ObjectType.Res_coll_crystal_ball:
					return "collinfopanel_title_04";
				case ObjectType.Res_coll_figurinegnome:
					return "collinfopanel_title_14";
				case ObjectType.Res_coll_fortification_book:
					return "collinfopanel_title_08";
				case ObjectType.Res_coll_harpy_helmet:
					return "collinfopanel_title_07";
				case ObjectType.Res_coll_kraken_tentacle:
					return "collinfopanel_title_13";
				case ObjectType.Res_coll_magic_coral:
					return "collinfopanel_title_01";
				case ObjectType.Res_coll_magic_wand:
					return "collinfopanel_title_05";
				case ObjectType.Res_coll_shark_jaws:
					return "collinfopanel_title_02";
				case ObjectType.Res_coll_standardvictory:
					return "collinfopanel_title_09";
				case ObjectType.Res_coll_troll_club:
					return "collinfopanel_title_11";
				case ObjectType.Res_coll_troll_crown:
					return "collinfopanel_title_12";
				case ObjectType.Res_coll_troll_shield:
					return "collinfopanel_title_10";
				case ObjectType.Res_coll_wizards_hat:
					return "collinfopanel_title_06";

				// Each Obst_coll_ member, and each Coll_ member in the next group, resolves to the
				// same title key as its Res_coll_ counterpart. So all three forms of an item show
				// one title. For example, Res_coll_anchor, Obst_coll_anchor and Coll_anchor all
				// give title_03.
				case ObjectType.Obst_coll_anchor:
					return "collinfopanel_title_03";
				case ObjectType.Obst_coll_crystal_ball:
					return "collinfopanel_title_04";
				case ObjectType.Obst_coll_figurinegnome:
					return "collinfopanel_title_14";
				case ObjectType.Obst_coll_fortification_book:
					return "collinfopanel_title_08";
				case ObjectType.Obst_coll_harpy_helmet:
					return "collinfopanel_title_07";
				case ObjectType.Obst_coll_kraken_tentacle:
					return "collinfopanel_title_13";
				case ObjectType.Obst_coll_magic_coral:
					return "collinfopanel_title_01";
				case ObjectType.Obst_coll_magic_wand:
					return "collinfopanel_title_05";
				case ObjectType.Obst_coll_shark_jaws:
					return "collinfopanel_title_02";
				case ObjectType.Obst_coll_standardvictory:
					return "collinfopanel_title_09";
				case ObjectType.Obst_coll_troll_club:
					return "collinfopanel_title_11";
				case ObjectType.Obst_coll_troll_crown:
					return "collinfopanel_title_12";
				case ObjectType.Obst_coll_troll_shield:
					return "collinfopanel_title_10";
				case ObjectType.Obst_coll_wizards_hat:
					return "collinfopanel_title_06";

				case ObjectType.Coll_anchor:
					return "collinfopanel_title_03";
				case ObjectType.Coll_crystal_ball:
					return "collinfopanel_title_04";
				case ObjectType.Coll_figurinegnome:
					return "collinfopanel_title_14";
				case ObjectType.Coll_fortification_book:
					return "collinfopanel_title_08";
				case ObjectType.Coll_harpy_helmet:
					return "collinfopanel_title_07";
				case ObjectType.Coll_kraken_tentacle:
					return "collinfopanel_title_13";
				case ObjectType.Coll_magic_coral:
					return "collinfopanel_title_01";
				case ObjectType.Coll_magic_wand:
					return "collinfopanel_title_05";
				case ObjectType.Coll_shark_jaws:
					return "collinfopanel_title_02";
				case ObjectType.Coll_standardvictory:
					return "collinfopanel_title_09";
				case ObjectType.Coll_troll_club:
					return "collinfopanel_title_11";
				case ObjectType.Coll_troll_crown:
					return "collinfopanel_title_12";
				case ObjectType.Coll_troll_shield:
					return "collinfopanel_title_10";
				case ObjectType.Coll_wizards_hat:
					return "collinfopanel_title_06";

				// Obj_chest_product has a key here, while kObject_Enemy_Chest, tested by IsChest,
				// has none and so falls to the empty default.
				case ObjectType.Obj_chest_product:
					return "game_hnt_goal_chest";	
				case ObjectType.Obj_Kuvshin:
					return "game_hnt_goal_kuvshin";	




				// Any type not listed above, including Obst_Fern01 and values that match no
				// member, returns an empty string.
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Casts the integer straight to TaskType without a range check. The cast itself never
		/// throws, and a number that matches no member falls to the empty default of the overload
		/// below.
		/// </summary>
		public static string TaskToString (int task)
		{
			return TaskToString ((TaskType)task);
		}

		/// <summary>
		/// Maps a task to a string key, or an empty string if the task is not listed. Several tasks
		/// share keys: for example, build_lantern, build_jack_lantern and build_christmas_tree all
		/// return goal65, and gather_gapr returns the same key as build_gap.
		/// </summary>
		public static string TaskToString (TaskType task)
		{
			switch (task) {
				case TaskType.gather_food:
					return "goal_txt_goal01";
				case TaskType.gather_wood:
					return "goal_txt_goal02";
				case TaskType.gather_stone:
					return "goal_txt_goal03";
				case TaskType.gather_gem:
					return "goal_txt_goal04";

				case TaskType.build_worker_house01:
					return "goal_txt_goal05";
				case TaskType.build_worker_house02:
					return "goal_txt_goal06";
				case TaskType.build_worker_house03:
					return "goal_txt_goal07";

				case TaskType.build_wizard_house01:
					return "goal_txt_goal08";
				case TaskType.build_wizard_house02:
					return "goal_txt_goal09";
				case TaskType.build_wizard_house03:
					return "goal_txt_goal10";

				case TaskType.build_fireman_house01:
					return "goal_txt_goal11";
				case TaskType.build_fireman_house02:
					return "goal_txt_goal12";
				case TaskType.build_fireman_house03:
					return "goal_txt_goal13";

				case TaskType.build_mill01:
					return "goal_txt_goal14";
				case TaskType.build_mill02:
					return "goal_txt_goal15";
				case TaskType.build_mill03:
					return "goal_txt_goal16";

				case TaskType.build_sawmill01:
					return "goal_txt_goal17";
				case TaskType.build_sawmill02:
					return "goal_txt_goal18";
				case TaskType.build_sawmill03:
					return "goal_txt_goal19";

				case TaskType.build_quarry01:
					return "goal_txt_goal20";
				case TaskType.build_quarry02:
					return "goal_txt_goal21";
				case TaskType.build_quarry03:
					return "goal_txt_goal22";

				case TaskType.build_mine01:
					return "goal_txt_goal23";
				case TaskType.build_mine02:
					return "goal_txt_goal24";
				case TaskType.build_mine03:
					return "goal_txt_goal25";

				case TaskType.remove_stone:
					return "goal_txt_goal26";
				case TaskType.remove_wood:
					return "goal_txt_goal27";

				case TaskType.remove_swamp:
					return "goal_txt_goal28";

				case TaskType.remove_pit:
					return "goal_txt_goal29";

				case TaskType.build_bridge:
					return "goal_txt_goal30";

				case TaskType.move_big_stone:
					return "goal_txt_goal31";

				case TaskType.take_seed:
					return "goal_txt_goal32";

				case TaskType.restore_beehive:
					return "goal_txt_goal33";

				case TaskType.enable_portal:
					return "goal_txt_goal34";

				case TaskType.restore_wharf:
					return "goal_txt_goal35";

				case TaskType.feed_fire:
					return "goal_txt_goal36";

				case TaskType.plant_tree:
					return "goal_txt_goal37";
				case TaskType.plant_tree01:
					return "goal_txt_goal38";
				case TaskType.plant_tree02:
					return "goal_txt_goal39";
				case TaskType.plant_tree03:
					return "goal_txt_goal40";
				case TaskType.plant_tree04:
					return "goal_txt_goal41";
				case TaskType.plant_tree05:
					return "goal_txt_goal42";
				case TaskType.plant_tree06:
					return "goal_txt_goal43";

				case TaskType.plant_tree07:
					return "goal_txt_goal44";

				case TaskType.restore_tree:
					return "goal_txt_goal45";
				case TaskType.plant_waterlily:
					return "goal_txt_goal46";

				case TaskType.build_megalith:
					return "goal_txt_goal47";

				case TaskType.restore_farm:
					return "goal_txt_goal48";

				case TaskType.burn_signal_fire:
					return "goal_txt_goal49";

				// Goal numbers are not contiguous: restore_net jumps to goal51, and turn_on_scene
				// and restore_castle both use goal57.
				case TaskType.restore_net:
					return "goal_txt_goal51";

				case TaskType.restore_lotus:
					return "goal_txt_goal52";

				case TaskType.restore_altar:
					return "goal_txt_goal53";

				case TaskType.plant_big_tree:
					return "goal_txt_goal54";

				case TaskType.restore_well:
					return "goal_txt_goal55";

				case TaskType.set_table:
					return "goal_txt_goal56";

				case TaskType.turn_on_scene:
					return "goal_txt_goal57";

				case TaskType.build_statue:
					return "goal_txt_goal60";

				case TaskType.build_cableway:
					return "goal_txt_goal61";

				case TaskType.remove_troll:
					return "goal_txt_goal59";

				case TaskType.restore_castle:
					return "goal_txt_goal57";

				case TaskType.build_humorist_house01:
					return "goal_txt_goal62";

				case TaskType.build_humorist_house02:
					return "goal_txt_goal63";

				case TaskType.build_humorist_house03:
					return "goal_txt_goal64";

				case TaskType.build_lantern:
					return "goal_txt_goal65";

				case TaskType.build_watercolumn:
					return "goal_txt_goal66";

				case TaskType.build_jack_lantern:
					return "goal_txt_goal65";

				case TaskType.gather_key:
					return "goal_txt_goal67";
				case TaskType.remove_ghost:
					return "goal_txt_goal68";
				case TaskType.remove_wolf:
					return "goal_txt_goal69";
				case TaskType.remove_idol:
					return "goal_txt_goal69";
				case TaskType.remove_bear:
					return "goal_txt_goal68";
				case TaskType.build_christmas_tree:
					return "goal_txt_goal65";
				case TaskType.build_christmas_ball:
					return "goal_txt_goal67";
				case TaskType.remove_octopus:
					return "goal_txt_goal126";
				case TaskType.gather_octopus:
					return "goal_txt_goal127";
				case TaskType.remove_obelus:
					return "goal_txt_goal128";
				case TaskType.gather_obelus:
					return "goal_txt_goal129";
				case TaskType.remove_gapr:
					return "goal_txt_goal130";
				case TaskType.gather_gapr:
					return "goal_txt_gap";
				case TaskType.remove_crystalr:
					return "goal_txt_goal132";
				case TaskType.gather_crystalr:
					return "goal_txt_goal133";

				case TaskType.build_rock_pass:
					return "goal_txt_rock_pass";

				case TaskType.build_obelisk:
					return "goal_txt_obelisk";

				case TaskType.build_flyship:
					return "goal_txt_flyship";

				case TaskType.build_gap:
					return "goal_txt_gap";

				case TaskType.build_wall:
					return "goal_txt_wall";

				case TaskType.build_def_tower:
					return "goal_def_tower";

				case TaskType.build_rudnik:
					return "goal_txt_rudnik";

				case TaskType.build_heaven_forge:
					return "goal_txt_heaven_forg";

				case TaskType.build_crystals:
					return "goal_txt_crystals";
				case TaskType.build_tables:
					return "goal_txt_goaltables";
				case TaskType.remove_fish:
					return "goal_txt_goalfish";
				case TaskType.remove_tornado:
					return "goal_txt_goaltornado";
				case TaskType.remove_bats:
					return "goal_txt_goalbats";
				case TaskType.remove_stonewall:
					return "goal_txt_goalstonewall";
				case TaskType.remove_shark:
					return "goal_txt_goalshark";
				case TaskType.remove_fern:
					return "goal_txt_goalfern";
				case TaskType.restore_magiclamp:
					return "goal_txt_magiclamp";
				case TaskType.restore_barn:
					return "goal_txt_barn";

				// All fourteen collection-gathering tasks return goal134, so the key alone does
				// not say which item a task is about.
				case TaskType.gather_coll_anchor:
					return "goal_txt_goal134";
				case TaskType.gather_coll_crystal_ball:
					return "goal_txt_goal134";
				case TaskType.gather_coll_figurinegnome:
					return "goal_txt_goal134";
				case TaskType.gather_coll_fortification_book:
					return "goal_txt_goal134";
				case TaskType.gather_coll_harpy_helmet:
					return "goal_txt_goal134";
				case TaskType.gather_coll_kraken_tentacle:
					return "goal_txt_goal134";
				case TaskType.gather_coll_magic_coral:
					return "goal_txt_goal134";
				case TaskType.gather_coll_magic_wand:
					return "goal_txt_goal134";
				case TaskType.gather_coll_shark_jaws:
					return "goal_txt_goal134";
				case TaskType.gather_coll_standardvictory:
					return "goal_txt_goal134";
				case TaskType.gather_coll_troll_club:
					return "goal_txt_goal134";
				case TaskType.gather_coll_troll_crown:
					return "goal_txt_goal134";
				case TaskType.gather_coll_troll_shield:
					return "goal_txt_goal134";
				case TaskType.gather_coll_wizards_hat:
					return "goal_txt_goal134";

				case TaskType.open_chest_product:
					return "goal_txt_goalchest90";
				// These two building tasks return keys with a game_build prefix instead of the
				// goal_txt prefix used by most tasks.
				case TaskType.build_workshophouse01:
					return "game_build_workshop_upgrade01";
				case TaskType.build_healerhouse:
					return "game_build_healer_upgrade01";
				case TaskType.restore_buildings:
					return "goal_txt_restorebuildings";
				case TaskType.heal_units:
					return "goal_txt_healunits";
				case TaskType.plant_gapr:
					return "goal_txt_gapr";
				case TaskType.plant_crystalr:
					return "goal_txt_crystalr";
				case TaskType.remove_gremlins:
					return "goal_txt_removegremlins";
				case TaskType.build_kuvshin:
					return "goal_build_kuvshin";

				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Casts to AchievementType the same way the integer TaskToString overload does. A number
		/// with no member leaves both outputs empty.
		/// </summary>
		public static void GetTrophieStrings (int type, out string title, out string body)
		{
			GetTrophieStrings ((AchievementType)type, out title, out body);
		}

		/// <summary>
		/// Both out parameters are set to empty before the switch. This satisfies the C# rule that
		/// out parameters are assigned on every path, and it means unlisted achievements come back
		/// as two empty strings. Each listed case sets a name and a description key with the same
		/// goal number. For example, Miller gives goal13_name and goal13_description.
		/// </summary>
		public static void GetTrophieStrings (AchievementType type, out string title, out string body)
		{
			title = string.Empty;
			body = string.Empty;
			switch (type) {
				case AchievementType.Gardener:
					title = "achievements_txt_goal10_name";
					body = "achievements_txt_goal10_description";
					break;
				case AchievementType.Worker:
					title = "achievements_txt_goal08_name";
					body = "achievements_txt_goal08_description";
					break;
				case AchievementType.Builder:
					title = "achievements_txt_goal12_name";
					body = "achievements_txt_goal12_description";
					break;
				case AchievementType.Gremlin100:
					title = "achievements_txt_goal09_name";
					body = "achievements_txt_goal09_description";
					break;
				case AchievementType.Humourist:
					title = "achievements_txt_goal05_name";
					body = "achievements_txt_goal05_description";
					break;
				case AchievementType.Expert01:
					title = "achievements_txt_goal01_name";
					body = "achievements_txt_goal01_description";
					break;
				case AchievementType.Expert02:
					title = "achievements_txt_goal02_name";
					body = "achievements_txt_goal02_description";
					break;
				case AchievementType.Expert03:
					title = "achievements_txt_goal03_name";
					body = "achievements_txt_goal03_description";
					break;
				case AchievementType.Expert04:
					title = "achievements_txt_goal04_name";
					body = "achievements_txt_goal04_description";
					break;
				case AchievementType.BestoftheBest:
					title = "achievements_txt_goal07_name";
					body = "achievements_txt_goal07_description";
					break;
				case AchievementType.ClearRoads:
					title = "achievements_txt_goal06_name";
					body = "achievements_txt_goal06_description";
					break;
				case AchievementType.AllTrophies:
					title = "achievements_txt_goal15_name";
					body = "achievements_txt_goal15_description";
					break;
				case AchievementType.Miller:
					title = "achievements_txt_goal13_name";
					body = "achievements_txt_goal13_description";
					break;
				case AchievementType.OctopusHunter:
					title = "achievements_txt_goal14_name";
					body = "achievements_txt_goal14_description";
					break;
				case AchievementType.Healer:
					title = "achievements_txt_goal11_name";
					body = "achievements_txt_goal11_description";
					break;
				default:
					break;
			}
		}


		/// <summary>
		/// Fills a title and description key pair only for the fourteen Res_coll_ members. Each
		/// pair shares one two-digit number, for example 03 for the anchor. The Obst_coll_ and
		/// Coll_ forms return empty strings here, even though ObjectTypeToInfoName gives them
		/// titles.
		/// </summary>
		public static void GetCollectionItemStrings (ObjectType type, out string title, out string body)
		{
			title = string.Empty;
			body = string.Empty;
			switch (type) {
				case ObjectType.Res_coll_anchor:
					title = "collinfopanel_title_03";
					body = "collinfopanel_description_03";
					break;
				case ObjectType.Res_coll_crystal_ball:
					title = "collinfopanel_title_04";
					body = "collinfopanel_description_04";
					break;
				case ObjectType.Res_coll_figurinegnome:
					title = "collinfopanel_title_14";
					body = "collinfopanel_description_14";
					break;
				case ObjectType.Res_coll_fortification_book:
					title = "collinfopanel_title_08";
					body = "collinfopanel_description_08";
					break;
				case ObjectType.Res_coll_harpy_helmet:
					title = "collinfopanel_title_07";
					body = "collinfopanel_description_07";
					break;
				case ObjectType.Res_coll_kraken_tentacle:
					title = "collinfopanel_title_13";
					body = "collinfopanel_description_13";
					break;
				case ObjectType.Res_coll_magic_coral:
					title = "collinfopanel_title_01";
					body = "collinfopanel_description_01";
					break;
				case ObjectType.Res_coll_magic_wand:
					title = "collinfopanel_title_05";
					body = "collinfopanel_description_05";
					break;
				case ObjectType.Res_coll_shark_jaws:
					title = "collinfopanel_title_02";
					body = "collinfopanel_description_02";
					break;
				case ObjectType.Res_coll_standardvictory:
					title = "collinfopanel_title_09";
					body = "collinfopanel_description_09";
					break;
				case ObjectType.Res_coll_troll_club:
					title = "collinfopanel_title_11";
					body = "collinfopanel_description_11";
					break;
				case ObjectType.Res_coll_troll_crown:
					title = "collinfopanel_title_12";
					body = "collinfopanel_description_12";
					break;
				case ObjectType.Res_coll_troll_shield:
					title = "collinfopanel_title_10";
					body = "collinfopanel_description_10";
					break;
				case ObjectType.Res_coll_wizards_hat:
					title = "collinfopanel_title_06";
					body = "collinfopanel_description_06";
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Groups store-page address strings by platform. There are two kinds, another-games
		/// listing and a rating page, each with Android, IOS and MAC variants. They are public
		/// static fields rather than constants, so they are read when code uses them.
		/// </summary>
		public static class InGameConstants
		{
			public static string OtherGamesURL_Android = "https://play.google.com/store/apps/developer?id=Sample+Games";
			public static string OtherGamesURL_IOS = "https://itunes.apple.com/ru/developer/sample-games/id000000000";
			public static string OtherGamesURL_MAC = "https://itunes.apple.com/ru/developer/sample-games/id000000000";
			public static string RateURL_Android = "https://play.google.com/store/apps/details?id=com.example.game.premium.googleplay";
			public static string RateURL_IOS = "https://apps.apple.com/app/id0000000000";
			public static string RateURL_MAC = "https://apps.apple.com/app/id0000000001";
		}

		/// <summary>
		/// The integer values are written out explicitly, so an integer stored and later cast back
		/// recovers the same member even if the declaration order changes. Because NeedShow is 0,
		/// it is also the default value of this enum.
		/// </summary>
		public enum RatePanelModeType
		    {
		        NeedShow = 0,        
		        NeedShowOverFive = 1,
		        NotNeedShow = 2,     
		    }
	}
}
