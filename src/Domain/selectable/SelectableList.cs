/*
 * Empty class that declares no members and holds no state.
 */
namespace Domain.selectable
{
    public class SelectableList
    {
    }
}
