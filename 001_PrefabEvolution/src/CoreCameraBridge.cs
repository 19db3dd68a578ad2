/*
 * Forwards camera calls to the CoreCamera module through reflection, finding its types by class
 * name with ClassSupplier rather than referencing them directly. Every public method first checks
 * moduleInstalled, which also resolves the two types on the first successful check. When the
 * module is not registered, the calls do nothing and CreateScreenshot returns null.
 */
using UnityEngine;
using System;

public class CoreCameraBridge {

    private static Type coreCameraType;

    public static bool moduleInstalled
    {
        get
        {
			// Asked again until the module has registered, then cached, so calls made before
			// CoreCamera starts do not leave later calls doing nothing.
			if (!checkedForModule)
			{
				_moduleInstalled = CoreModuleManager.ModuleInstalled("CoreCamera");
                if(_moduleInstalled)
                {
                    coreCameraInputManagerType = ClassSupplier.GetClass("CoreCameraInputManager");
                    coreCameraType = ClassSupplier.GetClass("CoreCamera");
                }
				checkedForModule = _moduleInstalled;
			}
			return _moduleInstalled;
        }
    }
    private static bool checkedForModule;
    private static bool _moduleInstalled;
    /// <summary>
    /// Stays null until moduleInstalled has returned true once, so it is only used behind that
    /// check.
    /// </summary>
    private static Type coreCameraInputManagerType = null;

    public static void LockAllCameraInputs(bool value)
    {
        if(moduleInstalled)
        {
            ClassSupplier.SetStaticPropertyOfClass(coreCameraInputManagerType, "lockAll", value);    
        }
    }

    public static Texture2D CreateScreenshot(int width, int height, bool includeBackground, bool cropEmptySpace)
    {
        if(moduleInstalled)
        {
            // The "as" cast gives null if the call returns anything other than a Texture2D.
            return ClassSupplier.CallStaticFunctionOfClass(coreCameraType, "CreateScreenshot", width, height, includeBackground, cropEmptySpace) as Texture2D;
        }
        return null;
    }

    public static void SetScreenRect(Rect screenRect)
    {
        if(moduleInstalled)
        {
            // The running CoreCamera instance is read from its static "instance" field; nothing is
            // set if there is none yet.
            object getInstance =  ClassSupplier.GetStaticFieldOfClass(coreCameraType, "instance", null);
            if(getInstance != null)
            {
                // Fullscreen is switched off so that the screenRect set next is the area that
                // applies.
                ClassSupplier.SetFieldOfClass(coreCameraType, getInstance, "fullscreen", false);
                ClassSupplier.SetFieldOfClass(coreCameraType, getInstance, "screenRect", screenRect);
            }
        }
    }
}
