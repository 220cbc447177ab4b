// The host's side of the stand-in for Unity, not the engine: the frame loop that sends the
// scripts their messages, and a clean start.
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        // One frame in Unity's order; time moves on at its end and one-frame input clears.
        public static void Frame()
        {
            foreach (MonoBehaviour behaviour in GameObject.All<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (MonoBehaviour behaviour in GameObject.All<MonoBehaviour>()) behaviour.Send("FixedUpdate");
            Physics2D.Simulate();
            Camera camera = Input.GetMouseButtonDown(0) ? Object.FindFirstObjectByType<Camera>() : null;
            if (camera != null)
            {
                Collider2D clicked = Physics2D.Raycast(camera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero).collider;
                if (clicked != null) clicked.gameObject.Send("OnMouseDown");
            }
            foreach (MonoBehaviour behaviour in GameObject.All<MonoBehaviour>()) behaviour.Send("Update");
            foreach (Coroutine coroutine in MonoBehaviour.coroutines.ToArray())
                if (MonoBehaviour.coroutines.Contains(coroutine) && !coroutine.Step()) MonoBehaviour.coroutines.Remove(coroutine);
            Time.time += Time.deltaTime;
            Input.EndFrame();
        }

        // Clears every object, kept ones too, as a new process would start.
        public static void Reset()
        {
            foreach (GameObject go in GameObject.scene.ToArray()) Object.Destroy(go);
            MonoBehaviour.coroutines.Clear();
            Physics2D.Clear();
            Input.Clear();
            Time.time = 0f;
        }
    }
}
