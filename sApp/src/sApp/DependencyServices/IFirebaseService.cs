/*
 * Platform hooks that receive a new token, send it for registration, and handle teardown.
 */
namespace sApp.DependencyServices
{
    public interface IFirebaseService
    {
        void OnNewToken(string token);
        void OnDestroy();
        void SendRegistrationToServer(string token);
    }
}
