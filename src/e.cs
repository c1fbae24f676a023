/*
 * Declares an empty internal class whose only member is a parameterless constructor.
 */
using UnityEngine;

internal class e {
    public e() { }
}
