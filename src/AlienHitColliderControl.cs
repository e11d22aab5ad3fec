/*
 * Specializes the generic HitColliderControl for Alien units.
 */
using UnityEngine;
using BELTALIX.TowerDefence;

[AddComponentMenu("Scripts/Units/AlienHitColliderControl")]
class AlienHitColliderControl : HitColliderControl<Alien> { }
