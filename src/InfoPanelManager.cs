/*
 * Shows one hint panel above a clicked map object, listing what its next action costs and what it
 * yields. ShowInfoPanel sorts the object by ObjectType and current state into a helper, and each
 * helper picks localization keys for the title, need and give labels. Every helper ends in
 * InfoPanel. InfoPanel closes any open panel, moves the shared container over the object, and
 * fills the reused resNeed and resGive amounts from the game logic and data managers. It then
 * opens the panel variant sized to the number of needed resource types.
 */
using UnityEngine;


namespace TimeManagerEngine
{
	public class InfoPanelManager : wqLocalSingletonBehaviour<InfoPanelManager> {
		
		/// <summary>
		/// Parent of all panels; SetPosition moves only this transform, so every entry in panels
		/// appears at the same spot.
		/// </summary>
		public Transform panelsContainer;
		/// <summary>
		/// Indexed by the count of needed resource types minus one: entry 0 serves zero or one
		/// needed type, entry 1 serves two, and so on, so it needs an entry for every count that
		/// can occur.
		/// </summary>
		public InfoPanel[] panels;
		
		/// <summary>
		/// The panel opened last; HideInfoPanel closes it through this field and then resets it to
		/// null.
		/// </summary>
		private InfoPanel currShowedPanel;
		private Vector3 pos = Vector3.zero;
		/// <summary>
		/// Lifts the panel 100 units above the object on the y axis.
		/// </summary>
		private Vector3 panelOffset = new Vector3 (0, 100, 0);
		
