/*
 * Result wraps one string Value and raises no change notifications.
 */
namespace sApp.Models
{
    public class Result
    {
        public string Value { get; set; }
    }
}
