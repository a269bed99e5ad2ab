using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Fenrovo.CompactFramework.Reflection
{
	/// <summary>
	/// Provides methods to extend the built-in reflection framework.
	/// </summary>
	public static class Reflect
	{
		/// <summary>
		/// Instance member lookup starts from the runtime type of target, so a null target throws
		/// before any reflection runs.
		/// </summary>
		public static object GetField(object target, string fieldName)
		{
			return GetField(target.GetType(), target, fieldName);
		}

		/// <summary>
		/// Takes the type separately so a field declared on a base class can be reached by passing
		/// that base type with a derived instance.
		/// </summary>
		public static object GetField(Type type, object target, string fieldName)
		{
			return InvokeMember(type, target, fieldName,
				BindingFlags.GetField | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
		}

		public static void SetField(object target, string fieldName, object value)
		{
			InvokeMember(target.GetType(), target, fieldName,
				BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, value);
		}

		public static object GetStaticField(Type type, string fieldName)
		{
			return InvokeMember(type, null, fieldName,
				BindingFlags.GetField | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
		}

		public static void SetStaticField(Type type, string fieldName, object value)
		{
			InvokeMember(type, null, fieldName,
				BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static, value);
		}

		public static object GetProperty(object target, string propertyName)
		{
			return GetProperty(target.GetType(), target, propertyName);
		}

		public static object GetProperty(Type type, object target, string propertyName)
		{
			return InvokeMember(type, target, propertyName,
				BindingFlags.GetProperty | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
		}

		public static void SetProperty(object target, string propertyName, object value)
		{
			InvokeMember(target.GetType(), target, propertyName,
				BindingFlags.SetProperty | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, value);
		}

		public static object GetStaticProperty(Type type, string propertyName)
		{
			return InvokeMember(type, null, propertyName,
				BindingFlags.GetProperty | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
		}

		public static void SetStaticProperty(Type type, string propertyName, object value)
		{
			InvokeMember(type, null, propertyName,
				BindingFlags.SetProperty | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static, value);
		}

		public static object CallMethod(object target, string methodName, params object[] args)
		{
			return InvokeMember(
				target.GetType(), target, methodName, BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, args);
		}

		/// <summary>
		/// Type.GetMethod by name alone throws AmbiguousMatchException when the name is overloaded,
		/// so this suits only a single method of that name.
		/// </summary>
		public static object CallGenericMethod(object target, string methodName, Type[] typeArguments, params object[] args)
		{
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
			if (method != null)
			{
				// typeArguments must match the method's generic parameter count and constraints,
				// or MakeGenericMethod throws ArgumentException.
				method = method.MakeGenericMethod(typeArguments);
				return method.Invoke(target, args);
			}
			// Thrown when no instance method of that name exists on the runtime type, including
			// when it is static.
			throw new MemberAccessException();
		}

		public static object CallStaticMethod(Type type, string methodName, params object[] args)
		{
			return InvokeMember(type, null, methodName,
				BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static, args);
		}

		/// <summary>
		/// Only compile-time constants (const) pass the IsLiteral check; a static readonly field
		/// with the same name throws instead.
		/// </summary>
		public static object GetConstant(Type type, string constantName)
		{
			FieldInfo field = type.GetField(constantName,
				BindingFlags.GetField | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
			if (field != null && field.IsLiteral)
			{
				return field.GetValue(null);
			}
			throw new MemberAccessException();
		}

		/// <summary>
		/// Constructors are matched on the runtime types of args, so an argument whose exact type
		/// differs from the declared parameter type (a derived class, or a value needing
		/// conversion) may find no match.
		/// </summary>
		public static object CreateInstance(Type type, params object[] args)
		{
			// Value types go through Activator, which also covers a struct's implicit
			// parameterless constructor that GetConstructor cannot see.
			if (type.IsValueType)
			{
				// Support structs using Activator.CreateInstance
				return Activator.CreateInstance(type, args);
			}

			// A null args array is treated as no arguments, so CreateInstance(type) looks up the
			// parameterless constructor.
			var types = new Type[args != null ? args.Length : 0];
			if (args != null)
			{
				for (int i = 0; i < args.Length; i++)
				{
					// A null argument leaves a null entry in the type array, which GetConstructor
					// rejects with ArgumentNullException; pass non-null values.
					types[i] = args[i] != null ? args[i].GetType() : null;
				}
			}
			var ci = type.GetConstructor(
				BindingFlags.CreateInstance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance,
				null, types, null);
			if (ci != null)
			{
				return ci.Invoke(args);
			}
			throw new MemberAccessException();
		}

		/// <summary>
		/// Reaches non-public parameterless constructors too, unlike the new() constraint.
		/// </summary>
		public static T CreateInstance<T>()
		{
			return (T)CreateInstance(typeof(T));
		}

		/// <summary>
		/// Unknown members make InvokeMember throw MissingMemberException rather than return null.
		/// </summary>
		private static object InvokeMember(Type type, object target, string memberName,
			BindingFlags flags, params object[] args)
		{
			return type.InvokeMember(memberName, flags, null, target, args);
		}
	}
	/// <summary>
	/// Helper methods related to reflection.
	/// </summary>
	public static class ReflectionExtensions
	{
		/// <summary>
		/// Determines whether the specified <see cref="Type"/> is an interface
		/// </summary>
		/// <param name="type">The <see cref="Type"/></param>
		/// <returns>True if the <see cref="Type"/> is an interface, false otherwise</returns>
		public static bool IsInterface(this Type type)
		{
			return type.GetTypeInfo().IsInterface;
		}

		/// <summary>
		/// Determines whether the specified <see cref="Type"/> is generic
		/// </summary>
		/// <param name="type">The <see cref="Type"/> to check</param>
		/// <returns>True if generic, false otherwise.</returns>
		public static bool IsGenericType(this Type type)
		{
			return type.GetTypeInfo().IsGenericType;
		}

		/// <summary>
		/// Gets the generic type arguments of the <see cref="Type"/>
		/// </summary>
		/// <param name="type">The <see cref="Type"/> to inspect.</param>
		/// <returns>The generic type arguments.</returns>
		public static Type[] GetGenericArguments(this Type type)
		{
			return type.GetTypeInfo().GenericTypeArguments;
		}

		/// <summary>
		/// Searches the current <see cref="Type"/> and returns the first occurrence of a <see cref="Type"/> which
		/// is also generic.
		/// </summary>
		/// <param name="type">The <see cref="Type"/> to get the first generic of.</param>
		/// <returns>The first generic <see cref="Type"/> within the Type hierarchy, otherwise null.</returns>
		public static Type FirstGenericType(this Type type)
		{
			while (type != null)
			{
				if (type.IsGenericType())
				{
					return type;
				}
				type = type.BaseType;
			}

			return null;
		}

		/// <summary>
		/// Gets the generic type definition of the first generic type in the specified type's hierarchy.
		/// </summary>
		/// <param name="type">The type to retrieve the generic type definition from.</param>
		/// <returns>The first generic type's generic type definition, otherwise null if the type doesn't have a generic type in its hierarchy.</returns>
		public static Type FirstGenericTypeDefinition(this Type type)
		{
			var firstGeneric = type.FirstGenericType();

			return firstGeneric?.GetGenericTypeDefinition();
		}

		/// <summary>
		/// Returns all interfaces from the specified <see cref="Type"/>.
		/// The includeInherited parameter allows for including interfaces from super types/classes. If true (default),
		/// all interfaces are returned, otherwise only interfaces directly on the target type.
		/// </summary>
		/// <remarks>
		/// Note that the includeInherited is always assumed to be true when the type is an interface.
		/// </remarks>
		/// <param name="type">The target <see cref="Type"/> to retrieve interfaces from.</param>
		/// <param name="includeInherited">Whether or not to include interfaces attached to super types.</param>
		/// <returns>An array of type</returns>
		public static Type[] GetImplementedInterfaces(this Type type, bool includeInherited = true)
		{
			// Interfaces have no BaseType, so they always fall into this branch and get their full
			// inherited set.
			if (includeInherited || type.BaseType == null)
			{
				return type.GetTypeInfo().ImplementedInterfaces.ToArray();
			}

			// Direct interfaces are all interfaces minus those the base type already has; an
			// interface redeclared on the type but also on the base is therefore dropped.
			return
				type.GetImplementedInterfaces().Except(type.BaseType.GetImplementedInterfaces()).ToArray();
		}

		/// <summary>
		/// Determines whether the current <see cref="Type"/> or any of it's interfaces
		/// is a generic type definition of the type passed.
		/// </summary>
		/// <param name="type">The <see cref="T:System.Type"/> being checked.</param>
		/// <param name="genericTypeDefinition">The generic <see cref="Type"/> to compare against.</param>
		/// <returns>True if the current Type is a generic type definition of the genericTypeDefinition, or an interface on the type is.</returns>
		public static bool IsOrHasGenericInterfaceTypeOf(this Type type, Type genericTypeDefinition)
		{
			return type.GetTypeWithGenericTypeDefinitionOf(genericTypeDefinition) != null;
		}

		/// <summary>
		/// Searches the current <see cref="Type"/> and the _implemented interfaces_ on it for a generic
		/// type definition that matches the specified <see cref="Type"/>.
		/// </summary>
		/// <param name="type">The <see cref="Type"/> to check.</param>
		/// <param name="genericTypeDefinition">The generic <see cref="Type"/> to compare against.</param>
		/// <returns>The first generic <see cref="Type"/> that is has a generic type definition of the specified type, otherwise null.</returns>
		public static Type GetTypeWithGenericTypeDefinitionOf(this Type type, Type genericTypeDefinition)
		{
			// Implemented interfaces are checked before the class hierarchy, so an interface match
			// wins over a generic base class.
			foreach (var i in type.GetInterfaces())
			{
				if (i.IsGenericType() && i.GetGenericTypeDefinition() == genericTypeDefinition)
				{
					return i;
				}
			}

			// Only the nearest generic type in the base chain is compared; a matching generic
			// further up behind it is not found.
			var firstGenericType = type.FirstGenericType();
			if (firstGenericType != null && firstGenericType.GetGenericTypeDefinition() == genericTypeDefinition)
			{
				return firstGenericType;
			}

			return null;
		}

		public static PropertyInfo[] GetPublicProperties(this Type type)
		{
			// Interfaces do not inherit members in reflection, so their base interfaces are walked
			// breadth-first and their properties collected.
			if (type.IsInterface())
			{
				var propertyInfos = new List<PropertyInfo>();

				var considered = new List<Type>();
				var queue = new Queue<Type>();
				considered.Add(type);
				queue.Enqueue(type);
				while (queue.Count > 0)
				{
					var subType = queue.Dequeue();
					foreach (var subInterface in subType.GetImplementedInterfaces())
					{
						// The considered list keeps an interface reached through several paths
						// from being visited twice.
						if (considered.Contains(subInterface))
							continue;

						considered.Add(subInterface);
						queue.Enqueue(subInterface);
					}

					var typeProperties = subType.GetTypesPublicProperties();
					var newPropertyInfos = typeProperties
						.Where(x => !propertyInfos.Contains(x));

					// Each new level is put in front, so properties of the deepest base interfaces
					// end up first in the result.
					propertyInfos.InsertRange(0, newPropertyInfos);
				}

				return propertyInfos.ToArray();
			}

			// Indexers are left out for classes; the interface branch does not filter them.
			return type.GetTypesPublicProperties().Where(t => t.GetIndexParameters().Length == 0).ToArray();
		}

		internal static PropertyInfo[] GetTypesPublicProperties(this Type subType)
		{
			var result = new List<PropertyInfo>();

			var runtimeProperties = subType.GetRuntimeProperties();

			foreach (var runtimeProperty in runtimeProperties)
			{
				// A write-only property has no getter, so the setter decides whether it is static.
				var method = runtimeProperty.GetMethod ?? runtimeProperty.SetMethod;

				if (method != null && (method.IsStatic ||
					!(runtimeProperty.GetMethod?.IsPublic == true || runtimeProperty.SetMethod?.IsPublic == true)))
				{
					continue;
				}

				result.Add(runtimeProperty);
			}

			return result.ToArray();
		}

		public static FieldInfo GetFieldEx(this Type type, string fieldName, BindingFlags bindingFlags)
		{
			FieldInfo result = null;
			// FlattenHierarchy is replaced by an explicit base walk, which also finds private
			// fields of base classes that GetField never returns.
			bool bubbleUp = bindingFlags.HasFlag(BindingFlags.FlattenHierarchy);
			if (bubbleUp)
			{
				bindingFlags &= ~BindingFlags.FlattenHierarchy;
			}
			while (type != null)
			{
				result = type.GetField(fieldName, bindingFlags);
				// Without the flag only the given type is searched; with it the walk stops at the
				// first declaring type and returns null if none has the field.
				if (!bubbleUp || result != null)
				{
					break;
				}
				type = type.BaseType;
			}
			return result;
		}
	}
}