		/// <summary>
		/// Action the game logic reports as available for the object; InfoPanel sets it and uses it
		/// for the cost lookup and the default reward.
		/// </summary>
		private ActionType objAction;
		/// <summary>
		/// Reused on every call: InfoPanel clears both at its start and passes these same instances
		/// to Show, so they hold only the latest call's values.
		/// </summary>
		private ResourcesAmount resNeed = new ResourcesAmount();
		private ResourcesAmount resGive = new ResourcesAmount();
		/// <summary>
		/// Loop index and needed-type count for InfoPanel, kept as fields rather than locals.
		/// </summary>
		private int i ;
		private int counter;
		/// <summary>
		/// Routes the object to a helper by its ObjectType. Types missing from the switch, and
		/// objects whose state check fails, open nothing and leave any panel already on screen as
		/// it is. Each type cast with as below must really be that class, or reading a field of the
		/// null result throws.
		/// </summary>
		public void ShowInfoPanel(BaseMapObject obj)
		{
			switch (obj.ObjectType)
			{
			case ObjectType.Obj_BuildingPlace:
			{
				InfoBuild(obj); break;
			}
			
			case ObjectType.Obj_House01:
			case ObjectType.Obj_House02:
			case ObjectType.Obj_WizardHouse01:
			case ObjectType.Obj_WizardHouse02:
			case ObjectType.Obj_FiremanHouse01:
			case ObjectType.Obj_FiremanHouse02:
			case ObjectType.Obj_HumoristHouse01:
			case ObjectType.Obj_HumoristHouse02:
			{
				InfoHouse(obj);  break;
			}
			
			case ObjectType.Obj_Mill01:
			case ObjectType.Obj_Mill02:
			case ObjectType.Obj_Sawmill01:
			case ObjectType.Obj_Sawmill02:
			case ObjectType.Obj_Quarry01:
			case ObjectType.Obj_Quarry02:
			case ObjectType.Obj_Mine01:
			case ObjectType.Obj_Mine02:
			{
				InfoProductionBuilding(obj); break;
			}
			
			case ObjectType.Obj_WorkshopHouse01:
			case ObjectType.Obj_WorkshopHouse02:
			case ObjectType.Obj_HealerHouse:
			{
				InfoUpgrade(obj); break;
			}
			
			case ObjectType.Obj_Rock_pass:
			case ObjectType.Obj_Obelisk:
			case ObjectType.Obj_Flyship:
			case ObjectType.Obj_Gap:
			case ObjectType.Obj_Wall:
			case ObjectType.Obj_Def_tower:
			case ObjectType.Obj_Rudnik:
			case ObjectType.Obj_Heaven_forge:
			case ObjectType.Obj_Crystals:
			case ObjectType.Obj_Tables:
			case ObjectType.Obj_Kuvshin:
			{
				// Quest objects get a cost panel only while unfinished; once complete, no panel
				// opens.
				if (!(obj as QuestObject).IsComplited){
					InfoNotGiveResources(obj);
				}
				break;
			}
			case ObjectType.Obj_House03:
			case ObjectType.Obj_WizardHouse03:
			case ObjectType.Obj_FiremanHouse03:
			case ObjectType.Obj_HumoristHouse03:
			{
				InfoHouse(obj); break;
			}
			
			case ObjectType.Obj_Mill03:
			case ObjectType.Obj_Sawmill03:
			case ObjectType.Obj_Quarry03:
			case ObjectType.Obj_Mine03:
			case ObjectType.Obj_WorkshopHouse03:
			{
				InfoProductionBuilding(obj); break;
			}
			
			case ObjectType.Obj_Farm01:
			case ObjectType.Obj_Farm02:
			case ObjectType.Obj_Farm03:
			case ObjectType.Obj_Farm04:
			{
				// A destroyed farm shows its rebuild panel; a working one shows what it costs and
				// yields.
				if ((obj as Farm).isDestroyed)
				{
					InfoBuild(obj);
				} 
				else
				{
					InfoGiveResources(obj);
				}
				break;
			}
			
			case ObjectType.Obst_Stone01:
			case ObjectType.Obst_Stone02:
			case ObjectType.Obst_Stone03:
			case ObjectType.Obst_Wood01:
			case ObjectType.Obst_Wood02:
			case ObjectType.Obst_Wood03:
			{
				InfoGiveResources(obj); break;
			}
			
			case ObjectType.Obst_Swamp01:
			case ObjectType.Obst_Swamp02:
			case ObjectType.Obst_Swamp03:
			case ObjectType.Obst_Pit01:
			case ObjectType.Obst_Pit02:
			case ObjectType.Obst_Pit03:
			case ObjectType.Obst_Bridge01:
			case ObjectType.Obst_Bridge02:
			case ObjectType.Obst_Bridge03:
			case ObjectType.Obst_Bridge04:
			case ObjectType.Obst_Slepyhead:
			case ObjectType.Obst_Waterlily:
			case ObjectType.Obst_Troll:
			case ObjectType.Obst_Fern01:
			case ObjectType.Obst_Troll2:
			case ObjectType.Obst_Slepyhead2:
			case ObjectType.Obst_Ghost:
			case ObjectType.Obst_Wolf:
			case ObjectType.Obst_Bear:
			case ObjectType.Obst_Idol:
			case ObjectType.Obst_Fish:
			case ObjectType.Obst_Fish2:
			case ObjectType.Obst_Bridge05:
			case ObjectType.Obst_coll_anchor:
			case ObjectType.Obst_coll_crystal_ball:
			case ObjectType.Obst_coll_figurinegnome:
			case ObjectType.Obst_coll_fortification_book:
			case ObjectType.Obst_coll_harpy_helmet:
			case ObjectType.Obst_coll_kraken_tentacle:
			case ObjectType.Obst_coll_magic_coral:
			case ObjectType.Obst_coll_magic_wand:
			case ObjectType.Obst_coll_shark_jaws:
			case ObjectType.Obst_coll_standardvictory:
			case ObjectType.Obst_coll_troll_club:
			case ObjectType.Obst_coll_troll_crown:
			case ObjectType.Obst_coll_troll_shield:
			case ObjectType.Obst_coll_wizards_hat:
			case ObjectType.Obst_Stonewall:
			case ObjectType.Obst_Tornado:
			case ObjectType.Obst_Bats:
			case ObjectType.Obst_Shark:
			{
				InfoNotGiveResources(obj); break;
			}
			
			case ObjectType.Res_Food:
			case ObjectType.Res_Wood:
			case ObjectType.Res_Stone:
			case ObjectType.Res_Gem:
			case ObjectType.Res_Key:
			case ObjectType.Res_coll_anchor:
			case ObjectType.Res_coll_crystal_ball:
			case ObjectType.Res_coll_figurinegnome:
			case ObjectType.Res_coll_fortification_book:
			case ObjectType.Res_coll_harpy_helmet:
			case ObjectType.Res_coll_kraken_tentacle:
			case ObjectType.Res_coll_magic_coral:
			case ObjectType.Res_coll_magic_wand:
			case ObjectType.Res_coll_shark_jaws:
			case ObjectType.Res_coll_standardvictory:
			case ObjectType.Res_coll_troll_club:
			case ObjectType.Res_coll_troll_crown:
			case ObjectType.Res_coll_troll_shield:
			case ObjectType.Res_coll_wizards_hat:
			{
				InfoGiveResources(obj); break;
			}

			case ObjectType.Obst_octopus:
			case ObjectType.Obst_obelus:
			{
				InfoGiveResources(obj); break;
			}
					
			case ObjectType.Res_table:
			case ObjectType.Res_octopus:
			case ObjectType.Res_obelus:
			case ObjectType.Res_gapr:
			case ObjectType.Res_crystalr:
			{
				InfoGiveResources(obj); break;
			}

			// The restorable objects from here on share one pattern: the cost-only panel appears
			// until the object is restored, activated or in its finished state, after which a
			// click opens nothing.
			case ObjectType.Obj_DeadTree:
			{
				if (!(obj as DeadTree).isRestored)
				{
					InfoNotGiveResources(obj);
				}
				break;
			}

			case ObjectType.Obj_Castle:
			{
				if (!(obj as Castle).isRestore)
				{
					InfoNotGiveResources(obj);
				}
				break;
			}

			case ObjectType.Obj_GardenTree:
			{
				if ((obj as GardenTree).state != GardenTree.State.tree) 
				{
					InfoNotGiveResources(obj);
				}
				break;
			}

			case ObjectType.Obj_Quest_tables:
			{
				if ((obj as QuestTables).state != QuestTables.State.tree) 
				{
					InfoNotGiveResources(obj);
				}
				break;
			}

			case ObjectType.Obj_Stoneheadge:
			{
				if (!(obj as Stoneheadge).isRestore)
				{
					InfoNotGiveResources(obj);
				}
				break;
			}

			case ObjectType.Obst_gapr:
			{
				if ((obj as QuestTables).state != QuestTables.State.tree)  
				{
					InfoNotGiveResources(obj);
				}
				break;
			}

			case ObjectType.Obst_crystalr:
			{
				if ((obj as QuestTables).state != QuestTables.State.tree)   
				{
					InfoNotGiveResources(obj);
				}
				break;
			}

			case ObjectType.Obj_WaterColumn:
			{
				// Unlike its neighbours, the water column shows its panel while isDestroyed is
				// true.
				if ((obj as WaterColumn).isDestroyed)   
				{
					InfoNotGiveResources(obj);
				}
				break;
			}

			case ObjectType.Obj_MagicTree:
			{
				if (!(obj as MagicTree).isRestore) 
				{
					InfoNotGiveResources(obj);
				}
				break;
			}

			case ObjectType.Obj_Behives:
			{
				if (!(obj as Beehives).isRestore)
				{
					InfoNotGiveResources(obj);
				}
				break;
			}

			case ObjectType.Obj_MagicLamp:
			{
				if (!(obj as MagicLamp).isRestore)
				{
					InfoNotGiveResources(obj);
				}
				break;
			}

			case ObjectType.Obj_Barn:
			{
				if (!(obj as Barn).isRestore)
				{
					InfoNotGiveResources(obj);
				}
				break;
			}

			case ObjectType.Obj_FishNet:
			{
				if (!(obj as FishNet).isRestore)
				{
					InfoNotGiveResources(obj);
				}
				break;
			}

			case ObjectType.Obj_Tower:
			{
				if (!(obj as Tower).isRestore)
				{
					InfoNotGiveResources(obj);
				}
				break;
			}

			case ObjectType.Obj_Portal:
			{
				if (!(obj as Portal).isActivated)
				{
					InfoNotGiveResources(obj);
				}
				break;
			}

			case ObjectType.Obj_Cableway:
			{
				if (!(obj as Cableway).isRestore)
				{
					InfoNotGiveResources(obj);
				}
				break;
			}

			case ObjectType.Obj_Wharf:
			{
				if (!(obj as Wharf).isRestore)
				{
					InfoNotGiveResources(obj);
				}
				break;
			}

			case ObjectType.Obj_Altar:
			{
				if (!(obj as Altar).isRestored)
				{
					InfoNotGiveResources(obj);
				}
				break;
			}

			case ObjectType.Obj_Statue:
			{
				if (!(obj as Statue).isRestore)
				{
					InfoNotGiveResources(obj);
				}
				break;
			}
			case ObjectType.Obj_chest_product:
			{
				// A chest shows its contents only while it is closed.
				if ((obj as ChestProduct).state == ChestProduct.State.close)
				{
					InfoGiveResources(obj);
				}
				break;
			}
			
			case ObjectType.Coll_anchor:
			case ObjectType.Coll_crystal_ball:
			case ObjectType.Coll_figurinegnome:
			case ObjectType.Coll_fortification_book:
			case ObjectType.Coll_harpy_helmet:
			case ObjectType.Coll_kraken_tentacle:
			case ObjectType.Coll_magic_coral:
			case ObjectType.Coll_magic_wand:
			case ObjectType.Coll_shark_jaws:
			case ObjectType.Coll_standardvictory:
			case ObjectType.Coll_troll_club:
			case ObjectType.Coll_troll_crown:
			case ObjectType.Coll_troll_shield:
			case ObjectType.Coll_wizards_hat:
			{
				InfoGiveResources(obj); break;
			}

			case ObjectType.kObject_Obj_Lantern01:
			{
				// A lantern opens a panel only while destroyed, and then only the rebuild panel.
				if ((obj as Lantern).isDestroyed)
				{
					InfoBuild(obj);
				}
				break;
			}

			case ObjectType.Obj_JackLantern:
			{
				if ((obj as JackLantern).state != JackLantern.State.enable)
				{
					InfoNotGiveResources(obj);
				}
				break;
			}

			case ObjectType.Obj_Christmas_Tree:
			{
				if ((obj as ChristmasTree).state != ChristmasTree.State.enable)
				{
					InfoNotGiveResources(obj);
				}
				break;
			}
			case ObjectType.Obj_Christmas_Ball:
			{
				if ((obj as ChristmasBall).state != ChristmasBall.State.tree)
				{
					InfoNotGiveResources(obj);
				}
				break;
			}
			}
		}

