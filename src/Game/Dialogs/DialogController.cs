using System.Collections.Generic;
using Assets.Core.Manager;
using Assets.Core.Models;

namespace Assets.Core.Game.Dialogs
{
    /// <summary>
    /// One screen of a DialogsController. A subclass sets DialogId in OnInit; the dialog's object is
    /// active only while it is shown, and the parameters it was shown with are read by GetParam.
    /// </summary>
    public abstract class DialogController : ControllerBase
    {
        private Dictionary<string, object> _param;

        public string DialogId { get; protected set; }

        protected GameManager Manager { get; private set; }

        protected DialogsController DialogsController { get; private set; }

        protected Player User
        {
            get { return Manager.Player; }
        }

        public void Init(DialogsController dialogsController, GameManager manager)
        {
            DialogsController = dialogsController;
            Manager = manager;

            OnInit();

            gameObject.SetActive(false);
        }

        protected virtual void OnInit()
        {
        }

        protected virtual void OnShow()
        {
        }

        protected virtual void OnHide()
        {
        }

        /// <summary>
        /// The object is switched on before OnShow, so OnShow can start coroutines.
        /// </summary>
        public void Show(Dictionary<string, object> param)
        {
            _param = param;
            gameObject.SetActive(true);

            OnShow();
        }

        public void Hide()
        {
            OnHide();

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns defaultValue when the dialog was shown without parameters or without this key.
        /// </summary>
        protected T GetParam<T>(string key, T defaultValue)
        {
            return _param != null && _param.ContainsKey(key) ? (T)_param[key] : defaultValue;
        }

        public override void Dispose()
        {
        }
    }
}
