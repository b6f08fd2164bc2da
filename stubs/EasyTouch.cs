// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): the gesture the host hands to the game's touch
// handlers, holding the UI element under the finger.
namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public UnityEngine.GameObject pickedUIElement;
    }
}
