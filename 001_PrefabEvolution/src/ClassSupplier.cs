/*
 * Finds types by full name across every assembly loaded in the current app domain, and caches each
 * answer so later calls skip the scan. The other methods take that type and, through reflection
 * with public and non-public flags, read a static field, bind or call a static method, or set a
 * static property or an instance field. When the type or member is absent they return the default
 * or null, or do nothing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Reflection helpers, so modules can reach each other's classes and generated settings by name
/// without a compile-time reference. A missing class or member gives the default or null.
/// </summary>
public static class ClassSupplier
{
	const BindingFlags staticFlags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
	const BindingFlags instanceFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	static Dictionary<string, Type> classes = new Dictionary<string, Type>();

	public static Type GetClass(string className)
	{
		Type type;
		if (!classes.TryGetValue(className, out type))
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				// The false argument makes a miss return null instead of throwing; the first
				// assembly that knows the name wins.
				type = assembly.GetType(className, false);
				if (type != null)
				{
					break;
				}
			}
			// A miss is cached as null too, so an assembly loaded later is not searched for that
			// name again.
			classes[className] = type;
		}
		return type;
	}

	public static object GetStaticFieldOfClass(string className, string fieldName, object defaultValue = null)
	{
		return GetStaticFieldOfClass(GetClass(className), fieldName, defaultValue);
	}

	public static object GetStaticFieldOfClass(Type type, string fieldName, object defaultValue = null)
	{
		if (type == null)
		{
			return defaultValue;
		}
		FieldInfo field = type.GetField(fieldName, staticFlags);
		return field == null ? defaultValue : field.GetValue(null);
	}

	public static Action GetStaticFunction(string className, string functionName)
	{
		Type type = GetClass(className);
		if (type == null)
		{
			return null;
		}
		// Only a parameterless overload matches, and binding it to Action needs it to return void.
		MethodInfo method = type.GetMethod(functionName, staticFlags, null, Type.EmptyTypes, null);
		return method == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), method);
	}

	public static object CallStaticFunctionOfClass(Type type, string functionName, params object[] parameters)
	{
		if (type == null)
		{
			return null;
		}
		// Each null argument is typed as object, so arguments (5, null) look for a method whose
		// parameters accept an int and an object.
		Type[] parameterTypes = Array.ConvertAll(parameters, p => p == null ? typeof(object) : p.GetType());
		MethodInfo method = type.GetMethod(functionName, staticFlags, null, parameterTypes, null);
		return method == null ? null : method.Invoke(null, parameters);
	}

	public static void SetStaticPropertyOfClass(Type type, string propertyName, object value)
	{
		if (type == null)
		{
			return;
		}
		PropertyInfo property = type.GetProperty(propertyName, staticFlags);
		if (property != null)
		{
			property.SetValue(null, value, null);
		}
	}

	public static void SetFieldOfClass(Type type, object instance, string fieldName, object value)
	{
		if (type == null || instance == null)
		{
			return;
		}
		FieldInfo field = type.GetField(fieldName, instanceFlags);
		if (field != null)
		{
			field.SetValue(instance, value);
		}
	}
}
