/*
 * A concrete subclass with no members. Unity ensures a Camera exists wherever it is attached.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class WebCamBehaviour : WebCamAbstractBehaviour
{
}
