/*
 * Declares an empty abstract base for models, with no members.
 */
namespace LANRENEX.Models
{
    public abstract class BaseModel
    {
    }
}
