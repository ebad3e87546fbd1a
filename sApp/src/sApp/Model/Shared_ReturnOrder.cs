/*
 * Declares the Shared_ReturnOrder model class, which has no members.
 */
namespace sApp.Model
{
    public class Shared_ReturnOrder
    {

    }
}
