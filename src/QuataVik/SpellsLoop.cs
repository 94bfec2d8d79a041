/*
 * An empty MonoBehaviour; attaching it to a GameObject adds no behaviour.
 */
using UnityEngine;

namespace QuataVik
{
    public class SpellsLoop : MonoBehaviour
    {
    }
}
