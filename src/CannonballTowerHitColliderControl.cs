/*
 * Specializes the generic HitColliderControl for the cannonball turret.
 */
using BELTALIX.TowerDefence;
public class CannonballTowerHitColliderControl: HitColliderControl<CannonballTurretControl> { }
