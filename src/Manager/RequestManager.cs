using System;
using UnityEngine;

namespace Assets.Core.Request
{
    /// <summary>
    /// Checks the network once a second. Each check without network counts as a failed request;
    /// HasConnectionChange is raised when the network is lost or comes back.
    /// </summary>
    public class RequestManager
    {
        private const float CheckDelay = 1f;

        public Action<bool> HasConnectionChange;

        public int CountFail { get; private set; }

        private bool _hasConnection = true;
        private float _time;

        public void Update(float deltaTime)
        {
            _time += deltaTime;
            if (_time < CheckDelay)
            {
                return;
            }
            _time = 0;

            var hasConnection = Application.internetReachability != NetworkReachability.NotReachable;
            CountFail = hasConnection ? 0 : CountFail + 1;

            if (hasConnection != _hasConnection)
            {
                _hasConnection = hasConnection;
                if (HasConnectionChange != null)
                    HasConnectionChange(hasConnection);
            }
        }

        /// <summary>
        /// Forgets the failures, so a network that is still missing is reported again at the next
        /// check.
        /// </summary>
        public void ClearConnection()
        {
            CountFail = 0;
            _hasConnection = true;
        }
    }
}