		/// <summary>
		/// Does nothing when no panel is open; InfoPanel calls it first so at most one panel is
		/// shown.
		/// </summary>
		public void HideInfoPanel ()
		{
			if (currShowedPanel!=null)
			{
				currShowedPanel.Hide();		
				currShowedPanel = null;
			}
		}

		/// <summary>
		/// Picks the title key for a build panel. For a building place the key depends on
		/// objToBuild, and a target not listed opens no panel; farms and the lantern use their own
		/// per-type info name.
		/// </summary>
		private void InfoBuild(BaseMapObject obj)
		{
			if (obj.ObjectType == ObjectType.Obj_BuildingPlace)
			{
				switch ((obj as BuildingArea).objToBuild)
				{
				case ObjectType.Obj_House01:                 InfoPanel(obj, "game_hnt_build_area01",        "game_hnt_build",      "game_hnt_give"); break;
				case ObjectType.Obj_WizardHouse01:           InfoPanel(obj, "game_hnt_build_area02",        "game_hnt_build",      "game_hnt_give"); break;
				case ObjectType.Obj_FiremanHouse01:          InfoPanel(obj, "game_hnt_build_area03",        "game_hnt_build",      "game_hnt_give"); break;
				case ObjectType.Obj_Mill01:                  InfoPanel(obj, "game_hnt_build_area04",        "game_hnt_build",      "game_hnt_give"); break;
				case ObjectType.Obj_Sawmill01:               InfoPanel(obj, "game_hnt_build_area05",        "game_hnt_build",      "game_hnt_give"); break;
				case ObjectType.Obj_Quarry01:                InfoPanel(obj, "game_hnt_build_area06",        "game_hnt_build",      "game_hnt_give"); break;
				case ObjectType.Obj_Mine01:                  InfoPanel(obj, "game_hnt_build_area07",        "game_hnt_build",      "game_hnt_give"); break;
				case ObjectType.Obj_HumoristHouse01:         InfoPanel(obj, "game_hnt_build_area09",        "game_hnt_build",      "game_hnt_give"); break;

				
				case ObjectType.Obj_WorkshopHouse01:           InfoPanel(obj, "game_gnt_workshop_upgrade01",        "game_hnt_build",      "game_hnt_give"); break;
				case ObjectType.Obj_HealerHouse:           InfoPanel(obj, "game_gnt_healer",        "game_hnt_build",      "game_hnt_give"); break;
				default: break;
				}
			}
			else if ((obj.ObjectType == ObjectType.Obj_Farm01) ||
			         (obj.ObjectType == ObjectType.Obj_Farm02) ||
			         (obj.ObjectType == ObjectType.Obj_Farm03) ||
			         (obj.ObjectType == ObjectType.Obj_Farm04))
			{
				InfoPanel(obj, GameConsts.ObjectTypeToInfoName(obj.ObjectType),       "game_hnt_build",      "game_hnt_give");	
			}
			else if (obj.ObjectType == ObjectType.kObject_Obj_Lantern01)
			{
				InfoPanel(obj, GameConsts.ObjectTypeToInfoName(obj.ObjectType),       "game_hnt_build",      "game_hnt_give");	
			}
		}
		
