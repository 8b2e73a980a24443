using System;
using System.Reflection;
using UnityEngine;
using strange.extensions.context.impl;
using strange.extensions.signal.impl;
using TabTale.Zenmenia;
using TabTale.Analytics;
using TabTale.Plugins.Ads;

namespace TabTale
{
    /// <summary>
    /// The game's context. It binds what the views inject: every signal of the game as a
    /// singleton, and the live GameMainController, CCCharacterManager and GameData. The store's
    /// objects are bound in MapStoreBindings.
    /// </summary>
    public class GameContext : MVCSContext
    {
        public GameContext(MonoBehaviour pView) : base(pView)
        {
        }

        protected override void mapBindings()
        {
            base.mapBindings();
            MapSignals();

            injectionBinder.Bind<GameMainController>().ToValue(GameMainController.Instance);
            injectionBinder.Bind<CCCharacterManager>().ToValue(UnityEngine.Object.FindObjectOfType<CCCharacterManager>());
            injectionBinder.Bind<GameData>().ToValue(GameData.Instance);

            MapStoreBindings();
        }

        protected override void postBindings()
        {
            base.postBindings();
            injectionBinder.InjectInto(GameMainController.Instance);
            injectionBinder.GetInstance<SaveImageSignal>().AddListener(PhotoAlbum.SaveImage);
            injectionBinder.GetInstance<ShowOrHideMoreAppsSignal>().AddListener(MoreAppsButton.ShowOrHide);
        }

        /// <summary>
        /// The store's part: StoreData (the live instance). The store models and services
        /// (billing, items, inventory, network, analytics) belong here too.
        /// </summary>
        private void MapStoreBindings()
        {
            injectionBinder.Bind<AnalyticsService>().ToSingleton();
            injectionBinder.Bind<IBillingService>().To<BillingService>().ToSingleton();
            injectionBinder.Bind<NetworkCheck>().ToSingleton();
            injectionBinder.Bind<RewardedVideoService>().ToSingleton();
            injectionBinder.Bind<ItemConfigModel>().ToSingleton();
            injectionBinder.Bind<IAPConfigModel>().ToSingleton();
            injectionBinder.Bind<InventoryStateModel>().ToSingleton();
            injectionBinder.Bind<GameGoldModel>().ToSingleton();
            injectionBinder.Bind<StoreManager>().ToSingleton();

            GameObject tStoreObject = new GameObject("StoreData");
            UnityEngine.Object.DontDestroyOnLoad(tStoreObject);
            StoreData tStore = tStoreObject.AddComponent<StoreData>();
            injectionBinder.Bind<StoreData>().ToValue(tStore);
        }

        /// <summary>
        /// Every Signal class of the game is bound as a singleton, so all views share one of each.
        /// </summary>
        private void MapSignals()
        {
            MethodInfo tBind = typeof(GameContext).GetMethod("BindSingleton", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (Type tType in typeof(GameContext).Assembly.GetTypes())
            {
                if (tType.IsClass && !tType.IsAbstract && !tType.ContainsGenericParameters
                    && typeof(BaseSignal).IsAssignableFrom(tType))
                {
                    tBind.MakeGenericMethod(tType).Invoke(this, null);
                }
            }
        }

        private void BindSingleton<T>()
        {
            injectionBinder.Bind<T>().ToSingleton();
        }
    }
}
