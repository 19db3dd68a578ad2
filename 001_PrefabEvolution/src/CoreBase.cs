/*
 * Root component that, on enable, reads app settings and a list of module initializers through
 * ClassSupplier from the classes named "CoreBaseData" and "CoreModuleData". It caches them in
 * statics, registers itself as the shared instance and root object, runs each initializer, and in
 * play mode starts the news and update checks. Platform flags are worked out lazily on the first
 * property read. Update watches the screen size and dispatches a resolution-change event. Because
 * of ExecuteInEditMode, OnEnable and Update also run in the editor.
 */
using System;
using System.Diagnostics;

using UnityEngine;

[ExecuteInEditMode]
public class CoreBase : MonoBehaviour
{
	//Properties::
	public static CoreBase instance;

	public static GameObject rootGameObject;

    public static string applicationName;

    public static string applicationVersion;

    public static bool appHasSound;
    public static bool lookForNews;
    public static bool lookForUpdates;

	//Public Methods::

	public void OnDestroy()
	{
		// Clears the static references so they do not keep pointing at the destroyed component.
		CoreBase.instance = null;
		CoreBase.rootGameObject = null;
	}

	void Awake()
	{

	}

	/// <summary>
	/// Shared by all three platform properties, so the first read of any of them fills in every
	/// flag.
	/// </summary>
	static bool playerTypeEstimated = false;

	static bool _isStandalone;
	public static bool isStandalone
	{
		get
		{
			if (!playerTypeEstimated)
			{
				EstimatePlayerType();
			}

			return _isStandalone;
		}
	}

	static bool _isMobile;
	public static bool isMobile
	{
		get
		{
			if (!playerTypeEstimated)
			{
				EstimatePlayerType();
			}

			return _isMobile;
		}
	}

	static bool _isWebplayer;
	public static bool isWebplayer
	{
		get
		{
			if (!playerTypeEstimated)
			{
				EstimatePlayerType();
			}

			return _isWebplayer;
		}
	}

	/// <summary>
	/// Platforms not listed leave all flags false; the mobile and web cases never set
	/// _isStandalone, so it keeps its default false there.
	/// </summary>
	static void EstimatePlayerType()
	{
		switch (Application.platform)
		{
			case RuntimePlatform.WindowsPlayer:
			case RuntimePlatform.OSXPlayer:
				_isMobile = false;
				_isStandalone = true;
				break;
			case RuntimePlatform.IPhonePlayer:
			case RuntimePlatform.Android:
				_isMobile = true;
				break;
			case RuntimePlatform.OSXWebPlayer:
			case RuntimePlatform.WindowsWebPlayer:
				_isWebplayer = true;
				break;
		}

		playerTypeEstimated = true;
	}

	static bool dataLoaded = false;

	/// <summary>
	/// Captured when the class statics are initialised; Update compares the live screen size
	/// against these.
	/// </summary>
	static int screenWidth = Screen.width;
	static int screenHeight = Screen.height;

	static Type coreModuleData;
	static Type coreBaseData;

	static Action[] moduleInitializers;

	public void OnEnable()
	{
		CoreModuleManager.AddModuleVersion("CoreBase", "3.0");

		CoreBasePrefs.Init();

		if (coreBaseData == null)
		{
			coreBaseData = ClassSupplier.GetClass("CoreBaseData");
		}

		if (coreModuleData == null)
		{
			coreModuleData = ClassSupplier.GetClass("CoreModuleData");
		}

		// The initializer list is built once and kept in a static; the call loop further down
		// skips null entries.
		if (moduleInitializers == null && coreModuleData != null)
		{
			string[] moduleInitializerTypeNames = ClassSupplier.GetStaticFieldOfClass(coreModuleData, "moduleInitializerTypeNames") as string[];

			moduleInitializers = new Action[moduleInitializerTypeNames.Length];

			for (int i = 0; i < moduleInitializerTypeNames.Length; i++)
			{
				moduleInitializers[i] = ClassSupplier.GetStaticFunction(moduleInitializerTypeNames[i], "StaticInit");
			}
		}

		// Settings are read once per loaded domain, passing a per-field default as the third
		// argument.
		if (!dataLoaded && coreBaseData != null)
        {
			applicationName = ClassSupplier.GetStaticFieldOfClass(coreBaseData, "applicationName", "unknown application").ToString();
			applicationVersion = ClassSupplier.GetStaticFieldOfClass(coreBaseData, "applicationVersion", "unknown application version").ToString();
			appHasSound = (bool)ClassSupplier.GetStaticFieldOfClass(coreBaseData, "appHasSound", true);
			lookForNews = (bool)ClassSupplier.GetStaticFieldOfClass(coreBaseData, "lookForNews", true);
			lookForUpdates = (bool)ClassSupplier.GetStaticFieldOfClass(coreBaseData, "lookForUpdates", true);
            dataLoaded = true;

            // Compared with the placeholder that CoreBaseRegistrar writes into the generated data
            // class.
            if (applicationName == CoreBaseRegistrar.noAppName)
            {
                UnityEngine.Debug.LogError("Please set an application name in CoreBaseData.cs");
            }
        }

        // Set after the settings are loaded but before the initializers run, so initializers can
        // use instance and rootGameObject.
        instance = this;
		CoreBase.rootGameObject = this.gameObject;

		if (moduleInitializers != null)
		{
			for (int i = 0; i < moduleInitializers.Length; i++)
			{
				if (moduleInitializers[i] != null)
				{
					moduleInitializers[i]();
				}
			}
		}

		if (Application.isPlaying)
		{
			if (lookForNews)
			{
				CoreNewsManager.LoadNews();
			}

			// Update checks run only on standalone players, and only when lookForUpdates is set.
			if (CoreBase.isStandalone)
			{
				if (lookForUpdates)
				{
					CoreUpdateManager.CheckForUpdates();
				}
			}
		}
	}

	void Update()
	{
		if (Application.isPlaying)
		{
			// Fires one event per size change, not once per frame.
			if (screenWidth != Screen.width || screenHeight != Screen.height)
			{
				screenWidth = Screen.width;
				screenHeight = Screen.height;

				CoreEventSystem.DispatchEvent("CoreScreenEvent_resolutionChange");
			}
		}
	}
}
