/*
 * Specializes the generic HitColliderControl for FlyingAlien enemies.
 */
using UnityEngine;
using BELTALIX.TowerDefence;

[AddComponentMenu("Scripts/Units/FlyingAlienHitColliderControl")]
class FlyingAlienHitColliderControl : HitColliderControl<FlyingAlien> { }
