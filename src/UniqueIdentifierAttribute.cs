/*
 * Property attribute with no members of its own.
 */
using UnityEngine;

public class UniqueIdentifierAttribute : PropertyAttribute
{
}
