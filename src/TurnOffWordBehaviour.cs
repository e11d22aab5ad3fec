using UnityEngine;

public class TurnOffWordBehaviour : MonoBehaviour
{

    #region PUBLIC_MEMBERS

    public TurnOffWordBehaviour()
    {
    }

    #endregion // PUBLIC_MEMBERS


    #region PRIVATE_MEMBERS

    /// <summary>
    /// Runs only when QCAR is enabled: the mesh renderer and the child named Text are destroyed. A
    /// missing Text child is skipped.
    /// </summary>
    private void Awake()
    {
        if (QCARRuntimeUtilities.IsQCAREnabled())
        {
            // Destroy the mesh component containing the Word
            Destroy(GetComponent<MeshRenderer>());

            // Destroy the child object containing the Text
            Transform textTransform = transform.FindChild("Text");
            if (textTransform != null) 
            {
                Destroy(textTransform.gameObject);
            }
        }
    }

    #endregion // PRIVATE_MEMBERS

}
