/*
 * Why the update screen is shown; the tests check that each status picks its own message.
 */
namespace BravelandOnline {
public enum UpdateGameScreenStatus { UpdateAvailable, ServerMaintenance, ExceededOffline, ConnectionFailed }
} // namespace BravelandOnline
