/*
 * Adds nothing to its abstract base; because it is concrete, it can be added as a component.
 */
using UnityEngine;

public class WordBehaviour : WordAbstractBehaviour
{

}
