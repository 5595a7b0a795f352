/*
 * Loads the menu scene additively and manages its controller. Load starts the async load that
 * CheckCompleteLoading polls. Show finds the controller object named in the view, initializes it
 * and reports shown at once. Hide disposes the controller and unloads the scene. It reports hidden
 * only after unused assets have been released, so OnHidden fires once cleanup has finished.
 */
using Assets.Core.Game.Menu;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Core.Models.Scene
{
    public class MenuSceneModel : GameSceneModelBase
    {
        private AsyncOperation _loader;
        private MenuController _controller;

        public override void Load()
        {
            _loader = SceneManager.LoadSceneAsync(GameSceneView.Name, LoadSceneMode.Additive);
        }

        public override bool CheckCompleteLoading()
        {
            return _loader.isDone;
        }

        public override void Show()
        {
            var controllerGO = GameObject.Find(GameSceneView.ControllerName);
            _controller = controllerGO.GetComponent<MenuController>();
            _controller.Init(Manager);
            CallShow();
        }

        /// <summary>
        /// Returns null before Show and after Hide or Dispose, since Clear drops the reference.
        /// </summary>
        public MenuController GetController()
        {
            return _controller;
        }

        public override void Hide()
        {
            Clear();
            // Same order as in the battle model: hook the unload event first, and fall back to
            // direct cleanup when UnloadScene returns false.
            SceneManager.sceneUnloaded += SceneManagerOnSceneUnloaded;
            if (!SceneManager.UnloadScene(GameSceneView.Name))
            {
                SceneManager.sceneUnloaded -= SceneManagerOnSceneUnloaded;
                Manager.StartCoroutine(UnloadResources(UnityEngine.Resources.UnloadUnusedAssets()));
            }
        }

        private void SceneManagerOnSceneUnloaded(UnityEngine.SceneManagement.Scene scene)
        {
            // Removed on the first call so that later unloads do not start another cleanup.
            SceneManager.sceneUnloaded -= SceneManagerOnSceneUnloaded;
            Manager.StartCoroutine(UnloadResources(UnityEngine.Resources.UnloadUnusedAssets()));
        }

        private System.Collections.IEnumerator UnloadResources(AsyncOperation unloadUnusedAssets)
        {  
            while (!unloadUnusedAssets.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
            CallHide();
        }

        private void Clear()
        {
            if(_controller != null)
            {
                _controller.Dispose();
            }
            _controller = null;
        }

        public override void Dispose()
        {
            Clear();
        }
    }
}
