using System.Collections.Generic;
using Assets.Core.Models.Scene;

namespace Assets.Core.Manager
{
    /// <summary>
    /// Switches between the scenes named in References: the current scene is hidden and disposed,
    /// then the next one is loaded and, once loaded, shown. CurrentScene is null while switching.
    /// </summary>
    public class GameSceneManager
    {
        private readonly GameManager _manager;

        private GameSceneModelBase _loadingScene;
        private string _nextSceneId;
        private Dictionary<string, object> _nextParam;

        public GameSceneModelBase CurrentScene { get; private set; }

        public GameSceneManager(GameManager manager)
        {
            _manager = manager;
        }

        public void SwitchLevel(string sceneId, Dictionary<string, object> param)
        {
            _nextSceneId = sceneId;
            _nextParam = param;

            var scene = CurrentScene;
            CurrentScene = null;

            if (scene == null)
            {
                LoadScene();
                return;
            }

            scene.OnHidden = OnHidden;
            scene.Hide();
        }

        private void OnHidden(GameSceneModelBase scene)
        {
            scene.OnHidden = null;
            scene.Dispose();

            LoadScene();
        }

        private void LoadScene()
        {
            var view = _manager.References.GameSceneViews[_nextSceneId];

            GameSceneModelBase scene;
            if (view.Type == "battle")
            {
                scene = new BattleSceneModel();
            }
            else
            {
                scene = new MenuSceneModel();
            }

            scene.Init(_manager, view);
            scene.SetParam(_nextParam);
            scene.Load();

            _loadingScene = scene;
        }

        /// <summary>
        /// Called each frame: a scene that has finished loading becomes the current scene and is
        /// shown.
        /// </summary>
        public void Update()
        {
            if (_loadingScene != null && _loadingScene.CheckCompleteLoading())
            {
                CurrentScene = _loadingScene;
                _loadingScene = null;

                CurrentScene.Show();
            }
        }
    }
}
