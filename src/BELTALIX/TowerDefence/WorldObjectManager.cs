/*
 * Global registry of the scene's enemy and player-unit containers, and of weak references to
 * enemies and player units. The static constructor runs on first use of the class and looks both
 * containers up by name. If either is missing, it throws GameObjectNotSetException. Units add
 * themselves to the lists. Each count property runs GetInstances, so reading a count also prunes
 * dead entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BELTALIX.TowerDefence {
    public static class WorldObjectManager
    {
        public const int MAX_MONSTERS = 30;
        public const int MAX_PLAYERUNITS = 15;
        public static readonly Color COLOR_ADDMULT_RED = new Color(0.1f, 0f, 0f, 1f);
        public static readonly Color COLOR_ADDMULT_GREEN = new Color(0f, 0.1f, 0f, 1f);
        public static Transform EnemyWavesContainer;
        public static Transform playerUnitsContainer;
        public static List<System.WeakReference> enemyInstances = new List<System.WeakReference>();
        public static List<System.WeakReference> playerUnitInstances = new List<System.WeakReference>();
        
        static WorldObjectManager() {
            try
            {
                // When no active object has that name, Find returns null and reading transform
                // throws; the catch replaces that with the named exception.
                EnemyWavesContainer = GameObject.Find("EnemyWaves").transform;
            }
            catch
            {
                throw new GameObjectNotSetException("EnemyWaves");
            }

            try
            {
                playerUnitsContainer = GameObject.Find("PlayerUnits").transform;
            }
            catch
            {
                throw new GameObjectNotSetException("PlayerUnits");
            }
        }

		public static int EnemiesCount
        {
            get
            {
				return GetInstances(enemyInstances).Count;
            }
        }


		public static int PlayerUnitsCount
        {
            get
            {
				return GetInstances(playerUnitInstances).Count;
            }
        }

		

        
		/// <summary>
		/// Returns the live entries and prunes dead or destroyed ones from the list as a side effect.
		/// </summary>
		private static IList<Unit> GetInstances(List<System.WeakReference> list) {
			var result = new List<Unit>();
			var objectsToRemove = new List<System.WeakReference>();
            
			foreach (System.WeakReference weakRef in list) {
				// The bool test on the Unit cast also drops objects that Unity destroyed but the
				// collector has not freed. Removal waits for the second loop because changing a
				// list inside foreach throws.
				if (weakRef.IsAlive && (Unit)weakRef.Target) {
					result.Add((Unit)weakRef.Target);
				}
				else {
					objectsToRemove.Add(weakRef);
				}
			}
			
			foreach (var weakRef in objectsToRemove) {
				list.Remove(weakRef);
			}
			
			return result;
		}
        
    }
}
