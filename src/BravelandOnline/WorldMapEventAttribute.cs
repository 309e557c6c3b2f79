/*
 * A property attribute recording an argument type; the parameterless constructor uses
 * typeof(object) as the default.
 */
using UnityEngine;
using System;
using BravelandOnline;
using BravelandOnline.Core;

namespace BravelandOnline {
    public class WorldMapEventAttribute : PropertyAttribute {
        public Type Argument { get; private set; }

        public WorldMapEventAttribute(Type argument) { this.Argument = argument; }
        public WorldMapEventAttribute() { this.Argument = typeof(object); }
    }
} // namespace BravelandOnline
