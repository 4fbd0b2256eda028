// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy). There is no Java
// here: a class name reaches the C# stand-in of that Java class (stubs/Android), and methods and fields are
// reached by name, as the bridge does. A proxy's Invoke calls its own method by name, as Java's callbacks do.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly object target;

		internal AndroidJavaObject(object target) { this.target = target; }

		public void Call(string methodName, params object[] args) => Invoke(methodName, args);

		public T Call<T>(string methodName, params object[] args) => Wrap<T>(Invoke(methodName, args));

		public T Get<T>(string fieldName) => Wrap<T>(Member(fieldName));

		public T GetStatic<T>(string fieldName) => Wrap<T>(Member(fieldName));

		/// <summary>Nothing to free: no Java reference is held.</summary>
		public void Dispose() { }

		Type TargetType => target as Type ?? target.GetType();
		object Instance => target is Type ? null : target;

		object Member(string name) => TargetType.GetField(name).GetValue(Instance);

		object Invoke(string methodName, object[] args)
		{
			args = args.Select(a => a is AndroidJavaObject o ? o.target : a).ToArray();
			var method = TargetType.GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length)
				?? throw new MissingMethodException(TargetType.FullName, methodName);
			return Bridge.Call(method, Instance, args);
		}

		static T Wrap<T>(object value)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)(value == null ? null : new AndroidJavaObject(value));
			return (T)value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
			: base(Type.GetType(className) ?? throw new TypeLoadException("No Java class " + className)) { }
	}

	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface) { }

		/// <summary>Calls this proxy's own method of that name, as a Java callback does.</summary>
		public virtual AndroidJavaObject Invoke(string methodName, params object[] args)
		{
			var method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			var result = Bridge.Call(method, this, args);
			return result == null ? null : new AndroidJavaObject(result);
		}
	}

	static class Bridge
	{
		internal static object Call(MethodInfo method, object instance, object[] args)
		{
			try
			{
				return method.Invoke(instance, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}
	}
}
