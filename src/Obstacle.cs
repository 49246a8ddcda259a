/*
 * Sets up blocking map objects. Init records the object type, gives collection item types an
 * index, and builds extra visuals for two kinds. A fern gets a path blocker, a tilted fern prefab
 * and an Animator; a waterlily gets a sprite animator, an optional kraken and a magic particle.
 * FernOpened opens the fern, turns off its collider and removes it from its path point, and
 * FernIdle undoes all of that after 30 seconds of game time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class Obstacle : BaseMapObject
    {
		/// <summary>
		/// Must match the bool parameter in the fern prefab's Animator.
		/// </summary>
		const string kIsOpenedBoolName = "IsOpened";

		public int counter = 1;
		public Renderer renderer_pathBlocker;
		[HideInInspector]public ObjectType creator;
		private bool iscollectionitem=false;
		public ObjectType objectresource;
		/// <summary>
		/// Index into the player's collectionitemUnlock array, set by CollectionItemCheck.
		/// </summary>
		private int collectionid;
		private bool scalelockd=false;

		Animator fernAnimator;
		/// <summary>
		/// False for anything but a fern, since fernAnimator is set only in the fern branch of
		/// Init.
		/// </summary>
		public bool IsOpened
		{
			get
			{
				if (fernAnimator == null)
				{
					return false;
				}

				return fernAnimator.GetBool(kIsOpenedBoolName);
			}
		}

        public override void Init(ObjectType objType)
        {
			base.Init(objType);
			spriteObject.ForceCreateCollider();		
		
            // Set before CollectionItemCheck, which switches on this value.
            objectresource = objType;
            
            CollectionItemCheck();
            

			if (IsFern)
			{	
				renderer_pathBlocker.gameObject.SetActive(true);

                Transform fern = Instantiate(ObjectsManager.I.prefab_fern).transform;
                fern.parent = transform;
				fern.localPosition = new Vector3(0, 0, 20);
				fern.name = "fern";
				// The obstacle's own renderer is hidden, and the fern prefab child is drawn in its
				// place.
				GetComponent<Renderer>().enabled = false;

				// additionalInfo_1 values 1 to 3 pick one of three tilts; any other value keeps
				// the prefab's rotation.
				if (additionalInfo_1 == 1)
				{
					fern.localEulerAngles = new Vector3(15, 180, 330);
				}
				else if (additionalInfo_1 == 2)
				{
					fern.localEulerAngles = new Vector3(15, 180, 15);
				}
				else if (additionalInfo_1 == 3)
				{
					fern.localEulerAngles = new Vector3(15, 180, 60);
				}

				fernAnimator = fern.gameObject.GetComponent<Animator>();
				Transform tr = fern.FindChild("IdleParticles");
				if (tr)
				{
					var particleSystem = tr.GetComponent<ParticleSystem>();
					if (particleSystem)
					{
						// Idle particles get a start rotation for each variant, using the same 1
						// to 3 choice as the tilt.
						switch(additionalInfo_1)
						{
				            case 1:
				                particleSystem.startRotation = -0.5235988f;
				                break;
				            case 2:
				                particleSystem.startRotation = 0;
				                break;
				            case 3:
				                particleSystem.startRotation = 0.2617994f;
				                break;
						}
					}
				}			
			}

            if (IsWaterlily)
            {
				tk2dSpriteAnimator animator = gameObject.AddComponent<tk2dSpriteAnimator>();
				animator.Library = AnimationsLibsManager.I.GetSpriteAnimationForObj(this);
                animator.playAutomatically = false;

                // When additionalInfo_1 == 1, the lily mesh is hidden and a kraken child is placed
                // on it.
                bool hasKraken = additionalInfo_1 == 1;
                GetComponent<MeshRenderer>().enabled = !hasKraken;
                if (hasKraken)
                {
                    Transform kraken = Instantiate(ObjectsManager.I.prefab_kraken).transform;
                    kraken.parent = transform;
                    kraken.name = "kraken";
                    kraken.localPosition = new Vector3(-8.5f, 12.8f, 25.3f);
                    kraken.localEulerAngles = new Vector3(-45, 0, 0);
                }
                //создание иконки магии
                GameObject magicParticle = Instantiate(FindObjectOfType<ObjectsManager>().magicparticle);
                magicParticle.transform.parent = transform;
                magicParticle.transform.localPosition = new Vector3(0, 0);
            }
        }

		/// <summary>
		/// Valid only for a fern, since it uses fernAnimator and renderer_pathBlocker.
		/// </summary>
		public void FernOpened()
		{
            AudioManager.I.PlaySound(AudioClipId.sound_fern_opened);

			fernAnimator.SetBool(kIsOpenedBoolName, true);
            
			GetComponent<MeshCollider>().enabled = false;

            // The path point stops listing this obstacle; FernIdle adds it back.
            if (objectPathPoint != null)
            {
                objectPathPoint.PointObjects.Remove(this);
            }
            

			renderer_pathBlocker.gameObject.SetActive(false);
		}

		IEnumerator FernIdle()
		{
			float maxTime = 30.0f;
			float currentTime = 0;

			while(currentTime < maxTime)
			{
				// Counts time from AppTimer's game delta, so the 30 seconds follow the game clock.
				currentTime += AppTimer.I.gameDTime;
				yield return null;
			}

			fernAnimator.SetBool(kIsOpenedBoolName, false);
			GetComponent<MeshCollider>().enabled = true;

            if (objectPathPoint != null)
            {
                objectPathPoint.PointObjects.Add(this);
            }
		}

        /// <summary>
        /// Maps each of the fourteen collection types to an index from 0 to 13 and sets ObjectType
        /// to that same type. Any other type leaves iscollectionitem false and collectionid at 0.
        /// </summary>
        private void CollectionItemCheck()
        {
            switch (objectresource)
            {
                case ObjectType.Res_coll_anchor:
                    iscollectionitem = true;
                    collectionid = 0;
                    ObjectType =ObjectType.Res_coll_anchor;
                    break;
                case ObjectType.Res_coll_crystal_ball:
                    iscollectionitem = true;
                    collectionid = 1;
                    ObjectType = ObjectType.Res_coll_crystal_ball;
                    break;
                case ObjectType.Res_coll_figurinegnome:
                    iscollectionitem = true;
                    collectionid = 2;
                    ObjectType = ObjectType.Res_coll_figurinegnome;
                    break;
                case ObjectType.Res_coll_fortification_book:
                    iscollectionitem = true;
                    collectionid = 3;
                    ObjectType = ObjectType.Res_coll_fortification_book;
                    break;
                case ObjectType.Res_coll_harpy_helmet:
                    iscollectionitem = true;
                    collectionid = 4;
                    ObjectType = ObjectType.Res_coll_harpy_helmet;
                    break;
                case ObjectType.Res_coll_kraken_tentacle:
                    iscollectionitem = true;
                    collectionid = 5;
                    ObjectType = ObjectType.Res_coll_kraken_tentacle;
                    break;
                case ObjectType.Res_coll_magic_coral:
                    iscollectionitem = true;
                    collectionid = 6;
                    ObjectType = ObjectType.Res_coll_magic_coral;
                    break;
                case ObjectType.Res_coll_magic_wand:
                    iscollectionitem = true;
                    collectionid = 7;
                    ObjectType = ObjectType.Res_coll_magic_wand;
                    break;
                case ObjectType.Res_coll_shark_jaws:
                    iscollectionitem = true;
                    collectionid = 8;
                    ObjectType = ObjectType.Res_coll_shark_jaws;
                    break;
                case ObjectType.Res_coll_standardvictory:
                    iscollectionitem = true;
                    collectionid = 9;
                    ObjectType = ObjectType.Res_coll_standardvictory;
                    break;
                case ObjectType.Res_coll_troll_club:
                    iscollectionitem = true;
                    collectionid = 10;
                    ObjectType = ObjectType.Res_coll_troll_club;
                    break;
                case ObjectType.Res_coll_troll_crown:
                    iscollectionitem = true;
                    collectionid = 11;
                    ObjectType = ObjectType.Res_coll_troll_crown;
                    break;
                case ObjectType.Res_coll_troll_shield:
                    iscollectionitem = true;
                    collectionid = 12;
                    ObjectType = ObjectType.Res_coll_troll_shield;
                    break;
                case ObjectType.Res_coll_wizards_hat:
                    iscollectionitem = true;
                    collectionid = 13;
                    ObjectType = ObjectType.Res_coll_wizards_hat;
                    break;
            }
        }

        /// <summary>
        /// Sets the unlock entry at collectionid to 1 if it is below 1, so repeat calls change
        /// nothing.
        /// </summary>
        private void CollectionCheck(int id)
        {
            if (Player.Instance.collectionitemUnlock[collectionid] < 1)
            {
                Player.Instance.collectionitemUnlock[collectionid] = 1;
            }
        }

		void OnDestroy()
		{
		}

        /// <summary>
        /// After a 4 second wait, adds (1.2, 1.1, 0) to the second child's scale, so a scale of (1,
        /// 1, 1) becomes (2.2, 2.1, 1). Needs at least two children.
        /// </summary>
        IEnumerator ScalePosition()
		{
			yield return new WaitForSeconds(4);
		   
            transform.GetChild(1).localScale+=new Vector3(1.2f, 1.1f);
		}
    }
}