		/// <summary>
		/// Upgrade panel for the workshop and healer types, titled by their info name.
		/// </summary>
		private void InfoUpgrade (BaseMapObject obj)
		{
			InfoPanel(obj, GameConsts.ObjectTypeToInfoName(obj.ObjectType),       "game_hnt_upgrade",      "game_hnt_give");	
		}
		
		/// <summary>
		/// A house with a diseased worker gets the heal label, otherwise the upgrade label.
		/// InfoPanel later compares needlabel with "game_hnt_heal" to choose its amounts, so the
		/// two strings must stay in step.
		/// </summary>
		private void InfoHouse (BaseMapObject obj)
		{
			if (obj.GetComponent<House>().workerDiseased)
			{
				InfoPanel(obj, GameConsts.ObjectTypeToInfoName(obj.ObjectType),       "game_hnt_heal",      "game_hnt_give");	
			}
			else
			{
				InfoPanel(obj, GameConsts.ObjectTypeToInfoName(obj.ObjectType),       "game_hnt_upgrade",      "game_hnt_give");	
			}
		}
		
		/// <summary>
		/// A broken building gets the repair label, which InfoPanel matches against
		/// "game_hnt_repair" to set a stone cost.
		/// </summary>
		private void InfoProductionBuilding (BaseMapObject obj)
		{
			if (obj.GetComponent<ProductionBuilding>().isBroken)
			{
				InfoPanel(obj, GameConsts.ObjectTypeToInfoName(obj.ObjectType),       "game_hnt_repair",      "game_hnt_give");	
			}
			else
			{
				InfoPanel(obj, GameConsts.ObjectTypeToInfoName(obj.ObjectType),       "game_hnt_upgrade",      "game_hnt_give");	
			}
		}
		
