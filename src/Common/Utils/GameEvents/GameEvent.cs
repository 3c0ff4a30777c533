/*
 * An empty event type.
 */
namespace Common.Utils.GameEvents
{
    public class GameEvent
    {
    }
}
