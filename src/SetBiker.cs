/*
 * Holds biker objects, avatars and an animator field; it declares no methods.
 */
using UnityEngine;

public class SetBiker : MonoBehaviour {

    public GameObject[] Biker;
    GameObject currentBiker;
    public Avatar[] BikerAvatar;
    Animator myanim;
}
