/*
 * Platform contract for showing a message as either a long or a short toast.
 */
namespace sApp.DependencyServices
{
    public interface IToastService
    {
        void LongAlert(string message);
        void ShortAlert(string message);
    }
}
