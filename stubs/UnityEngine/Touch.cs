// Part of the engine stand-in (plain Unity 4.x UnityEngine): one finger on the screen (the host reports none).
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;
    }
}
