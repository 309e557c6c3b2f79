/*
 * Declares a Unity property attribute with no fields and no constructor arguments.
 */
using UnityEngine;

namespace BravelandOnline {
public class SceneAttribute : PropertyAttribute { }
} // namespace BravelandOnline
