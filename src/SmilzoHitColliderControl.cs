/*
 * Binds the generic HitColliderControl to Smilzo and adds no members of its own.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Units/SmilzoHitColliderControl")]
public class SmilzoHitColliderControl : HitColliderControl<Smilzo> {

}
