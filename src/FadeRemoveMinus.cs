/*
 * A component type with no members; attaching it adds no behaviour.
 */
using UnityEngine;

public class FadeRemoveMinus : MonoBehaviour
{
}
