// Stand-in for the engine's scene loading: scenes are the ones registered with Host.AddScene.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void Clear()
        {
            sceneLoaded = null;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            var entry = sceneBuildIndex < Host.scenes.Count ? Host.scenes[sceneBuildIndex] : (name: string.Empty, build: null);
            Load(new Scene { name = entry.name, buildIndex = sceneBuildIndex }, entry.build);
        }

        public static void LoadScene(string sceneName)
        {
            int index = Host.scenes.FindIndex(s => s.name == sceneName);
            Load(new Scene { name = sceneName, buildIndex = index }, index < 0 ? null : Host.scenes[index].build);
        }

        /// <summary>Destroys what is not kept, builds the scene, wakes it, then raises sceneLoaded.</summary>
        static void Load(Scene scene, System.Action build)
        {
            // This stub loads the scene inside the call, while Unity finishes loading on the next
            // frame; an unknown scene here still clears the old one, where Unity only logs an
            // error.
            foreach (GameObject go in Engine.objects.Where(o => o.transform.parentT == null && !o.keep).ToList()) Engine.Destroy(go);
            int first = Engine.objects.Count;
            Engine.building = true;
            try
            {
                build?.Invoke();
            }
            finally
            {
                Engine.building = false;
            }
            foreach (GameObject go in Engine.objects.Skip(first).ToList())
            {
                if (go.activeInHierarchy) Engine.Wake(go);
            }
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }
    }
}
