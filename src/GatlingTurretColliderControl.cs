/*
 * Binds the generic HitColliderControl to GatlingTurret and adds no members of its own.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Units/GatlingTurretColliderControl")]
public class GatlingTurretColliderControl : HitColliderControl<GatlingTurret> {

}
