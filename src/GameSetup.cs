using UnityEngine;

/// <summary>
///     Data esempio:
///         valori luci e componenti
///         impaginazione gui
///         impostazioni partenza giocatore
///         collider box per bounds unit
/// </summary>
[AddComponentMenu("Scripts/Game/GameSetup")]
public class GameSetup : MonoBehaviour
{
    public GameObject spot;
    public GameObject directional;

    // Use this for initialization
    void Start()
    {
        // The scene starts lit by the directional light alone. Both objects must be assigned.
        directional.SetActive(true);
        spot.SetActive(false);
    }
}
