// Stand-in for Gson (com.google.gson.reflect.TypeToken): the generic type of a subclass, read from the
// [IKVM.Attributes.Signature] that IKVM writes on a converted `new TypeToken<List<Long>>(){}`, e.g.
// [Signature("Lcom/google/gson/reflect/TypeToken<Ljava/util/List<Ljava/lang/Long;>;>;")].
using System.Collections.Generic;
using System.Reflection;

namespace com.google.gson.reflect
{
	public class TypeToken : java.lang.Object
	{
		private readonly GenericType type;

		protected TypeToken()
		{
			foreach (CustomAttributeData attribute in GetType().GetCustomAttributesData())
			{
				if (attribute.AttributeType.Name == "SignatureAttribute" && attribute.ConstructorArguments.Count > 0)
				{
					string signature = (string)attribute.ConstructorArguments[0].Value;
					int i = signature.IndexOf('<');
					if (i >= 0)
					{
						i++;
						type = GenericType.Parse(signature, ref i);
						return;
					}
				}
			}
			throw new java.lang.RuntimeException("Missing type parameter.");
		}

		public java.lang.reflect.Type getType()
		{
			return type;
		}

		/// <summary>A Java class name with its type arguments.</summary>
		internal sealed class GenericType : java.lang.Object, java.lang.reflect.Type
		{
			internal readonly string name;
			private readonly List<GenericType> args = new List<GenericType>();

			internal GenericType(string name)
			{
				this.name = name;
			}

			internal GenericType Arg(int index)
			{
				return index < args.Count ? args[index] : new GenericType("java.lang.Object");
			}

			/// <summary>Reads one JVM type signature ("Ljava/util/List&lt;Ljava/lang/Long;&gt;;") from position i.</summary>
			internal static GenericType Parse(string s, ref int i)
			{
				char c = s[i++];
				if (c == '+')
				{
					return Parse(s, ref i);
				}
				if (c == '-' || c == '[')
				{
					Parse(s, ref i);
				}
				else if (c == 'T')
				{
					i = s.IndexOf(';', i) + 1;
				}
				if (c != 'L')
				{
					// Lower bounds, arrays, type variables, '*' and primitives are read as java.lang.Object.
					return new GenericType("java.lang.Object");
				}
				int start = i;
				while (s[i] != '<' && s[i] != ';')
				{
					i++;
				}
				GenericType type = new GenericType(s.Substring(start, i - start).Replace('/', '.').Replace('$', '.'));
				if (s[i] == '<')
				{
					i++;
					while (s[i] != '>')
					{
						type.args.Add(Parse(s, ref i));
					}
					i++;
				}
				i++;
				return type;
			}

			public override string toString()
			{
				return args.Count == 0 ? name : name + "<" + string.Join(", ", args) + ">";
			}
		}
	}
}
