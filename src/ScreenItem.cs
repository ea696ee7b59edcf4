/*
 * Declares an empty MonoBehaviour: attaching it adds nothing beyond its type.
 */
using UnityEngine;

public class ScreenItem : MonoBehaviour
{
}
