/*
 * Defines the shared life of a scene model. Init supplies the manager and view that Load and Show
 * rely on. Subclasses load, poll and show their scene, then report completion through CallShow and
 * CallHide, which invoke the OnShown and OnHidden callbacks. Parameters set with SetParam are read
 * by GetParam and cleared at every show or hide.
 */
using Assets.Core.Manager;
using System;
using System.Collections.Generic;
using Assets.Core.Models.Scene.View;

namespace Assets.Core.Models.Scene
{
    public abstract class GameSceneModelBase
    {
        private Dictionary<string, object> _param;
        protected GameManager Manager = null; 

        public Action<GameSceneModelBase> OnShown = null;
        public Action<GameSceneModelBase> OnHidden = null;

        public bool IsShown
        {
            get; 
            protected set;
        }

        public GameSceneView GameSceneView
        {
            get;
            protected set;
        }

        public virtual void Init(GameManager manager, GameSceneView gameSceneView)
        {
            Manager = manager;
            GameSceneView = gameSceneView;
        }

        protected T GetParam<T>(string key)
        {
            // A missing key yields the type's default value. SetParam must have been called first,
            // and a stored value of a different type makes the cast throw.
            return _param.ContainsKey(key) ? (T)_param[key] : default(T);
        }

        public abstract void Load();
        public abstract bool CheckCompleteLoading();
        public abstract void Show();
        public abstract void Hide();

        protected void CallShow()
        {
            // Clearing here means parameters last for a single show or hide transition.
            _param = null;
            if( OnShown != null)
            {
                OnShown(this);
            }
        }

        protected void CallHide()
        {
            _param = null;
            if (OnHidden != null)
            {
                OnHidden(this);
            }
        }

        public void SetParam(Dictionary<string, object> param)
        {
            _param = param;
        }

        public abstract void Dispose();
    }
}
