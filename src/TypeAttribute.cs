using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// options holds the names of every subclass of the given type found in that type's assembly, for a
/// property drawer to offer.
/// </summary>
public class TypeAttribute : PropertyAttribute
{
    public readonly string[] options;
    Queue<string> opts = new Queue<string>();

    /// <summary>
    /// Direct and indirect subclasses are both found; the type itself is left out.
    /// </summary>
    public TypeAttribute(Type type)
    {
        // Get all the subclasses
        var subTypes = type
            .Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(type));

        // Convert to a queue
        foreach (var t in subTypes)
            opts.Enqueue(t.ToString());

        // Convert back to an array
        options = opts.ToArray();
    }
}
