using System;
using System.Collections;
using CloudMineSDK.Services;
using Sugar.AbstractObjects.Timers;
using Sugar.Audio;
using Sugar.Common;
using Sugar.Packages;
using Sugar.Serializer;
using Sugar.Service.IAPStore;
using Sugar.Service.PushNotification;
using Sugar.Service.Social;
using Sugar.Services.AndroidService;
using Sugar.Services.Analytics;
using Sugar.Services.CloudMine;
using Sugar.Services.CrashReporter;
using Sugar.Services.DeviceCache;
using Sugar.Services.Engine;
using Sugar.Services.GameCenter;
using Sugar.Services.HeyZap;
using Sugar.Services.NativeX;
using Sugar.Services.Player;
using Sugar.Services.Social;
using Sugar.Services.Social.Facebook;
using Sugar.Services.Social.Twitter;
using Sugar.Services.Startup;
using Sugar.Services.Visit;
using Sugar.WorldObjects.Navigation;
using UnityEngine;

namespace Sugar
{
    /// <summary>
    /// The scene root: creates every service and scene component, hands them out as ISystemServices,
    /// keeps the play session's SystemManager, Global and Repositories as they are announced, and turns
    /// the engine's start, pause and resume into application messages.
    /// </summary>
    public class SystemServicesScript : MonoBehaviour, ISystemServices
    {
        private FixedUpdaterScript fixedUpdater;

        public IGameCenterService GameCenterService { get; private set; }
        public IPushNotificationService PushNotificationService { get; private set; }
        public CloudMineService CloudMineService { get; private set; }
        public PlayerService PlayerService { get; private set; }
        public EngineService EngineService { get; private set; }
        public IProtoSerializerService ProtoSerializerService { get; private set; }
        public IIAPStoreService IAPStoreService { get; private set; }
        public IFacebookService FacebookService { get; private set; }
        public ITwitterService TwitterService { get; private set; }
        public IEmailService EmailService { get; private set; }
        public ISMSService SMSService { get; private set; }
        public ITimerService TimerService { get; private set; }
        public IAnalyticsService AnalyticsService { get; private set; }
        public VisitService VisitService { get; private set; }
        public IDeviceCacheService DeviceCacheService { get; private set; }
        public IAndroidService AndroidService { get; private set; }
        public INativeXService NativeXService { get; private set; }
        public IHeyZapService HeyZapService { get; private set; }
        public ICrashReporter CrashReporterService { get; private set; }
        public IRestWrapper RestWrapper { get; private set; }
        public Version Version { get { return GetType().Assembly.GetName().Version; } }
        public SystemManager SystemManager { get; private set; }
        public Repositories Repositories { get; private set; }
        public INavManager NavManager { get; private set; }
        public IAudioManager AudioManager { get; private set; }
        public ISceneResources SceneResources { get; private set; }
        public Global GlobalData { get; private set; }
        public IConfig Config { get; private set; }
        public IAppConsole AppConsole { get; private set; }
        public ICompressor Compressor { get; private set; }

        private void Awake()
        {
            Application.SystemServices = this;
            DontDestroyOnLoad(gameObject);
            CreateListeners();

            Shaders.Init();
            Config = Sugar.Config.Load();
            RestWrapper = new LocalRestWrapper();
            ProtoSerializerService = new ProtoSerializerService();
            CrashReporterService = new MockCrashReporter();
            AnalyticsService = new MockAnalyticsService();
            DeviceCacheService = new FileCacheService();
            GameCenterService = new GameCenterService();
            PushNotificationService = new PushNotificationService();
            AndroidService = new AndroidService();
            AppConsole = new AppConsole();
            Compressor = new Compressor();
            IAPStoreService = new AppStoreService();
            FacebookService = new FacebookService();
            TwitterService = new TwitterService();
            EmailService = new EmailService();
            SMSService = new SMSService();
            NativeXService = new MockNativeXService();
            HeyZapService = new MockHeyZapService();
            NavManager = new NavManager();

            TimerService = gameObject.AddComponent<TimerServiceScript>();
            fixedUpdater = gameObject.AddComponent<FixedUpdaterScript>();
            AudioManager = CreateSceneObject<AudioManager>("AudioManager");
            SceneResources = new SceneResources();

            CloudMineService = new CloudMineService(RestWrapper);
            PlayerService = new PlayerService();
            VisitService = new VisitService();
            EngineService = new EngineService();
        }

        private void Start()
        {
            Messages.Post(MessageType.Application, ApplicationMessage.Start);
        }

        private void OnApplicationPause(bool paused)
        {
            Messages.Post(MessageType.Application, paused ? ApplicationMessage.EnterBackground : ApplicationMessage.ReturnFromBackground);
        }

        /// <summary>
        /// A scene object as the scene would hold it: its prefab's component, with its serialized references.
        /// </summary>
        public static T CreateSceneObject<T>(string name) where T : Component
        {
            var sceneObject = Instantiate(Resources.Load<GameObject>("Scene/" + name));
            sceneObject.name = name;
            DontDestroyOnLoad(sceneObject);
            return sceneObject.GetComponent<T>();
        }

        private void CreateListeners()
        {
            Messages.Listen<SystemManager>(MessageType.Player, PlayerMessage.SystemManagerUpdated, systemManager => SystemManager = systemManager);
            Messages.Listen<Global>(MessageType.Player, PlayerMessage.GlobalDataUpdated, globalData => GlobalData = globalData);
            Messages.Listen<Repositories>(MessageType.Startup, StartupMessage.RepositoriesUpdated, repositories => Repositories = repositories);
        }

        public void ShowWebView(string url)
        {
            UnityEngine.Application.OpenURL(url);
        }

        public void AddFixedUpdateAction(Action action)
        {
            fixedUpdater.Add(action);
        }

        public Coroutine RunAsCoroutine(Func<IEnumerator> f)
        {
            return StartCoroutine(f());
        }

        public Coroutine RunAsCoroutine(Func<string, bool, IEnumerator> f, string arg1, bool arg2)
        {
            return StartCoroutine(f(arg1, arg2));
        }

        public Coroutine RunAsCoroutine(Func<string, IEnumerator> f, string arg1)
        {
            return StartCoroutine(f(arg1));
        }

        public CoroutineTryCatch<TReturn> RunAsCoroutine<TReturn>(Func<IEnumerator> f)
        {
            return RunTryCatch<TReturn>(f());
        }

        public CoroutineTryCatch<TReturn> RunAsCoroutine<TReturn>(Func<string, bool, IEnumerator> f, string arg1, bool arg2)
        {
            return RunTryCatch<TReturn>(f(arg1, arg2));
        }

        public CoroutineTryCatch<TReturn> RunAsCoroutine<TReturn>(Func<string, IEnumerator> f, string arg1)
        {
            return RunTryCatch<TReturn>(f(arg1));
        }

        private CoroutineTryCatch<TReturn> RunTryCatch<TReturn>(IEnumerator routine)
        {
            var tryCatch = new CoroutineTryCatch<TReturn>();
            tryCatch.CoCoroutine = StartCoroutine(tryCatch.InternalRoutine(routine));
            return tryCatch;
        }

        public void StopRunAsCoroutine(Coroutine coroutine)
        {
            StopCoroutine(coroutine);
        }

        /// <summary>
        /// The device's home button: the application is paused.
        /// </summary>
        public void SendAppToBackground()
        {
            OnApplicationPause(true);
        }

        public void InitializeTermsOfServiceCanvas()
        {
            _ = SceneResources.UIManager.TermsOfServiceCanvas;
        }
    }
}
