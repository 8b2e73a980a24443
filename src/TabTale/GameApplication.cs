/*
 * Boots the game once per session. The first GameApplication keeps itself across scene loads,
 * creates the module container, main controller and character manager, sets up the strange root,
 * and loads the first scene in Start. ModuleContainer holds one object per type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TabTale
{
    /// <summary>
    /// The game's start. The first scene holds one object with this component. It stays for the
    /// whole session, makes GameMainController and the character manager, starts the strange
    /// context (StrangeRoot → GameRoot → GameContext), then loads the first game scene.
    /// </summary>
    public class GameApplication : MonoBehaviour
    {
        private static GameApplication s_Instance;

        [SerializeField]
        private GameSceneID m_FirstScene = GameSceneID.CoverPage;

        private ModuleContainer m_ModuleContainer;

        public static GameApplication Instance
        {
            get { return s_Instance; }
        }

        public ModuleContainer ModuleContainer
        {
            get { return m_ModuleContainer; }
        }

        private void Awake()
        {
            // Any later copy destroys its own object and stops, so only the first instance runs
            // this setup.
            if (s_Instance != null && s_Instance != this)
            {
                Destroy(gameObject);
                return;
            }
            s_Instance = this;
            DontDestroyOnLoad(gameObject);

            m_ModuleContainer = new ModuleContainer();

            GameObject tMain = new GameObject("GameMainController");
            tMain.AddComponent<GameMainController>();

            // An existing character manager is reused. Its root object is kept across loads, not
            // only the component's own object.
            CCCharacterManager tCharacters = FindObjectOfType<CCCharacterManager>();
            if (tCharacters == null)
            {
                GameObject tCharacterRoot = new GameObject("CharacterManager");
                tCharacters = tCharacterRoot.AddComponent<CCCharacterManager>();
            }
            DontDestroyOnLoad(tCharacters.transform.root.gameObject);

            // GameContext binds GameMainController.Instance and the character manager it finds, so
            // both are made before the strange root is set up.
            StrangeRoot tStrangeRoot = new StrangeRoot();
            m_ModuleContainer.Add(tStrangeRoot);
            tStrangeRoot.Init(gameObject);

            GameMainController.Instance.Init();
        }

        private void Start()
        {
            GameMainController.Instance.LoadFirstScene(m_FirstScene);
        }

        private void OnDestroy()
        {
            // A destroyed duplicate must not clear the live instance.
            if (s_Instance == this)
            {
                s_Instance = null;
            }
        }
    }

    /// <summary>
    /// The application's modules, one per type.
    /// </summary>
    public class ModuleContainer
    {
        private readonly Dictionary<Type, object> m_Modules = new Dictionary<Type, object>();

        public void Add<T>(T pModule) where T : class
        {
            // Keyed by the static type T, so adding again under the same T replaces the earlier
            // module.
            m_Modules[typeof(T)] = pModule;
        }

        public T Get<T>() where T : class
        {
            object tModule;
            m_Modules.TryGetValue(typeof(T), out tModule);
            // Returns null when nothing was added under T.
            return tModule as T;
        }
    }
}
