using UnityEngine;
using System.Collections.Generic;
using System.IO;

[ExecuteInEditMode]
public class CoreModuleManager : MonoBehaviour {

    #region public fields

    /// <summary>
    /// Registered modules by name; the first version added for a name is kept and later ones are
    /// ignored.
    /// </summary>
    public static List<CoreVersionEntry> moduleVersions = new List<CoreVersionEntry>();

    /// <summary>
    /// Root object for instantiating the module super classes.
    /// </summary>
    public static GameObject rootGameObject;
    #endregion
    
    #region public methods

    public static void AddModuleVersion(string moduleName, string moduleVersion)
    {
        for(int i = 0; i < moduleVersions.Count; i++)
        {
            if(moduleVersions[i].id == moduleName)
            {
                return;
            }
        }
        moduleVersions.Add(new CoreVersionEntry() { id = moduleName, version = moduleVersion });
    }

    public static bool ModuleInstalled(string moduleName)
    {
        for (int i = 0; i < moduleVersions.Count; i++)
        {
            if (moduleVersions[i].id == moduleName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Creates a child GameObject of the rootGameObject or returns it if exists.
    /// </summary>
    /// <param name="moduleName">Name of the module super class.</param>
    /// <returns></returns>
    public static GameObject GetOrCreateRootGameObject(string moduleName)
    {
        if(CoreBase.rootGameObject == null)
        {
            return null;
        }

        if (rootGameObject == null)
        {
            rootGameObject = TransformSupplier.GetOrCreateChild("Modules", CoreBase.rootGameObject);
        }

        return TransformSupplier.GetOrCreateChild(moduleName, rootGameObject);
    }

    /// <summary>
    /// Creates a child GameObject of the rootgameObject or returns it if exists. 
    /// Creates the module super class in the GameObject or returns it if exists.
    /// </summary>
    /// <typeparam name="T">Type of the CoreModuleSuperClass to be initialized</typeparam>
    /// <param name="moduleName">Unique module name of the needed CoreModuleSuperClass</param>
    /// <returns></returns>
    public static T GetOrCreateRootGameObject<T>(string moduleName) where T : Component
    {
        if (CoreBase.rootGameObject == null)
        {
            return null;
        }

        if (rootGameObject == null)
        {
            rootGameObject = TransformSupplier.GetOrCreateChild("Modules", CoreBase.rootGameObject);
        }

        GameObject returnObject = TransformSupplier.GetOrCreateChild(moduleName, rootGameObject);
        T returnComponent = returnObject.GetComponent<T>();
        if (returnComponent == null)
        {
            returnComponent = returnObject.AddComponent<T>();
        }
        return returnComponent;
    }

    /// <summary>
    /// Writes the class name as a quoted array entry into a generated source file, creating it
    /// first from the template below; the marker line must stay so insertion can find it.
    /// </summary>
    public static void AddModuleInitializer(string className)
    {
        if(!File.Exists("Assets/_coreData/CoreModuleData.cs"))
        {
            CoreDataManager.CreateDataFile("CoreModuleData", lines);
        }
        CoreDataManager.AddDataFileLineBeforeMarker("CoreModuleData", "\t\t\"" + className + "\",", "//insertMarker - do not alter or delete this line!", null);
    }

    public static void RemoveModuleInitializer(string className)
    {
        CoreDataManager.RemoveDataFileLineBeforeMarker("CoreModuleData", className, true);
    }

    #endregion

    #region private fields

    /// <summary>
    /// Template of the generated file; entries go before the marker line.
    /// </summary>
    private static string[] lines =     {   
                                            "public static string[] moduleInitializerTypeNames = new string[] {",
                                            "	//insertMarker - do not alter or delete this line!",
                                            "};"
                                        };

    #endregion
}
