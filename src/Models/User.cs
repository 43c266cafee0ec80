/*
 * User model with no members, so an instance carries no data.
 */
namespace TelreRen.Models
{
    public class User
    {
    }
}
