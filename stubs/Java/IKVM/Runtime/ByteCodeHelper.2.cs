// Stand-in for the IKVM runtime: the late-binding members of ByteCodeHelper (part 006). A Java class
// is found by its Java name among the loaded types that carry that full name, a member by its name and
// descriptor; a class that is not there fails as Java does, with NoClassDefFoundError, at the call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using ikvm.@internal;

namespace IKVM.Runtime
{
	public static partial class ByteCodeHelper
	{
		private const BindingFlags AnyAccess = BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// callerId is ignored here: the class comes from the first loaded assembly that has a type
		/// of that full name, whereas IKVM resolves it through the caller's class loader.
		/// </summary>
		public static java.lang.Class DynamicClassLiteral(string clazz, CallerID callerId)
		{
			return java.lang.Class.of(LoadClass(clazz.Replace('/', '.')));
		}

		/// <summary>Kinds follow the JVM method handle numbering: 2 get static field, 5 virtual,
		/// 6 static, 8 constructor, 9 interface method. T's parameters are the receiver (if any) and
		/// then the Java parameters; its return type takes the result.</summary>
		public static T DynamicBinderMemberLookup<T>(int kind, string clazz, string name, string sig, CallerID callerId) where T : class
		{
			Type type = LoadClass(clazz.Replace('/', '.'));
			sig = sig.Replace('/', '.');
			MethodInfo invoke = typeof(T).GetMethod("Invoke");
			ParameterExpression[] args = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
			Expression body;
			switch (kind)
			{
				case 2:
					FieldInfo field = type.GetField(name, AnyAccess | BindingFlags.Static | BindingFlags.FlattenHierarchy);
					if (field == null || JavaName(field.FieldType) != sig)
					{
						throw new java.lang.NoSuchFieldError(name);
					}
					body = Expression.Field(null, field);
					break;
				case 8:
					ConstructorInfo ctor = type.GetConstructors(AnyAccess | BindingFlags.Instance).FirstOrDefault(c => Descriptor(c.GetParameters(), typeof(void)) == sig);
					if (ctor == null || type.IsAbstract)
					{
						throw new java.lang.NoSuchMethodError(name);
					}
					body = Expression.New(ctor, Arguments(ctor.GetParameters(), args, 0));
					break;
				case 5:
				case 6:
				case 9:
					bool isStatic = kind == 6;
					if (!isStatic && type.IsInterface != (kind == 9))
					{
						throw new java.lang.IncompatibleClassChangeError(clazz);
					}
					MethodInfo method = Methods(type, isStatic).FirstOrDefault(m => m.Name == name && Descriptor(m.GetParameters(), m.ReturnType) == sig);
					if (method == null)
					{
						throw new java.lang.NoSuchMethodError(name);
					}
					body = isStatic
						? Expression.Call(method, Arguments(method.GetParameters(), args, 0))
						: Expression.Call(Expression.Convert(args[0], type), method, Arguments(method.GetParameters(), args, 1));
					break;
				// Java's method handle numbering also defines kinds 1, 3, 4 and 7 (instance field
				// get and put, static field put, special call). Java lookups bind these, but this
				// stub rejects them with IncompatibleClassChangeError.
				default:
					throw new java.lang.IncompatibleClassChangeError(clazz);
			}
			if (invoke.ReturnType != typeof(void) && body.Type != invoke.ReturnType)
			{
				body = Expression.Convert(body, invoke.ReturnType);
			}
			return Expression.Lambda<T>(body, args).Compile();
		}

		private static IEnumerable<Expression> Arguments(ParameterInfo[] parameters, ParameterExpression[] args, int first)
		{
			return parameters.Select((p, i) => args[first + i].Type == p.ParameterType ? (Expression)args[first + i] : Expression.Convert(args[first + i], p.ParameterType));
		}

		private static IEnumerable<MethodInfo> Methods(Type type, bool isStatic)
		{
			BindingFlags flags = AnyAccess | (isStatic ? BindingFlags.Static : BindingFlags.Instance) | BindingFlags.FlattenHierarchy;
			return type.GetMethods(flags).Concat(type.IsInterface ? type.GetInterfaces().SelectMany(i => i.GetMethods(flags)) : Enumerable.Empty<MethodInfo>());
		}

		private static string Descriptor(ParameterInfo[] parameters, Type returnType)
		{
			return "(" + string.Concat(parameters.Select(p => JavaName(p.ParameterType))) + ")" + JavaName(returnType);
		}

		private static readonly Dictionary<Type, string> Primitives = new Dictionary<Type, string>
		{
			{ typeof(void), "V" }, { typeof(bool), "Z" }, { typeof(byte), "B" }, { typeof(sbyte), "B" }, { typeof(char), "C" },
			{ typeof(short), "S" }, { typeof(int), "I" }, { typeof(long), "J" }, { typeof(float), "F" }, { typeof(double), "D" },
			{ typeof(string), "Ljava.lang.String;" }, { typeof(object), "Ljava.lang.Object;" }, { typeof(Exception), "Ljava.lang.Throwable;" }
		};

		private static string JavaName(Type type)
		{
			if (Primitives.TryGetValue(type, out string name))
			{
				return name;
			}
			return type.IsArray ? "[" + JavaName(type.GetElementType()) : "L" + type.FullName.Replace('+', '$') + ";";
		}

		private static Type LoadClass(string name)
		{
			if (name.StartsWith("["))
			{
				string element = name.Substring(1);
				Type primitive = Primitives.Where(p => p.Value == element && p.Key != typeof(sbyte)).Select(p => p.Key).FirstOrDefault();
				return (primitive ?? LoadClass(element.StartsWith("L") && element.EndsWith(";") ? element.Substring(1, element.Length - 2) : element)).MakeArrayType();
			}
			Type known = Primitives.Where(p => p.Value == "L" + name + ";").Select(p => p.Key).FirstOrDefault();
			if (known != null)
			{
				return known;
			}
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(name, false) ?? assembly.GetType(name.Replace('$', '+'), false);
				if (type != null)
				{
					return type;
				}
			}
			throw new java.lang.NoClassDefFoundError(name.Replace('.', '/'));
		}
	}
}
