/*
 * Holds one integer amount per ResourceType in a single array and does slot-by-slot arithmetic on
 * it: checking affordability, adding, subtracting and zeroing chosen groups. The indexers and
 * named properties are views onto the same array slots, so a write through one is seen by all of
 * them. Worker, wizard, fireman, humorist and healer form a worker group, which several methods
 * treat apart from the other kinds. The loops share one counter field, and each loop resets it
 * before use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine {
	public class ResourcesAmount
	{
		/// <summary>
		/// Loop counter shared by every loop in the class; each loop sets it to 0 first, so
		/// DecreaseResources can run IsEnoughResources and then reuse it for its own loop.
		/// </summary>
		private int i;
		/// <summary>
		/// One slot per resource kind: ResourceType.Res_MaxIndex (28) in all.
		/// </summary>
		private int[] resources = new int[(int)ResourceType.Res_MaxIndex];
		
		public ResourcesAmount()
		{
			Clear();
		}
			
		/// <summary>
		/// Runs the parameterless constructor first, which zeroes the array, then copies each slot
		/// of clone through its int indexer. The result owns a separate array, so later changes to
		/// either object do not affect the other.
		/// </summary>
		public ResourcesAmount(ResourcesAmount clone) : this()
		{
			for (i = 0; i < (int)ResourceType.Res_MaxIndex; i ++)
			{
				resources[i] = clone[i];
			}
		}
		
		public bool haveResources
		{
			get
			{
				// Any non-zero value, including a negative one, counts as having resources, quest
				// items included; collectibles are not checked.
				return food != 0 || gem != 0 || stone != 0 || wood != 0 || table != 0 || octopus != 0 || obelus != 0 || gapr != 0 || crystalr != 0;
			}
		}
		public bool haveWorkers
		{
			get
			{
				// Counts any non-zero worker-group slot, negatives included, and ignores every
				// other kind.
				return worker != 0 || wizard != 0 || fireman != 0 || humorist != 0 || healer != 0;
			}
		}

		//
		// resources access properties
		//
		
		public int this[int type]
		{
			get
			{
				// The raw index is not range-checked here, so an index outside the array throws
				// IndexOutOfRangeException.
				return resources[type];
			}
			set
			{
				resources[type] = value;
			}
		}

		public int this[ResourceType type]
		{
			get
			{
				return resources[(int)type];
			}
			set
			{
				resources[(int)type] = value;
			}
		}

		//
		// clear all resource amounts
		//
		
		public void Clear()
		{
			for (i = 0; i < (int)ResourceType.Res_MaxIndex; i ++)
				resources[i] = 0;
		}
		
		//
		// check, is there enought resources for this amount
		//
				
		public bool IsEnoughResources( ResourcesAmount resourcesToDecrease, bool ignoreWorkers = false)
		{
			// Stops at the first slot where the stored amount is below the requested one. For
			// example, holding food 5 against a request for food 7 returns false. Holding worker 0
			// against worker 2 is skipped when ignoreWorkers is set. A zero or negative request in
			// a slot always passes that slot.
			for (i = 0; i < (int)ResourceType.Res_MaxIndex; i++)
				if (resources[i] < resourcesToDecrease[i])
				{
					if(ignoreWorkers && (i == (int)ResourceType.Res_Worker || i == (int)ResourceType.Res_Wizard ||
					   i == (int)ResourceType.Res_Fireman || i == (int)ResourceType.Res_Humorist || i == (int)ResourceType.Res_Healer ))
					{
						continue;
					}

					return false;
				}
			
			return true;
		}		
	
		public bool IsEnoughWorkers(ResourcesAmount target)
		{
			// Compares only the five worker-group slots and ignores resources and collectibles. It
			// is true when each held count is at least the target count.
			return !(worker < target.worker || fireman < target.fireman || wizard < target.wizard || humorist < target.humorist || healer < target.healer);
		}
	
		//
		// add resources into resource list
		//
		
		public void AddResources( ResourcesAmount resourcesToAdd )
		{
			// Adds every slot, collectibles included. A negative amount in resourcesToAdd lowers
			// that slot.
			for (i = 0; i < (int)ResourceType.Res_MaxIndex; i++)
				resources[i] += resourcesToAdd[i];		
		}
		
		//
		// decrease resources from resource list, when forced decrease even if there are not enough resources
		// without forced return false and do nothing
		//
		
		public bool DecreaseResources(ResourcesAmount resourcesToDecrease, bool forced = false)
		{
			// The check always includes the worker slots, because ignoreWorkers is passed as
			// false.
			bool ok = IsEnoughResources(resourcesToDecrease, false);
			// With forced set, the subtraction runs even after a failed check, and slots can go
			// negative. For example, food 3 minus a request of 5 leaves food at -2, and the method
			// still returns true. Without forced, a failed check leaves every slot unchanged.
			if (ok || forced)
			{
				for (i = 0; i < (int)ResourceType.Res_MaxIndex; i++)
					resources[i] -= resourcesToDecrease[i];

				return true;
			}
			return false;
		}
		
		//
		// reset only worker amounts
		//
		
		public ResourcesAmount ResetWorkers()
		{
			// Changes this object in place and returns it for chaining. For example, new
			// ResourcesAmount(x).ResetWorkers() gives a copy with no workers and leaves x
			// untouched.
			resources[(int)ResourceType.Res_Worker] = 0;
			resources[(int)ResourceType.Res_Wizard] = 0;
			resources[(int)ResourceType.Res_Fireman] = 0;
			resources[(int)ResourceType.Res_Humorist] = 0;
			resources[(int)ResourceType.Res_Healer] = 0;
			return this;
		}
		
		//
		// clear everything except workers
		//
		
		public ResourcesAmount ResetAllButWorkers()
		{
			// Keeps the five worker kinds and zeroes every other kind below ResourceType.Res_MaxIndex.
			for (i = 0; i < (int)ResourceType.Res_MaxIndex; i++)
				if (i != (int)ResourceType.Res_Worker && i != (int)ResourceType.Res_Wizard &&
				    i != (int)ResourceType.Res_Fireman && i != (int)ResourceType.Res_Humorist &&
				    i != (int)ResourceType.Res_Healer )
					resources[i] = 0;
			
			// Returns the same instance, so calls can be chained like ResetWorkers.
			return this;
		}
		
		public List<ResourceType> WorkersTypes
		{
			get
			{
				// Each call builds a new list. The order is fixed as worker, fireman, wizard,
				// humorist, healer, which differs from the order the reset methods use. A negative
				// count also adds its type to the list.
				List<ResourceType> ret = new List<ResourceType>();

				if (resources[(int)ResourceType.Res_Worker] != 0)
					ret.Add(ResourceType.Res_Worker);
				if (resources[(int)ResourceType.Res_Fireman] != 0)
					ret.Add(ResourceType.Res_Fireman);
				if (resources[(int)ResourceType.Res_Wizard] != 0)
					ret.Add(ResourceType.Res_Wizard);
				if (resources[(int)ResourceType.Res_Humorist] != 0)
					ret.Add(ResourceType.Res_Humorist);
				if (resources[(int)ResourceType.Res_Healer] != 0)
					ret.Add(ResourceType.Res_Healer);
				return ret;	
			}
		}

		#region setters/getter
		public int food
		{
			// Each named property reads and writes the same slot as the ResourceType indexer. For
			// example, setting food to 4 makes this[ResourceType.Res_Food] return 4.
			get { return resources[(int)ResourceType.Res_Food]; }
			set { resources[(int)ResourceType.Res_Food] = value; }
		}
		
		public int wood
		{
			get { return resources[(int)ResourceType.Res_Wood]; }
			set { resources[(int)ResourceType.Res_Wood] = value; }
		}
		public int stone
		{
			get { return resources[(int)ResourceType.Res_Stone]; }
			set { resources[(int)ResourceType.Res_Stone] = value; }
		}
		public int gem
		{
			get { return resources[(int)ResourceType.Res_Gem]; }
			set { resources[(int)ResourceType.Res_Gem] = value; }
		}
		
		public int worker
		{
			get { return resources[(int)ResourceType.Res_Worker]; }
			set { resources[(int)ResourceType.Res_Worker] = value; }
		}
		public int fireman
		{
			get { return resources[(int)ResourceType.Res_Fireman]; }
			set { resources[(int)ResourceType.Res_Fireman] = value; }
		}
		public int wizard
		{
			get { return resources[(int)ResourceType.Res_Wizard]; }
			set { resources[(int)ResourceType.Res_Wizard] = value; }
		}
		public int humorist
		{
			get { return resources[(int)ResourceType.Res_Humorist]; }
			set { resources[(int)ResourceType.Res_Humorist] = value; }
		}
		public int healer
		{
			get { return resources[(int)ResourceType.Res_Healer]; }
			set { resources[(int)ResourceType.Res_Healer] = value; }
		}
		
		/// <summary>
		/// These kinds count toward haveResources, while the coll_ kinds below do not.
		/// </summary>
		public int table
		{
			get { return resources[(int)ResourceType.Res_table]; }
			set { resources[(int)ResourceType.Res_table] = value; }
		}
		public int octopus
		{
			get { return resources[(int)ResourceType.Res_octopus]; }
			set { resources[(int)ResourceType.Res_octopus] = value; }
		}
		public int obelus
		{
			get { return resources[(int)ResourceType.Res_obelus]; }
			set { resources[(int)ResourceType.Res_obelus] = value; }
		}
		public int gapr
		{
			get { return resources[(int)ResourceType.Res_gapr]; }
			set { resources[(int)ResourceType.Res_gapr] = value; }
		}
		public int crystalr
		{
			get { return resources[(int)ResourceType.Res_crystalr]; }
			set { resources[(int)ResourceType.Res_crystalr] = value; }
		}

		/// <summary>
		/// Collectible slots are never checked by haveResources, but they take part in
		/// IsEnoughResources, AddResources, DecreaseResources and ResetAllButWorkers, since those
		/// loop over every slot.
		/// </summary>
		public int coll_anchor
		{
			get { return resources[(int)ResourceType.Res_coll_anchor]; }
			set { resources[(int)ResourceType.Res_coll_anchor] = value; }
		}
		public int coll_crystal_ball
		{
			get { return resources[(int)ResourceType.Res_coll_crystal_ball]; }
			set { resources[(int)ResourceType.Res_coll_crystal_ball] = value; }
		}
		public int coll_figurinegnome
		{
			get { return resources[(int)ResourceType.Res_coll_figurinegnome]; }
			set { resources[(int)ResourceType.Res_coll_figurinegnome] = value; }
		}
		public int coll_fortification_book
		{
			get { return resources[(int)ResourceType.Res_coll_fortification_book]; }
			set { resources[(int)ResourceType.Res_coll_fortification_book] = value; }
		}
		public int coll_harpy_helmet
		{
			get { return resources[(int)ResourceType.Res_coll_harpy_helmet]; }
			set { resources[(int)ResourceType.Res_coll_harpy_helmet] = value; }
		}
		public int coll_kraken_tentacle
		{
			get { return resources[(int)ResourceType.Res_coll_kraken_tentacle]; }
			set { resources[(int)ResourceType.Res_coll_kraken_tentacle] = value; }
		}
		public int coll_magic_coral
		{
			get { return resources[(int)ResourceType.Res_coll_magic_coral]; }
			set { resources[(int)ResourceType.Res_coll_magic_coral] = value; }
		}
		public int coll_magic_wand
		{
			get { return resources[(int)ResourceType.Res_coll_magic_wand]; }
			set { resources[(int)ResourceType.Res_coll_magic_wand] = value; }
		}
		public int coll_shark_jaws
		{
			get { return resources[(int)ResourceType.Res_coll_shark_jaws]; }
			set { resources[(int)ResourceType.Res_coll_shark_jaws] = value; }
		}
		public int coll_standardvictory
		{
			get { return resources[(int)ResourceType.Res_coll_standardvictory]; }
			set { resources[(int)ResourceType.Res_coll_standardvictory] = value; }
		}
		public int coll_troll_club
		{
			get { return resources[(int)ResourceType.Res_coll_troll_club]; }
			set { resources[(int)ResourceType.Res_coll_troll_club] = value; }
		}
		public int coll_troll_crown
		{
			get { return resources[(int)ResourceType.Res_coll_troll_crown]; }
			set { resources[(int)ResourceType.Res_coll_troll_crown] = value; }
		}
		public int coll_troll_shield
		{
			get { return resources[(int)ResourceType.Res_coll_troll_shield]; }
			set { resources[(int)ResourceType.Res_coll_troll_shield] = value; }
		}
		public int coll_wizards_hat
		{
			get { return resources[(int)ResourceType.Res_coll_wizards_hat]; }
			set { resources[(int)ResourceType.Res_coll_wizards_hat] = value; }
		}
		#endregion
	}
}
