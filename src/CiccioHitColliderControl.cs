/*
 * Specializes the generic HitColliderControl for Ciccio troops.
 */
using UnityEngine;
using BELTALIX.TowerDefence;

[AddComponentMenu("Scripts/Units/CiccioHitColliderControl")]
public class CiccioHitColliderControl : HitColliderControl<Ciccio> { }
