/*
 * Registers the CoreCamera module initializer when the class is first used; Uninstall is empty.
 */
using UnityEngine;

public class CoreCameraRegistrar {
	static CoreCameraRegistrar(){
		CoreModuleManager.AddModuleInitializer("CoreCamera");
	}

    public static void Uninstall()
    {
    }

}
