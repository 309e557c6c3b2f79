/*
 * A property attribute carrying an optional enum name; the parameterless constructor leaves it
 * null.
 */
namespace BravelandOnline {
public class EnumFlagAttribute : UnityEngine.PropertyAttribute {
    public string enumName;

    public EnumFlagAttribute() { }
    public EnumFlagAttribute(string name) { enumName = name; }
}
} // namespace BravelandOnline
