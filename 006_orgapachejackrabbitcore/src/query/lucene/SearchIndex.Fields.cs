/*
 * Holds static state shared by every SearchIndex: readonly query, path and logging objects fixed
 * at type initialization, plus mutable static slots for Java classes and handle fields. The nested
 * StoredFieldsComparator shows how such a slot gets filled. On its first compare it binds Lucene's
 * Fieldable.isStored through IKVM's dynamic binder, passing a caller identity. It caches that
 * binding in a static field and reuses it for every later comparison.
 */
using System.Threading;
using IKVM.Runtime;

namespace org.apache.jackrabbit.core.query.lucene
{
	using org.apache.jackrabbit.core.state;
	using org.apache.jackrabbit.spi;
	using org.apache.jackrabbit.spi.commons.query;
	using org.slf4j;

	public partial class SearchIndex
	{
		/// <summary>
		/// The reserved names: fixed and read-only, the same instance the default query node factory
		/// is built on.
		/// </summary>
		internal static readonly java.util.Collection ReservedNames;

		/// <summary>
		/// Static readonly: assigned once during type initialization and shared by every instance,
		/// so no SearchIndex can replace it.
		/// </summary>
		internal static readonly DefaultQueryNodeFactory DEFAULT_QUERY_NODE_FACTORY;

		private static readonly Logger log;

		/// <summary>
		/// PathFactory, RootPath and ChildPath are readonly too, so these references stay fixed
		/// once the type is initialized.
		/// </summary>
		internal static readonly PathFactory PathFactory;

		internal static readonly Path RootPath;

		internal static readonly Path ChildPath;

		/// <summary>
		/// Typed as a plain java.util.Comparator, so compare takes untyped objects and returns an
		/// int in Java's negative, zero or positive convention.
		/// </summary>
		internal static readonly java.util.Comparator FIELDS_COMPARATOR_STORED;

		/// <summary>
		/// Static but not readonly, unlike the fields above, so it can be assigned after type
		/// initialization.
		/// </summary>
		private static ikvm.@internal.CallerID callerId;

