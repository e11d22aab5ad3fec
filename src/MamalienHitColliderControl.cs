using UnityEngine;
using BELTALIX.TowerDefence;

[AddComponentMenu("Scripts/Units/MamalienHitColliderControl")]
class MamalienHitColliderControl : HitColliderControl<Mamalien> { }
