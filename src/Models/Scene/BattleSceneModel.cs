/*
 * Loads the battle scene additively and drives its show and hide. Load starts the async load that
 * CheckCompleteLoading polls. Show finds the controller object named in the view, initializes it
 * with a battle view and reports shown one second later. Hide disposes the controller and unloads
 * the scene, then waits for unused assets to be released before reporting hidden through CallHide.
 */
using Assets.Core.Game.Battle;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Core.Models.Scene
{
    public class BattleSceneModel : GameSceneModelBase
    {
        private AsyncOperation _loader;
        private BattleController _controller;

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
            _controller = controllerGO.GetComponent<BattleController>();
            // Battle view "0" is the one always used, so that key must exist in BattleViews.
            _controller.Init(Manager, Manager.References.BattleViews["0"]);
            Manager.StartCoroutine(DelayedShow());
        }

        private System.Collections.IEnumerator DelayedShow()
        {
            yield return new WaitForSeconds(1f);
            CallShow();
        }

        public override void Hide()
        {
            Clear();
            // Subscribing before UnloadScene ensures the unload event cannot be missed. If
            // UnloadScene returns false no event will come, so the handler is removed and asset
            // cleanup starts at once.
            SceneManager.sceneUnloaded += SceneManagerOnSceneUnloaded;
            if (!SceneManager.UnloadScene(GameSceneView.Name))
            {
                SceneManager.sceneUnloaded -= SceneManagerOnSceneUnloaded;
                Manager.StartCoroutine(UnloadResources(UnityEngine.Resources.UnloadUnusedAssets()));
            }
        }

        private void SceneManagerOnSceneUnloaded(UnityEngine.SceneManagement.Scene scene)
        {
            // Detaches first so that a later scene unload does not start the cleanup again.
            SceneManager.sceneUnloaded -= SceneManagerOnSceneUnloaded;
            Manager.StartCoroutine(UnloadResources(UnityEngine.Resources.UnloadUnusedAssets()));
        }

        private System.Collections.IEnumerator UnloadResources(AsyncOperation unloadUnusedAssets)
        {
            while (!unloadUnusedAssets.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            // Waits one extra frame after the asset unload finishes before OnHidden fires.
            yield return new WaitForEndOfFrame();
            CallHide();
        }

        private void Clear()
        {
            if (_controller != null)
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
