/*
 * Declares the sStore_ReturnOrderHeader model class, which has no members.
 */
namespace sApp.Model
{
    public class sStore_ReturnOrderHeader
    {

    }
}
