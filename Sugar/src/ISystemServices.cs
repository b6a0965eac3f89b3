/*
 * A central registry through which game code reaches the platform services, the data repositories,
 * the scene resources and helpers with one object. Most members are interfaces, but
 * CloudMineService, PlayerService, EngineService, VisitService, SystemManager, Repositories and
 * Global are concrete classes, so code using them is tied to those types. Besides the getters it
 * runs coroutines, queues fixed-update actions, opens web views, sends the app to the background
 * and sets up the terms of service canvas.
 */
using CloudMineSDK.Services;
using Sugar.AbstractObjects.Timers;
using Sugar.Audio;
using Sugar.Common;
using Sugar.Data;
using Sugar.Packages;
using Sugar.Quests;
using Sugar.Service.IAPStore;
using Sugar.Service.PushNotification;
using Sugar.Service.Social;
using Sugar.Services.AndroidService;
using Sugar.Services.Analytics;
using Sugar.Services.Background;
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
using Sugar.Tasks;
using Sugar.Tutorial;
using Sugar.WorldObjects.Navigation;
using System;
using System.Collections;
using UnityEngine;

namespace Sugar
{
    public interface ISystemServices
    {
        IGameCenterService GameCenterService { get; }
        IPushNotificationService PushNotificationService { get; }
        CloudMineService CloudMineService { get; }
        PlayerService PlayerService { get; }
        EngineService EngineService { get; }
        IProtoSerializerService ProtoSerializerService { get; }
        IIAPStoreService IAPStoreService { get; }
        IFacebookService FacebookService { get; }
        ITwitterService TwitterService { get; }
        IEmailService EmailService { get; }
        ISMSService SMSService { get; }

        ITimerService TimerService { get; }
        IAnalyticsService AnalyticsService { get; }
        VisitService VisitService { get; }
        IDeviceCacheService DeviceCacheService { get; }
        IAndroidService AndroidService { get; }
        INativeXService NativeXService { get; }
        IHeyZapService HeyZapService { get; }
        ICrashReporter CrashReporterService { get; }
        IRestWrapper RestWrapper { get; }

        Version Version { get; }

        SystemManager SystemManager { get; }
        Repositories Repositories { get; }
        INavManager NavManager { get; }
        IAudioManager AudioManager { get; }
        ISceneResources SceneResources { get; }
        Global GlobalData { get; }
        IConfig Config { get; }
        IAppConsole AppConsole { get; }
        ICompressor Compressor { get; }

        void ShowWebView(string url);
        void AddFixedUpdateAction(Action action);
        /// <summary>
        /// The non-generic overloads return a Unity Coroutine, and that handle is what
        /// StopRunAsCoroutine takes to stop one run. The string and bool arguments are passed apart
        /// from the enumerator factory f.
        /// </summary>
        Coroutine RunAsCoroutine(Func<IEnumerator> f);
        Coroutine RunAsCoroutine(Func<string, bool, IEnumerator> f, string arg1, bool arg2);
        Coroutine RunAsCoroutine(Func<string, IEnumerator> f, string arg1);
        /// <summary>
        /// The generic overloads return a CoroutineTryCatch&lt;TReturn&gt; typed by the expected
        /// result instead of a plain Coroutine.
        /// </summary>
        CoroutineTryCatch<TReturn> RunAsCoroutine<TReturn>(Func<IEnumerator> f);
        CoroutineTryCatch<TReturn> RunAsCoroutine<TReturn>(Func<string, bool, IEnumerator> f, string arg1, bool arg2);
        CoroutineTryCatch<TReturn> RunAsCoroutine<TReturn>(Func<string, IEnumerator> f, string arg1);
        void StopRunAsCoroutine(Coroutine coroutine);
        /// <summary>
        /// StopAllCoroutines takes no handle, unlike StopRunAsCoroutine, which stops only the
        /// Coroutine it is given.
        /// </summary>
        void StopAllCoroutines();

        void SendAppToBackground();

        void InitializeTermsOfServiceCanvas();
    }
}
