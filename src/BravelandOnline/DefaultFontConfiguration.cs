/*
 * Declares a subclass of PPDefaultFontConfiguration in this namespace that adds no members.
 */
namespace BravelandOnline {
    public class DefaultFontConfiguration : PPDefaultFontConfiguration {}
} // namespace BravelandOnline
