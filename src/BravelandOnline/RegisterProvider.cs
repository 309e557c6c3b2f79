using BravelandOnline.Core;

namespace BravelandOnline {
/// <summary>
/// A sign-in service; GetRegisterProvider gives the one of a sign-in kind, or none.
/// </summary>
public abstract class RegisterProvider {
    public static RegisterProvider GetRegisterProvider(RegisterType registerType) {
        return registerType == RegisterType.VK ? new VKRegisterProvider() : null;
    }
}
} // namespace BravelandOnline