		/// <summary>
		/// Panel for objects that both cost and yield something, so both the need and the give
		/// label are set.
		/// </summary>
		private void InfoGiveResources(BaseMapObject obj)
		{
			InfoPanel(obj, GameConsts.ObjectTypeToInfoName(obj.ObjectType),       "game_hnt_need",      "game_hnt_give");	
		}
		
		/// <summary>
		/// Panel for objects that only cost something, so the give label is an empty string. Water
		/// lilies with additionalInfo_1 equal to 1, and ferns, get fixed title keys instead of
		/// their per-type name.
		/// </summary>
		private void InfoNotGiveResources(BaseMapObject obj)
		{
			if (obj.IsWaterlily && obj.additionalInfo_1 == 1) {
				InfoPanel (obj, "game_hnt_obstacle06", "game_hnt_need", string.Empty); // нужно для кувшинки из дупла
			} else if (obj.IsFern) {
				InfoPanel (obj, "game_hnt_obstacle10", "game_hnt_need", string.Empty); // нужно для папоротника
			} else {
				InfoPanel (obj, GameConsts.ObjectTypeToInfoName (obj.ObjectType), "game_hnt_need", string.Empty); // без подобных экслюси
			}
		}		
		
		/// <summary>
		/// Builds and opens the panel. Need starts as the cost of the available action; the
		/// branches below then fill give, and for some types change need, before the panel size is
		/// chosen from need.
		/// </summary>
		private void InfoPanel(BaseMapObject obj, string titleLabel, string needlabel, string giveLabel)
		{
			// The old panel is closed first because currShowedPanel is overwritten below and would
			// otherwise lose track of it.
			HideInfoPanel();
			SetPosition(obj);
			
			
			
			// The action is fetched first because both the cost below and the default reward
			// depend on it.
			objAction = GameLogicManager.I.GetAvailableAction(obj, true);
			resNeed.Clear();
			resGive.Clear();
						
			resNeed.AddResources(GameLogicManager.I.GetResourcesAmountForAction(objAction, obj));
			
			if (obj.ObjectType == ObjectType.Obj_BuildingPlace)
			{
				// Building a house, healer or workshop shows its Build reward; any other target,
				// such as a production building, shows the Work reward of what will be built.
				if ((obj as BuildingArea).objToBuild == ObjectType.Obj_House01 || 
				    (obj as BuildingArea).objToBuild == ObjectType.Obj_FiremanHouse01 ||
				    (obj as BuildingArea).objToBuild == ObjectType.Obj_WizardHouse01 ||
				    (obj as BuildingArea).objToBuild == ObjectType.Obj_HumoristHouse01 ||
				    (obj as BuildingArea).objToBuild == ObjectType.Obj_HealerHouse ||
				    (obj as BuildingArea).objToBuild == ObjectType.Obj_WorkshopHouse01) 
					
				{
					resGive.AddResources(ObjectsDataManager.I.GetReward((obj as BuildingArea).objToBuild, ActionType.Act_Obj_Build));
				}
				else
				{
					resGive.AddResources(ObjectsDataManager.I.GetReward((obj as BuildingArea).objToBuild, ActionType.Act_Obj_Work));
				}
			}
			else if (obj.ObjectType == ObjectType.Obj_House01 ||
				     obj.ObjectType == ObjectType.Obj_House02 || 
			         obj.ObjectType == ObjectType.Obj_FiremanHouse01 ||
			         obj.ObjectType == ObjectType.Obj_FiremanHouse02 ||
			         obj.ObjectType == ObjectType.Obj_WizardHouse01 ||
			         obj.ObjectType == ObjectType.Obj_WizardHouse02 ||
					 obj.ObjectType == ObjectType.Obj_HumoristHouse01 ||
					 obj.ObjectType == ObjectType.Obj_HumoristHouse02)
			{
				// Healing a house adds no reward, so give stays empty.
				if (needlabel != "game_hnt_heal")
				{
					// obj.ObjectType+1 is the next member of the ObjectType enum. If the level has
					// that type, its Build reward is shown beside the current cost; otherwise the
					// cost is cleared and only the house's own Build reward is shown.
					if (LevelDataManager.I.IsBuildingPresent(obj.ObjectType+1))
					{
						resGive.AddResources(ObjectsDataManager.I.GetReward(obj.ObjectType+1, ActionType.Act_Obj_Build));
					}
					else
					{
						resNeed.Clear();
						resGive.AddResources(ObjectsDataManager.I.GetReward(obj.ObjectType, ActionType.Act_Obj_Build));
					}
				}
			}
			else if (obj.ObjectType == ObjectType.Obj_House03 ||
			         obj.ObjectType == ObjectType.Obj_FiremanHouse03 ||
			         obj.ObjectType == ObjectType.Obj_WizardHouse03 ||
					 obj.ObjectType == ObjectType.Obj_HumoristHouse03 )
			{
				// For these houses, healing sets the gem entry of need to 1 and keeps the rest of
				// the action cost. Otherwise need is cleared and the house's own Build reward is
				// shown.
				if (needlabel == "game_hnt_heal")
				{
					resNeed[(int)ResourceType.Res_Gem] = 1;
				}
				else
				{
					resNeed.Clear();
					resGive.AddResources(ObjectsDataManager.I.GetReward(obj.ObjectType, ActionType.Act_Obj_Build));
				}
			}
			else if (obj.ObjectType == ObjectType.Obj_Mill01 ||
				     obj.ObjectType == ObjectType.Obj_Mill02 || 
			         obj.ObjectType == ObjectType.Obj_Sawmill01 ||
			         obj.ObjectType == ObjectType.Obj_Sawmill02 ||
			         obj.ObjectType == ObjectType.Obj_Quarry01 ||
			         obj.ObjectType == ObjectType.Obj_Quarry02 ||
			         obj.ObjectType == ObjectType.Obj_Mine01 ||
			         obj.ObjectType == ObjectType.Obj_Mine02)
			{
				// Repair sets the stone entry of need to 1 and keeps the other entries of the
				// action cost; give stays empty.
				if (needlabel == "game_hnt_repair")
				{
					resNeed[(int)ResourceType.Res_Stone] = 1;
				}
				else if (LevelDataManager.I.IsBuildingPresent(obj.ObjectType+1))
				{
					resGive.AddResources(ObjectsDataManager.I.GetReward(obj.ObjectType+1, ActionType.Act_Obj_Work));
				}
				else
				{
					resNeed.Clear();
					resGive.AddResources(ObjectsDataManager.I.GetReward(obj.ObjectType, ActionType.Act_Obj_Work));
				}
				
			}
			else if (obj.ObjectType == ObjectType.Obj_Mill03 ||
			         obj.ObjectType == ObjectType.Obj_Sawmill03 ||
			         obj.ObjectType == ObjectType.Obj_Quarry03 ||
			         obj.ObjectType == ObjectType.Obj_Mine03)
			{
				if (needlabel == "game_hnt_repair")
				{
					resNeed[(int)ResourceType.Res_Stone] = 1;
				}
				else
				{
					resNeed.Clear();
					resGive.AddResources(ObjectsDataManager.I.GetReward(obj.ObjectType, ActionType.Act_Obj_Work));
				}
			}
			else if (obj.ObjectType == ObjectType.Obj_Farm01 ||
			         obj.ObjectType == ObjectType.Obj_Farm02 ||
			         obj.ObjectType == ObjectType.Obj_Farm03 ||
			         obj.ObjectType == ObjectType.Obj_Farm04)
			{
				// Farms show their Work reward beside the action cost.
				resGive.AddResources(ObjectsDataManager.I.GetReward(obj.ObjectType, ActionType.Act_Obj_Work));
			}
			else if (obj as Obstacle != null && (obj as Obstacle).creator != ObjectType.Obj_None)
			{
				if ((obj as Obstacle).creator == ObjectType.Obj_Altar)
				{
					resGive.AddResources(ObjectsDataManager.I.GetAltarReward(obj.ObjectType));	
				}
				else
				{
					objAction = ActionType.Act_Res_Product;
					if (((obj as Obstacle).GetComponent<Obstacle>() != null))
					{
						// A counter above 1 adds the creator's reward three times, so a reward of
						// 2 wood shows as 6 wood. A counter of 1 or less, or a missing Obstacle
						// component, shows it once.
						if ((obj as Obstacle).GetComponent<Obstacle>().counter > 1)
						{
							resGive.AddResources(ObjectsDataManager.I.GetReward((obj as Obstacle).creator, ActionType.Act_Res_Product));
							resGive.AddResources(ObjectsDataManager.I.GetReward((obj as Obstacle).creator, ActionType.Act_Res_Product));
							resGive.AddResources(ObjectsDataManager.I.GetReward((obj as Obstacle).creator, ActionType.Act_Res_Product));
						}
						else 
						{
							resGive.AddResources(ObjectsDataManager.I.GetReward((obj as Obstacle).creator, ActionType.Act_Res_Product));
						}
					}
					else 
					{
						resGive.AddResources(ObjectsDataManager.I.GetReward((obj as Obstacle).creator, ActionType.Act_Res_Product));	
					}								
				}
			}
			else
			{
				// All other objects take their reward from the game logic for the available
				// action.
				resGive.AddResources(GameLogicManager.I.GetReward(objAction, obj));
			}
			
			// Basic resources lying in a chest show the chest's total instead of the reward
			// computed above. This check runs after every branch, so it overrides them; it reads
			// transform.parent, so these objects need a parent.
			if (obj.ObjectType == ObjectType.Res_Food || 
			    obj.ObjectType == ObjectType.Res_Stone || 
			    obj.ObjectType == ObjectType.Res_Wood || 
			    obj.ObjectType == ObjectType.Res_Gem)
			{
				if (obj.transform.parent.GetComponent<ChestProduct>())
				{	
					resGive.Clear();
					resGive.AddResources(obj.transform.parent.GetComponent<ChestProduct>().GetResourcesAmount());
				}
			}
			
			// Counts resource types with a positive need, raised to at least 1, to pick the panel
			// variant. A cost of 5 food and 3 wood gives 2 and opens panels[1]; no cost gives 0,
			// which becomes 1 and opens panels[0].
			counter = 0;
			for (i = 0; i < (int)ResourceType.Res_MaxIndex; i++)
			{
				if (resNeed[i]>0)
				{
					counter++;
				}
			}
			counter = Mathf.Max(counter, 1);
			
			currShowedPanel = panels[counter-1];
			panels[counter-1].Show(titleLabel, needlabel, giveLabel, resNeed, resGive);
		}
		
		/// <summary>
		/// Moves the container 100 units above the object but keeps the container's own z. An
		/// object at (10, 20, 5), with the container at z 0, places the container at (10, 120, 0).
		/// </summary>
		private void SetPosition(BaseMapObject obj)
		{
			pos = obj.transform.position;
			pos += panelOffset;
			pos.z = panelsContainer.transform.position.z;
			panelsContainer.transform.position = pos;
		}
	}
}
