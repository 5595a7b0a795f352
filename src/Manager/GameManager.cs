using System;
using Assets.Core.Extensions;
using Assets.Core.Models;
using Assets.Core.Request;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Core.Manager
{
    /// <summary>
    /// Start class of the boot scene: loads the references and the saved player, keeps the player
    /// saved and its clock running, holds the managers and opens the menu scene.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        private const string _playerKey = "player";
        private const string _rndKey = "rnd";

        public ModalDialogsManager ModalDialogsManager;

        public References References { get; private set; }
        public Player Player { get; private set; }

        public LoadManager LoadManager { get; private set; }
        public SoundManager SoundManager { get; private set; }
        public AnalyticsManager AnalyticsManager { get; private set; }
        public BattleManager BattleManager { get; private set; }
        public CacheManager CacheManager { get; private set; }
        public RequestManager RequestManager { get; private set; }
        public GameSceneManager GameSceneManager { get; private set; }

        private int _rnd;
        private long _startTime;
        private float _playTime;

        private void Start()
        {
            References = new References(Resources.Load<TextAsset>("references").text.ToNode());
            LoadPlayer();

            CacheManager = new CacheManager();
            LoadManager = new LoadManager(CacheManager);
            SoundManager = new SoundManager(gameObject);
            AnalyticsManager = new AnalyticsManager();
            RequestManager = new RequestManager();
            BattleManager = new BattleManager(this);
            GameSceneManager = new GameSceneManager(this);

            ModalDialogsManager.Init(this);

            GameSceneManager.SwitchLevel("menu", null);
        }

        /// <summary>
        /// The saved player is read under the offset it was saved with. A new player is made from
        /// the player init node with no offset, then moved to a random one and saved at once.
        /// </summary>
        private void LoadPlayer()
        {
            if (PlayerPrefs.HasKey(_playerKey))
            {
                _rnd = PlayerPrefs.GetInt(_rndKey);
                Player = new Player(_rnd, References, PlayerPrefs.GetString(_playerKey).ToNode());
            }
            else
            {
                Player = new Player(0, References, Resources.Load<TextAsset>("player").text.ToNode());
                _rnd = Random.Range(1, 10000);
                Player.ChangeRandom(0, _rnd);
            }

            _startTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Player.UpdateTime(_startTime);

            Player.OnChangePlayer += SavePlayer;
            SavePlayer();
        }

        private void SavePlayer()
        {
            PlayerPrefs.SetString(_playerKey, Player.Serialize().ToJson());
            PlayerPrefs.SetInt(_rndKey, _rnd);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// The clock is the start time plus the game time since, so energy refills as the game
        /// runs.
        /// </summary>
        private void Update()
        {
            _playTime += Time.deltaTime;
            Player.UpdateTime(_startTime + (long)_playTime);

            RequestManager.Update(Time.deltaTime);
            BattleManager.Update(Time.deltaTime);
            GameSceneManager.Update();
        }
    }
}
