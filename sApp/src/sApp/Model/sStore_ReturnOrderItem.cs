/*
 * Declares the sStore_ReturnOrderItem model class, which has no members.
 */
namespace sApp.Model
{
    public class sStore_ReturnOrderItem
    {

    }
}
