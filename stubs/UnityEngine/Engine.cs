// Part of the stand-in of the Unity engine for this project, not the engine itself:
// the host API. The start program and the tests drive the stand-in through this class only:
// they register scene builders, load the first scene, run frames, press keys, click and hover.
using System;
using System.Linq;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// What SceneManager loads by name. The builder creates objects with new GameObject,
        /// AddComponent, SetParent and sets fields; their lifecycle waits until it returns.
        /// </summary>
        public static void RegisterScene(string name, Action build) => Runtime.scenes[name] = build;

        /// <summary>Synchronous load, as the host's first scene: replaces the loaded scene.</summary>
        public static void LoadScene(string name) => Runtime.LoadSceneNow(name);

        /// <summary>
        /// Marks a hierarchy as a prefab asset: out of the scene (not found, not run), only cloned by
        /// Instantiate, kept across scene loads. Made inside a scene builder its scripts never run;
        /// made later, scripts that already woke are disabled (OnDisable) and run no more.
        /// </summary>
        public static GameObject MakePrefab(GameObject root)
        {
            if (root.transform.parent != null) root.transform.SetParent(null, false);
            root.isPrefab = true;
            foreach (var go in Runtime.Subtree(root))
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                    if (mb.enableCalled) { mb.enableCalled = false; Runtime.Call(mb, "OnDisable"); }
            return root;
        }

        /// <summary>
        /// One frame: time, Start for new scripts, finished web requests and scene loads, Update,
        /// coroutines, Invoke timers, LeanTween, LateUpdate, end-of-frame destroys.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Runtime.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.BeginFrame();
            Runtime.inFrame = true;
            try
            {
                Runtime.RunStarts();
                Web.DrainCompletions();
                Runtime.ProcessSceneLoads();
                Runtime.RunMessage("Update");
                Runtime.ProcessCoroutines();
                Runtime.ProcessInvokes();
                LeanTween.Step(deltaTime);
                Runtime.RunMessage("LateUpdate");
                Runtime.ProcessDestroys();
                if (Runtime.quitPending) Runtime.RunQuit();
            }
            finally
            {
                Runtime.inFrame = false;
                Input.EndFrame();
            }
        }

        /// <summary>
        /// Runs frames until done() or until timeoutSeconds of frame-clock time have passed (or
        /// Application.Quit). With realTime it sleeps deltaTime between frames; without it still
        /// yields the thread briefly so background web requests complete.
        /// </summary>
        public static bool RunUntil(Func<bool> done, float timeoutSeconds, float deltaTime = 0.02f, bool realTime = false)
        {
            float start = Time.time;
            while (true)
            {
                if (done()) return true;
                if (Time.time - start >= timeoutSeconds - 1e-5f || QuitRequested) return false;
                Frame(deltaTime);
                Thread.Sleep(realTime ? Math.Max(1, (int)(deltaTime * 1000)) : 1);
            }
        }

        /// <summary>That key is down (GetKeyDown and GetKey true) during the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.Press(key);

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested => Runtime.quitRequested;

        /// <summary>Tests: destroys every object, forgets scenes, time 0, clears quit, keys, tweens, requests.</summary>
        public static void Reset()
        {
            Runtime.Reset();
            Time.time = Time.deltaTime = 0;
            Input.Clear();
            LeanTween.Clear();
            Web.Clear();
            PlayerPrefs.Forget();
            hovered = null;
        }

        /// <summary>"Root/child/grandchild" from a root of the loaded scene, active or not.</summary>
        public static GameObject FindPath(string path)
        {
            var parts = path.Trim('/').Split('/', 2);
            foreach (var root in Runtime.SceneRoots().ToList())
            {
                if (root.name != parts[0]) continue;
                var t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
                if (t != null) return t.gameObject;
            }
            return null;
        }

        /// <summary>
        /// A left (or right) click on the object, as the event system delivers it: Button.onClick (if
        /// interactable, left only), a Toggle flip (left only) and OnPointerClick of every click handler
        /// on the object. With no receiver on the object the click goes to the nearest ancestor that has
        /// one. Returns false when the object is inactive or nothing received the click.
        /// </summary>
        public static bool Click(GameObject go, bool right = false)
        {
            if (go == null || !go.activeInHierarchy) return false;
            var system = EventSystem.current;
            var data = new PointerEventData(system) { button = right ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left };
            return Deliver(go, c => c is Button || c is Toggle || c is IPointerClickHandler, (c, at) =>
            {
                if (c is Selectable s && s.interactable && system != null)
                    system.SetSelectedGameObject(at, data);
                if (c is Button button && !right && button.interactable) button.onClick.Invoke();
                if (c is Toggle toggle && !right && toggle.interactable) toggle.isOn = !toggle.isOn;
                if (c is IPointerClickHandler handler) handler.OnPointerClick(data);
            });
        }

        static GameObject hovered;

        /// <summary>
        /// The pointer moves onto the object: OnPointerExit of the object hovered before, then
        /// OnPointerEnter, each on the object's handlers or, with none there, its nearest ancestor's.
        /// </summary>
        public static void Hover(GameObject go)
        {
            var data = new PointerEventData(EventSystem.current);
            Deliver(hovered, c => c is IPointerExitHandler, (c, _) => ((IPointerExitHandler)c).OnPointerExit(data));
            hovered = go != null && go.activeInHierarchy ? go : null;
            Deliver(hovered, c => c is IPointerEnterHandler, (c, _) => ((IPointerEnterHandler)c).OnPointerEnter(data));
        }

        /// <summary>
        /// Calls call(receiver, its object) for each enabled component that receives, on the object or,
        /// with none there, its nearest ancestor that has one; false when none has.
        /// </summary>
        static bool Deliver(GameObject go, Func<Component, bool> receives, Action<Component, GameObject> call)
        {
            for (var t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                var receivers = t.gameObject.components.Where(c => !c.destroyed && (!(c is Behaviour b) || b.enabled) && receives(c)).ToList();
                if (receivers.Count == 0) continue;
                foreach (var c in receivers)
                {
                    try { call(c, t.gameObject); }
                    catch (Exception e) { Debug.LogException(e); }
                }
                return true;
            }
            return false;
        }
    }
}