		/// <summary>
		/// These Class fields and the handle fields below are static and mutable, so one value
		/// serves all instances and threads, and each starts as null.
		/// </summary>
		private static java.lang.Class jackrabbitAnalyzerClass;
		private static java.lang.Class sharedFieldComparatorSourceClass;
		private static java.lang.Class indexSearcherClass;
		private static java.lang.Class termQueryClass;
		private static java.lang.Class termClass;
		private static java.lang.Class searchIndexInnerOneClass;
		private static java.lang.Class searchIndexInnerTwoClass;
		private static java.lang.Class fileSystemExceptionClass;
		private static java.lang.Class queryClass;
		private static java.lang.Class sortClass;
		private static java.lang.Class jackrabbitIndexSearcherClass;
		private static java.lang.Class limitTokenCountAnalyzerClass;
		private static java.lang.Class tikaConfigClass;
		private static java.lang.Class forkParserClass;
		private static java.lang.Class autoDetectParserClass;
		private static java.lang.Class cachingMultiIndexReaderClass;
		private static java.lang.Class combinedIndexReaderClass;
		private static java.lang.Class jackrabbitIndexReaderClass;
		private static java.lang.Class sortFieldClass;
		private static java.lang.Class upperCaseSortComparatorClass;
		private static java.lang.Class lowerCaseSortComparatorClass;
		private static java.lang.Class normalizeSortComparatorClass;
		private static java.lang.Class sortFieldArrayClass;
		private static java.lang.Class localFileSystemClass;
		private static java.lang.Class fileSystemResourceClass;
		private static java.lang.Class documentClass;
		private static java.lang.Class fieldClass;
		/// <summary>
		/// In fieldableIsStored below, MH&lt;object, bool&gt; takes the field object and yields a
		/// bool, with the result as the last type argument.
		/// </summary>
		private static MH<object> jackrabbitAnalyzerCtor;
		private static MH<object> defaultSimilarityGetter;
		private static MH<string, ItemStateManager, HierarchyManager, NamespaceMappings, object> sharedFieldComparatorSourceCtor;
		private static MHV<object, IndexingConfiguration> jackrabbitAnalyzerSetIndexingConfig;
		private static MH<object, object> indexSearcherCtor;
		private static MH<string, string, object> termCtor;
		private static MH<object, object> termQueryCtor;
		private static MH<SearchIndex, java.util.List, object> searchIndexInnerOneCtor;
		private static MHV<object, object, object> indexSearcherSearch;
		private static MHV<object> indexSearcherClose;
		private static MH<object, int, object, object> indexReaderDocument;
		private static MH<object, string, string> documentGet;
		private static MH<SearchIndex, java.util.List, object> searchIndexInnerTwoCtor;
		private static MHV<object> fileSystemClose;
		private static MH<object, object> sortCtor;
		private static MH<SessionImpl, object, ItemStateManager, object> jackrabbitIndexSearcherCtor;
		private static MHV<object, object> jackrabbitIndexSearcherSetSimilarity;
		private static MH<object, object, object, long, Name, MultiColumnQueryHits> jackrabbitIndexSearcherExecute;
		private static MH<object, int, object> limitTokenCountAnalyzerCtor;
		private static MH<java.net.URL, object> tikaConfigCtor;
		private static MH<object> tikaConfigGetDefault;
		private static MH<object, object> autoDetectParserCtor;
		private static MH<java.lang.ClassLoader, object, object> forkParserCtor;
		private static MHV<object, string> forkParserSetJavaCommand;
		private static MHV<object, int> forkParserSetPoolSize;
		private static MH<object, object> combinedIndexReaderCtor;
		private static MH<object, object> jackrabbitIndexReaderCtor;
		private static MH<string, int, bool, object> sortFieldCtor;
		private static MH<object, object> upperCaseSortComparatorCtor;
		private static MH<string, object, bool, object> sortFieldWithComparatorCtor;
		private static MH<object, object> lowerCaseSortComparatorCtor;
		private static MH<object, object> normalizeSortComparatorCtor;
		private static MH<string, object> fileSystemExceptionCtor;
		private static MH<object> localFileSystemCtor;
		private static MHV<object, java.io.File> localFileSystemSetRoot;
		private static MHV<object> fileSystemInit;
		private static MH<object, string, object> fileSystemResourceCtor;
		private static MHV<object, string> localFileSystemSetPath;
		private static MH<object, string, object> documentGetFieldables;
		private static MHV<object, object> documentAdd;
		private static MH<object> fieldStoreNo;
		private static MH<object> fieldIndexNotAnalyzedNoNorms;
		private static MH<object> fieldTermVectorNo;
		private static MH<string, bool, string, object, object, object, object> fieldCtor;
		private static MHV<object, string> documentRemoveFields;

		/// <summary>
		/// The caller identity of this class for the late-bound lookups.
		/// </summary>
		private sealed class CallerIdProvider : ikvm.@internal.CallerID
		{
		}

		/// <summary>
		/// Orders Lucene fields (Fieldable, late-bound like the other Lucene members) stored ones
		/// first; two stored or two unstored fields compare equal.
		/// </summary>
		private sealed class StoredFieldsComparator : java.lang.Object, java.util.Comparator
		{
			/// <summary>
			/// Static, so every comparator instance shares one binding, which stays null until the
			/// first compare binds it.
			/// </summary>
			private static MH<object, bool> fieldableIsStored;

			public int compare(object o1, object o2)
			{
				// No lock guards this check. Threads that see null at the same time each do the
				// lookup, all with identical arguments. Volatile.Write makes a finished binding
				// visible to other threads.
				if (fieldableIsStored == null)
				{
					// Binds by interface name, method name and the JVM descriptor "()Z", which
					// means no parameters and a boolean result.
					Volatile.Write(ref fieldableIsStored, ByteCodeHelper.DynamicBinderMemberLookup<MH<object, bool>>(RefInvokeInterface, "org.apache.lucene.document.Fieldable", "isStored", "()Z", GetCallerId()));
				}
				// Each argument is queried once, so both must be objects the bound isStored
				// accepts.
				bool stored1 = fieldableIsStored.Invoke(o1);
				bool stored2 = fieldableIsStored.Invoke(o2);
				// Trace: stored vs unstored gives -1, unstored vs stored gives 1, and two alike
				// give 0. A sort using this therefore puts stored fields first and treats each
				// group as ties.
				return stored1 == stored2 ? 0 : (stored1 ? -1 : 1);
			}
		}
	}
}
