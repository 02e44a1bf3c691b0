/*
 * Sets up the static state of the search index and gives C# code typed access to members of
 * Lucene, Tika, the Jackrabbit file system and Jackrabbit's own query classes, which are reached
 * by name instead of being linked directly. The static constructor builds the reserved names, the
 * default query node factory, the logger, the path factory and two fixed paths, in an order where
 * each step reads only values already assigned. Every other method follows one pattern. On its
 * first call it resolves a class or member through ByteCodeHelper from a class name, a member name
 * and a JVM descriptor, and stores the result in a static field. Later calls reuse that stored
 * value. Each lookup goes through GetCallerId, so that caller object is always created before the
 * first resolution finishes.
 */
using System.Threading;
using IKVM.Runtime;

namespace org.apache.jackrabbit.core.query.lucene
{
	using org.apache.jackrabbit.core.state;
	using org.apache.jackrabbit.spi;
	using org.apache.jackrabbit.spi.commons.name;
	using org.apache.jackrabbit.spi.commons.query;
	using org.slf4j;

	public partial class SearchIndex : AbstractQueryHandler
	{
		/// <summary>
		/// Reference kind 2 reads a static field. It is used only for the Field$Store, Field$Index
		/// and Field$TermVector constants, where the descriptor gives the field's type rather than
		/// a method signature.
		/// </summary>
		private const int RefGetStatic = 2;
		/// <summary>
		/// Reference kind 5 is a virtual instance call. The receiver is always the first type
		/// argument of the delegate, ahead of the Java parameters.
		/// </summary>
		private const int RefInvokeVirtual = 5;
		/// <summary>
		/// Reference kind 6 is a static call with no receiver. It is used for Similarity.getDefault
		/// and TikaConfig.getDefaultConfig.
		/// </summary>
		private const int RefInvokeStatic = 6;
		/// <summary>
		/// Reference kind 8 allocates an object and runs the constructor named "&lt;init&gt;". The
		/// descriptor ends in V, but the delegate's last type argument is the new object that
		/// Invoke returns.
		/// </summary>
		private const int RefNewInvokeSpecial = 8;
		/// <summary>
		/// Reference kind 9 is an interface call. It is used for FileSystem.init and
		/// FileSystem.close, whose owner is named as the FileSystem interface rather than a
		/// concrete class.
		/// </summary>
		private const int RefInvokeInterface = 9;

		/// <summary>
		/// Runs once before first use of the type. The assignments depend on each other (the
		/// factory reads ReservedNames, and ChildPath reads RootPath), so moving a line above the
		/// one it reads would pass a null onward.
		/// </summary>
		static SearchIndex()
		{
			// Thirteen names are wrapped read-only by the Java collections wrapper, so any caller
			// that tries to add or remove one gets an UnsupportedOperationException instead of
			// changing the shared set.
			ReservedNames = java.util.Collections.unmodifiableCollection(java.util.Arrays.asList(new Name[]
			{
				NameConstants.__n7bc8ba8df662cb805ad48bbc,
				NameConstants.__na3c8edfe9b07d4ba49f22ec6,
				NameConstants.__ne10c7ce239dc7d70efe18b67,
				NameConstants.__n7061c057d23afc9e2db36811,
				NameConstants.__n6c6294ec4da0d58402e418bf,
				NameConstants.__na2bd96b7c7a7df1f2ed2526d,
				NameConstants.__n0832ccff27cfe224eb258873,
				NameConstants.__n84aab93844399142bf29078f,
				NameConstants.__n3f71dce11cb664a9d124be14,
				NameConstants.__n4bde49e02ce11448c6e96b8f,
				NameConstants.__n90f1fd34e145d0321c294aff,
				NameConstants.__ne6f95e48bb52bf7910bf0a09,
				NameConstants.__n8655a460e93f12c1a98a00f8
			}));
			// The factory receives ReservedNames, which is why that collection has to be built on
			// the step before.
			DEFAULT_QUERY_NODE_FACTORY = new DefaultQueryNodeFactory(ReservedNames);
			// The logger is keyed by the Java class object of SearchIndex.
			log = LoggerFactory.getLogger(ikvm.@internal.ClassLiteral<SearchIndex>.Value);
			PathFactory = PathFactoryImpl.getInstance();
			// RootPath is made from a single name. ChildPath below is built on top of it, so this
			// assignment must come first.
			RootPath = PathFactory.create(NameConstants.__n113805aff816688664fcc305);
			try
			{
				// This is the only step in the constructor wrapped in a handler. A
				// RepositoryException thrown while adding the child name to RootPath cannot be
				// recovered from during type setup.
				ChildPath = PathFactory.create(RootPath, NameConstants.__n61d034c34765d9683a7438b4, false);
			}
			catch (javax.jcr.RepositoryException e)
			{
				// Only the message is kept. Thrown out of a static constructor, the error leaves
				// SearchIndex unusable for the rest of the process, because .NET reports a
				// TypeInitializationException on every later access to the type.
				throw new java.lang.InternalError(e.getMessage());
			}
			// A single comparator instance held in a static field, so every SearchIndex shares it.
			FIELDS_COMPARATOR_STORED = new StoredFieldsComparator();
		}

		/// <summary>
		/// Class getters use a plain null check and a plain write. Two threads arriving at the same
		/// time may both resolve the class, and the later write replaces the earlier one. Callers
		/// only read the returned class object.
		/// </summary>
		internal static java.lang.Class GetJackrabbitAnalyzerClass()
		{
			if (jackrabbitAnalyzerClass == null)
			{
				jackrabbitAnalyzerClass = ByteCodeHelper.DynamicClassLiteral("org.apache.jackrabbit.core.query.lucene.JackrabbitAnalyzer", GetCallerId());
			}
			return jackrabbitAnalyzerClass;
		}

		/// <summary>
		/// Lazily creates the CallerIdProvider that every ByteCodeHelper call in this class passes,
		/// so each lookup is made on behalf of SearchIndex.
		/// </summary>
		internal static ikvm.@internal.CallerID GetCallerId()
		{
			if (callerId == null)
			{
				callerId = new CallerIdProvider();
			}
			return callerId;
		}

		/// <summary>
		/// Constructor handles pair RefNewInvokeSpecial with "&lt;init&gt;". Here the descriptor
		/// "()V" has no parameters, so MH&lt;object&gt; carries only the return type and Invoke()
		/// returns a new analyzer. Volatile.Write publishes the handle with release semantics.
		/// </summary>
		internal static object CreateJackrabbitAnalyzer()
		{
			if (jackrabbitAnalyzerCtor == null)
			{
				Volatile.Write(ref jackrabbitAnalyzerCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<object>>(RefNewInvokeSpecial, "org.apache.jackrabbit.core.query.lucene.JackrabbitAnalyzer", "<init>", "()V", GetCallerId()));
			}
			return jackrabbitAnalyzerCtor.Invoke();
		}

		/// <summary>
		/// Because this is a static call, there is no receiver, and Invoke() returns whatever
		/// Similarity.getDefault returns.
		/// </summary>
		internal static object GetDefaultSimilarity()
		{
			if (defaultSimilarityGetter == null)
			{
				Volatile.Write(ref defaultSimilarityGetter, ByteCodeHelper.DynamicBinderMemberLookup<MH<object>>(RefInvokeStatic, "org.apache.lucene.search.Similarity", "getDefault", "()Lorg.apache.lucene.search.Similarity;", GetCallerId()));
			}
			return defaultSimilarityGetter.Invoke();
		}

		/// <summary>
		/// Same lazy class lookup as the others, for SharedFieldComparatorSource.
		/// </summary>
		internal static java.lang.Class GetSharedFieldComparatorSourceClass()
		{
			if (sharedFieldComparatorSourceClass == null)
			{
				sharedFieldComparatorSourceClass = ByteCodeHelper.DynamicClassLiteral("org.apache.jackrabbit.core.query.lucene.SharedFieldComparatorSource", GetCallerId());
			}
			return sharedFieldComparatorSourceClass;
		}

		/// <summary>
		/// This shows how a descriptor maps to the delegate. Its four L...; parameters become the
		/// type arguments string, ItemStateManager, HierarchyManager and NamespaceMappings, in that
		/// order, and the trailing object is the constructed comparator source.
		/// </summary>
		internal static object CreateSharedFieldComparatorSource(string field, ItemStateManager stateMgr, HierarchyManager hierarchyMgr, NamespaceMappings nsMappings)
		{
			if (sharedFieldComparatorSourceCtor == null)
			{
				Volatile.Write(ref sharedFieldComparatorSourceCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<string, ItemStateManager, HierarchyManager, NamespaceMappings, object>>(RefNewInvokeSpecial, "org.apache.jackrabbit.core.query.lucene.SharedFieldComparatorSource", "<init>", "(Ljava.lang.String;Lorg.apache.jackrabbit.core.state.ItemStateManager;Lorg.apache.jackrabbit.core.HierarchyManager;Lorg.apache.jackrabbit.core.query.lucene.NamespaceMappings;)V", GetCallerId()));
			}
			return sharedFieldComparatorSourceCtor.Invoke(field, stateMgr, hierarchyMgr, nsMappings);
		}

		/// <summary>
		/// MHV is used because the method returns V. The first type argument is the receiver, so
		/// analyzer must be a JackrabbitAnalyzer, such as one from CreateJackrabbitAnalyzer, and
		/// indexingConfig fills the single parameter.
		/// </summary>
		internal static void SetJackrabbitAnalyzerIndexingConfig(object analyzer, IndexingConfiguration indexingConfig)
		{
			if (jackrabbitAnalyzerSetIndexingConfig == null)
			{
				Volatile.Write(ref jackrabbitAnalyzerSetIndexingConfig, ByteCodeHelper.DynamicBinderMemberLookup<MHV<object, IndexingConfiguration>>(RefInvokeVirtual, "org.apache.jackrabbit.core.query.lucene.JackrabbitAnalyzer", "setIndexingConfig", "(Lorg.apache.jackrabbit.core.query.lucene.IndexingConfiguration;)V", GetCallerId()));
			}
			jackrabbitAnalyzerSetIndexingConfig.Invoke(analyzer, indexingConfig);
		}

		internal static java.lang.Class GetIndexSearcherClass()
		{
			if (indexSearcherClass == null)
			{
				indexSearcherClass = ByteCodeHelper.DynamicClassLiteral("org.apache.lucene.search.IndexSearcher", GetCallerId());
			}
			return indexSearcherClass;
		}

		/// <summary>
		/// The C# signature accepts any object, but the descriptor expects a Lucene IndexReader as
		/// the only constructor argument.
		/// </summary>
		internal static object CreateIndexSearcher(object reader)
		{
			if (indexSearcherCtor == null)
			{
				Volatile.Write(ref indexSearcherCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<object, object>>(RefNewInvokeSpecial, "org.apache.lucene.search.IndexSearcher", "<init>", "(Lorg.apache.lucene.index.IndexReader;)V", GetCallerId()));
			}
			return indexSearcherCtor.Invoke(reader);
		}

		/// <summary>
		/// Class getters like this one return the Java class object and do not create instances.
		/// </summary>
		internal static java.lang.Class GetTermQueryClass()
		{
			if (termQueryClass == null)
			{
				termQueryClass = ByteCodeHelper.DynamicClassLiteral("org.apache.lucene.search.TermQuery", GetCallerId());
			}
			return termQueryClass;
		}

		internal static java.lang.Class GetTermClass()
		{
			if (termClass == null)
			{
				termClass = ByteCodeHelper.DynamicClassLiteral("org.apache.lucene.index.Term", GetCallerId());
			}
			return termClass;
		}

		/// <summary>
		/// The two String parameters in the descriptor map to the two string type arguments.
		/// Example: CreateTerm(f, t) runs new Term(f, t) and returns it as object.
		/// </summary>
		internal static object CreateTerm(string field, string text)
		{
			if (termCtor == null)
			{
				Volatile.Write(ref termCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<string, string, object>>(RefNewInvokeSpecial, "org.apache.lucene.index.Term", "<init>", "(Ljava.lang.String;Ljava.lang.String;)V", GetCallerId()));
			}
			return termCtor.Invoke(field, text);
		}

		/// <summary>
		/// term must be a Lucene Term, so the usual shape is CreateTermQuery(CreateTerm(field,
		/// text)).
		/// </summary>
		internal static object CreateTermQuery(object term)
		{
			if (termQueryCtor == null)
			{
				Volatile.Write(ref termQueryCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<object, object>>(RefNewInvokeSpecial, "org.apache.lucene.search.TermQuery", "<init>", "(Lorg.apache.lucene.index.Term;)V", GetCallerId()));
			}
			return termQueryCtor.Invoke(term);
		}

		internal static java.lang.Class GetSearchIndexInnerOneClass()
		{
			if (searchIndexInnerOneClass == null)
			{
				searchIndexInnerOneClass = ByteCodeHelper.DynamicClassLiteral("org.apache.jackrabbit.core.query.lucene.SearchIndex$1", GetCallerId());
			}
			return searchIndexInnerOneClass;
		}

		/// <summary>
		/// SearchIndex$1 is an inner class, whose constructor takes its enclosing SearchIndex first
		/// and then the List. The index argument supplies that outer instance.
		/// </summary>
		internal static object CreateSearchIndexInnerOne(SearchIndex index, java.util.List list)
		{
			if (searchIndexInnerOneCtor == null)
			{
				Volatile.Write(ref searchIndexInnerOneCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<SearchIndex, java.util.List, object>>(RefNewInvokeSpecial, "org.apache.jackrabbit.core.query.lucene.SearchIndex$1", "<init>", "(Lorg.apache.jackrabbit.core.query.lucene.SearchIndex;Ljava.util.List;)V", GetCallerId()));
			}
			return searchIndexInnerOneCtor.Invoke(index, list);
		}

		/// <summary>
		/// search(Query, Collector) returns V, so MHV takes three types: the receiver, the query
		/// and the collector. Matches go to the collector, and nothing is returned here.
		/// </summary>
		internal static void ExecuteSearch(object searcher, object query, object collector)
		{
			if (indexSearcherSearch == null)
			{
				Volatile.Write(ref indexSearcherSearch, ByteCodeHelper.DynamicBinderMemberLookup<MHV<object, object, object>>(RefInvokeVirtual, "org.apache.lucene.search.IndexSearcher", "search", "(Lorg.apache.lucene.search.Query;Lorg.apache.lucene.search.Collector;)V", GetCallerId()));
			}
			indexSearcherSearch.Invoke(searcher, query, collector);
		}

		/// <summary>
		/// A virtual call on the searcher itself. It accepts a plain IndexSearcher or a subclass
		/// such as JackrabbitIndexSearcher.
		/// </summary>
		internal static void CloseIndexSearcher(object searcher)
		{
			if (indexSearcherClose == null)
			{
				Volatile.Write(ref indexSearcherClose, ByteCodeHelper.DynamicBinderMemberLookup<MHV<object>>(RefInvokeVirtual, "org.apache.lucene.search.IndexSearcher", "close", "()V", GetCallerId()));
			}
			indexSearcherClose.Invoke(searcher);
		}

		internal static object ReadDocument(object reader, int docNumber, object fieldSelector)
		{
			if (indexReaderDocument == null)
			{
				Volatile.Write(ref indexReaderDocument, ByteCodeHelper.DynamicBinderMemberLookup<MH<object, int, object, object>>(RefInvokeVirtual, "org.apache.lucene.index.IndexReader", "document", "(ILorg.apache.lucene.document.FieldSelector;)Lorg.apache.lucene.document.Document;", GetCallerId()));
			}
			return indexReaderDocument.Invoke(reader, docNumber, fieldSelector);
		}

		/// <summary>
		/// This is the one reader whose result is typed string, because Document.get returns
		/// String. For a field the document lacks, Lucene returns null, which passes straight
		/// through.
		/// </summary>
		internal static string GetDocumentField(object document, string name)
		{
			if (documentGet == null)
			{
				Volatile.Write(ref documentGet, ByteCodeHelper.DynamicBinderMemberLookup<MH<object, string, string>>(RefInvokeVirtual, "org.apache.lucene.document.Document", "get", "(Ljava.lang.String;)Ljava.lang.String;", GetCallerId()));
			}
			return documentGet.Invoke(document, name);
		}

		internal static java.lang.Class GetSearchIndexInnerTwoClass()
		{
			if (searchIndexInnerTwoClass == null)
			{
				searchIndexInnerTwoClass = ByteCodeHelper.DynamicClassLiteral("org.apache.jackrabbit.core.query.lucene.SearchIndex$2", GetCallerId());
			}
			return searchIndexInnerTwoClass;
		}

		/// <summary>
		/// Same shape as CreateSearchIndexInnerOne, but for SearchIndex$2. The index again becomes
		/// the enclosing instance.
		/// </summary>
		internal static object CreateSearchIndexInnerTwo(SearchIndex index, java.util.List list)
		{
			if (searchIndexInnerTwoCtor == null)
			{
				Volatile.Write(ref searchIndexInnerTwoCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<SearchIndex, java.util.List, object>>(RefNewInvokeSpecial, "org.apache.jackrabbit.core.query.lucene.SearchIndex$2", "<init>", "(Lorg.apache.jackrabbit.core.query.lucene.SearchIndex;Ljava.util.List;)V", GetCallerId()));
			}
			return searchIndexInnerTwoCtor.Invoke(index, list);
		}

		/// <summary>
		/// Uses RefInvokeInterface, so fileSystem can be any FileSystem implementation, including
		/// one from CreateLocalFileSystem.
		/// </summary>
		internal static void CloseFileSystem(object fileSystem)
		{
			if (fileSystemClose == null)
			{
				Volatile.Write(ref fileSystemClose, ByteCodeHelper.DynamicBinderMemberLookup<MHV<object>>(RefInvokeInterface, "org.apache.jackrabbit.core.fs.FileSystem", "close", "()V", GetCallerId()));
			}
			fileSystemClose.Invoke(fileSystem);
		}

		internal static java.lang.Class GetFileSystemExceptionClass()
		{
			if (fileSystemExceptionClass == null)
			{
				fileSystemExceptionClass = ByteCodeHelper.DynamicClassLiteral("org.apache.jackrabbit.core.fs.FileSystemException", GetCallerId());
			}
			return fileSystemExceptionClass;
		}

		internal static java.lang.Class GetQueryClass()
		{
			if (queryClass == null)
			{
				queryClass = ByteCodeHelper.DynamicClassLiteral("org.apache.lucene.search.Query", GetCallerId());
			}
			return queryClass;
		}

		internal static java.lang.Class GetSortClass()
		{
			if (sortClass == null)
			{
				sortClass = ByteCodeHelper.DynamicClassLiteral("org.apache.lucene.search.Sort", GetCallerId());
			}
			return sortClass;
		}

		/// <summary>
		/// The leading [ in "[Lorg.apache.lucene.search.SortField;" marks an array, so sortFields
		/// must be a SortField array, for example one whose elements come from CreateSortField.
		/// </summary>
		internal static object CreateSort(object sortFields)
		{
			if (sortCtor == null)
			{
				Volatile.Write(ref sortCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<object, object>>(RefNewInvokeSpecial, "org.apache.lucene.search.Sort", "<init>", "([Lorg.apache.lucene.search.SortField;)V", GetCallerId()));
			}
			return sortCtor.Invoke(sortFields);
		}

		internal static java.lang.Class GetJackrabbitIndexSearcherClass()
		{
			if (jackrabbitIndexSearcherClass == null)
			{
				jackrabbitIndexSearcherClass = ByteCodeHelper.DynamicClassLiteral("org.apache.jackrabbit.core.query.lucene.JackrabbitIndexSearcher", GetCallerId());
			}
			return jackrabbitIndexSearcherClass;
		}

		/// <summary>
		/// The three descriptor parameters map to SessionImpl, object (an IndexReader) and
		/// ItemStateManager, and the new searcher is returned as object for
		/// SetJackrabbitIndexSearcherSimilarity and ExecuteJackrabbitSearch.
		/// </summary>
		internal static object CreateJackrabbitIndexSearcher(SessionImpl session, object reader, ItemStateManager stateMgr)
		{
			if (jackrabbitIndexSearcherCtor == null)
			{
				Volatile.Write(ref jackrabbitIndexSearcherCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<SessionImpl, object, ItemStateManager, object>>(RefNewInvokeSpecial, "org.apache.jackrabbit.core.query.lucene.JackrabbitIndexSearcher", "<init>", "(Lorg.apache.jackrabbit.core.SessionImpl;Lorg.apache.lucene.index.IndexReader;Lorg.apache.jackrabbit.core.state.ItemStateManager;)V", GetCallerId()));
			}
			return jackrabbitIndexSearcherCtor.Invoke(session, reader, stateMgr);
		}

		/// <summary>
		/// similarity must be a Lucene Similarity, such as the value GetDefaultSimilarity returns.
		/// </summary>
		internal static void SetJackrabbitIndexSearcherSimilarity(object searcher, object similarity)
		{
			if (jackrabbitIndexSearcherSetSimilarity == null)
			{
				Volatile.Write(ref jackrabbitIndexSearcherSetSimilarity, ByteCodeHelper.DynamicBinderMemberLookup<MHV<object, object>>(RefInvokeVirtual, "org.apache.jackrabbit.core.query.lucene.JackrabbitIndexSearcher", "setSimilarity", "(Lorg.apache.lucene.search.Similarity;)V", GetCallerId()));
			}
			jackrabbitIndexSearcherSetSimilarity.Invoke(searcher, similarity);
		}

		/// <summary>
		/// How the descriptor maps to the delegate: receiver, Query, Sort, J (a Java long) for
		/// resultFetchHint, Name, and MultiColumnQueryHits as the last type argument for the return
		/// value.
		/// </summary>
		internal static MultiColumnQueryHits ExecuteJackrabbitSearch(object searcher, object query, object sort, long resultFetchHint, Name selectorName)
		{
			if (jackrabbitIndexSearcherExecute == null)
			{
				Volatile.Write(ref jackrabbitIndexSearcherExecute, ByteCodeHelper.DynamicBinderMemberLookup<MH<object, object, object, long, Name, MultiColumnQueryHits>>(RefInvokeVirtual, "org.apache.jackrabbit.core.query.lucene.JackrabbitIndexSearcher", "execute", "(Lorg.apache.lucene.search.Query;Lorg.apache.lucene.search.Sort;JLorg.apache.jackrabbit.spi.Name;)Lorg.apache.jackrabbit.core.query.lucene.MultiColumnQueryHits;", GetCallerId()));
			}
			return jackrabbitIndexSearcherExecute.Invoke(searcher, query, sort, resultFetchHint, selectorName);
		}

		internal static java.lang.Class GetLimitTokenCountAnalyzerClass()
		{
			if (limitTokenCountAnalyzerClass == null)
			{
				limitTokenCountAnalyzerClass = ByteCodeHelper.DynamicClassLiteral("org.apache.lucene.analysis.LimitTokenCountAnalyzer", GetCallerId());
			}
			return limitTokenCountAnalyzerClass;
		}

		internal static object CreateLimitTokenCountAnalyzer(object analyzer, int maxTokenCount)
		{
			if (limitTokenCountAnalyzerCtor == null)
			{
				Volatile.Write(ref limitTokenCountAnalyzerCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<object, int, object>>(RefNewInvokeSpecial, "org.apache.lucene.analysis.LimitTokenCountAnalyzer", "<init>", "(Lorg.apache.lucene.analysis.Analyzer;I)V", GetCallerId()));
			}
			return limitTokenCountAnalyzerCtor.Invoke(analyzer, maxTokenCount);
		}

		internal static java.lang.Class GetTikaConfigClass()
		{
			if (tikaConfigClass == null)
			{
				tikaConfigClass = ByteCodeHelper.DynamicClassLiteral("org.apache.tika.config.TikaConfig", GetCallerId());
			}
			return tikaConfigClass;
		}

		/// <summary>
		/// The only lookup here whose parameter is typed as java.net.URL. The descriptor names that
		/// same class.
		/// </summary>
		internal static object CreateTikaConfigFromUrl(java.net.URL url)
		{
			if (tikaConfigCtor == null)
			{
				Volatile.Write(ref tikaConfigCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<java.net.URL, object>>(RefNewInvokeSpecial, "org.apache.tika.config.TikaConfig", "<init>", "(Ljava.net.URL;)V", GetCallerId()));
			}
			return tikaConfigCtor.Invoke(url);
		}

		/// <summary>
		/// A static call, so Invoke() takes no receiver and returns the TikaConfig from
		/// getDefaultConfig.
		/// </summary>
		internal static object GetDefaultTikaConfig()
		{
			if (tikaConfigGetDefault == null)
			{
				Volatile.Write(ref tikaConfigGetDefault, ByteCodeHelper.DynamicBinderMemberLookup<MH<object>>(RefInvokeStatic, "org.apache.tika.config.TikaConfig", "getDefaultConfig", "()Lorg.apache.tika.config.TikaConfig;", GetCallerId()));
			}
			return tikaConfigGetDefault.Invoke();
		}

		internal static java.lang.Class GetForkParserClass()
		{
			if (forkParserClass == null)
			{
				forkParserClass = ByteCodeHelper.DynamicClassLiteral("org.apache.tika.fork.ForkParser", GetCallerId());
			}
			return forkParserClass;
		}

		internal static java.lang.Class GetAutoDetectParserClass()
		{
			if (autoDetectParserClass == null)
			{
				autoDetectParserClass = ByteCodeHelper.DynamicClassLiteral("org.apache.tika.parser.AutoDetectParser", GetCallerId());
			}
			return autoDetectParserClass;
		}

		/// <summary>
		/// config must be a TikaConfig, such as one from CreateTikaConfigFromUrl or
		/// GetDefaultTikaConfig.
		/// </summary>
		internal static object CreateAutoDetectParser(object config)
		{
			if (autoDetectParserCtor == null)
			{
				Volatile.Write(ref autoDetectParserCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<object, object>>(RefNewInvokeSpecial, "org.apache.tika.parser.AutoDetectParser", "<init>", "(Lorg.apache.tika.config.TikaConfig;)V", GetCallerId()));
			}
			return autoDetectParserCtor.Invoke(config);
		}

		/// <summary>
		/// The descriptor takes a ClassLoader and then a Tika Parser. A parser from
		/// CreateAutoDetectParser fits the second parameter.
		/// </summary>
		internal static object CreateForkParser(java.lang.ClassLoader loader, object parser)
		{
			if (forkParserCtor == null)
			{
				Volatile.Write(ref forkParserCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<java.lang.ClassLoader, object, object>>(RefNewInvokeSpecial, "org.apache.tika.fork.ForkParser", "<init>", "(Ljava.lang.ClassLoader;Lorg.apache.tika.parser.Parser;)V", GetCallerId()));
			}
			return forkParserCtor.Invoke(loader, parser);
		}

		/// <summary>
		/// A virtual call with one String parameter. The command text is passed unchanged to
		/// ForkParser.setJavaCommand.
		/// </summary>
		internal static void SetForkParserJavaCommand(object forkParser, string command)
		{
			if (forkParserSetJavaCommand == null)
			{
				Volatile.Write(ref forkParserSetJavaCommand, ByteCodeHelper.DynamicBinderMemberLookup<MHV<object, string>>(RefInvokeVirtual, "org.apache.tika.fork.ForkParser", "setJavaCommand", "(Ljava.lang.String;)V", GetCallerId()));
			}
			forkParserSetJavaCommand.Invoke(forkParser, command);
		}

		internal static void SetForkParserPoolSize(object forkParser, int poolSize)
		{
			if (forkParserSetPoolSize == null)
			{
				Volatile.Write(ref forkParserSetPoolSize, ByteCodeHelper.DynamicBinderMemberLookup<MHV<object, int>>(RefInvokeVirtual, "org.apache.tika.fork.ForkParser", "setPoolSize", "(I)V", GetCallerId()));
			}
			forkParserSetPoolSize.Invoke(forkParser, poolSize);
		}

		internal static java.lang.Class GetCachingMultiIndexReaderClass()
		{
			if (cachingMultiIndexReaderClass == null)
			{
				cachingMultiIndexReaderClass = ByteCodeHelper.DynamicClassLiteral("org.apache.jackrabbit.core.query.lucene.CachingMultiIndexReader", GetCallerId());
			}
			return cachingMultiIndexReaderClass;
		}

		internal static java.lang.Class GetCombinedIndexReaderClass()
		{
			if (combinedIndexReaderClass == null)
			{
				combinedIndexReaderClass = ByteCodeHelper.DynamicClassLiteral("org.apache.jackrabbit.core.query.lucene.SearchIndex$CombinedIndexReader", GetCallerId());
			}
			return combinedIndexReaderClass;
		}

		/// <summary>
		/// indexReaders must be a CachingMultiIndexReader array. The descriptor lists no enclosing
		/// SearchIndex, which marks $CombinedIndexReader as a static nested class, unlike $1 and
		/// $2.
		/// </summary>
		internal static object CreateCombinedIndexReader(object indexReaders)
		{
			if (combinedIndexReaderCtor == null)
			{
				Volatile.Write(ref combinedIndexReaderCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<object, object>>(RefNewInvokeSpecial, "org.apache.jackrabbit.core.query.lucene.SearchIndex$CombinedIndexReader", "<init>", "([Lorg.apache.jackrabbit.core.query.lucene.CachingMultiIndexReader;)V", GetCallerId()));
			}
			return combinedIndexReaderCtor.Invoke(indexReaders);
		}

		internal static java.lang.Class GetJackrabbitIndexReaderClass()
		{
			if (jackrabbitIndexReaderClass == null)
			{
				jackrabbitIndexReaderClass = ByteCodeHelper.DynamicClassLiteral("org.apache.jackrabbit.core.query.lucene.JackrabbitIndexReader", GetCallerId());
			}
			return jackrabbitIndexReaderClass;
		}

		/// <summary>
		/// reader fills the single IndexReader parameter, and the new JackrabbitIndexReader is
		/// returned as object.
		/// </summary>
		internal static object CreateJackrabbitIndexReader(object reader)
		{
			if (jackrabbitIndexReaderCtor == null)
			{
				Volatile.Write(ref jackrabbitIndexReaderCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<object, object>>(RefNewInvokeSpecial, "org.apache.jackrabbit.core.query.lucene.JackrabbitIndexReader", "<init>", "(Lorg.apache.lucene.index.IndexReader;)V", GetCallerId()));
			}
			return jackrabbitIndexReaderCtor.Invoke(reader);
		}

		internal static java.lang.Class GetSortFieldClass()
		{
			if (sortFieldClass == null)
			{
				sortFieldClass = ByteCodeHelper.DynamicClassLiteral("org.apache.lucene.search.SortField", GetCallerId());
			}
			return sortFieldClass;
		}

		internal static object CreateSortField(string field, int type, bool reverse)
		{
			if (sortFieldCtor == null)
			{
				Volatile.Write(ref sortFieldCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<string, int, bool, object>>(RefNewInvokeSpecial, "org.apache.lucene.search.SortField", "<init>", "(Ljava.lang.String;IZ)V", GetCallerId()));
			}
			return sortFieldCtor.Invoke(field, type, reverse);
		}

		internal static java.lang.Class GetUpperCaseSortComparatorClass()
		{
			if (upperCaseSortComparatorClass == null)
			{
				upperCaseSortComparatorClass = ByteCodeHelper.DynamicClassLiteral("org.apache.jackrabbit.core.query.lucene.UpperCaseSortComparator", GetCallerId());
			}
			return upperCaseSortComparatorClass;
		}

		/// <summary>
		/// source must be a FieldComparatorSource. The result, itself used as a comparator source,
		/// can go to CreateSortFieldWithComparator.
		/// </summary>
		internal static object CreateUpperCaseSortComparator(object source)
		{
			if (upperCaseSortComparatorCtor == null)
			{
				Volatile.Write(ref upperCaseSortComparatorCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<object, object>>(RefNewInvokeSpecial, "org.apache.jackrabbit.core.query.lucene.UpperCaseSortComparator", "<init>", "(Lorg.apache.lucene.search.FieldComparatorSource;)V", GetCallerId()));
			}
			return upperCaseSortComparatorCtor.Invoke(source);
		}

		/// <summary>
		/// This is the same class as CreateSortField but a different constructor. It needs its own
		/// cached field because each handle is bound to one descriptor.
		/// </summary>
		internal static object CreateSortFieldWithComparator(string field, object comparator, bool reverse)
		{
			if (sortFieldWithComparatorCtor == null)
			{
				Volatile.Write(ref sortFieldWithComparatorCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<string, object, bool, object>>(RefNewInvokeSpecial, "org.apache.lucene.search.SortField", "<init>", "(Ljava.lang.String;Lorg.apache.lucene.search.FieldComparatorSource;Z)V", GetCallerId()));
			}
			return sortFieldWithComparatorCtor.Invoke(field, comparator, reverse);
		}

		internal static java.lang.Class GetLowerCaseSortComparatorClass()
		{
			if (lowerCaseSortComparatorClass == null)
			{
				lowerCaseSortComparatorClass = ByteCodeHelper.DynamicClassLiteral("org.apache.jackrabbit.core.query.lucene.LowerCaseSortComparator", GetCallerId());
			}
			return lowerCaseSortComparatorClass;
		}

		/// <summary>
		/// Same shape as CreateUpperCaseSortComparator, but for LowerCaseSortComparator.
		/// </summary>
		internal static object CreateLowerCaseSortComparator(object source)
		{
			if (lowerCaseSortComparatorCtor == null)
			{
				Volatile.Write(ref lowerCaseSortComparatorCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<object, object>>(RefNewInvokeSpecial, "org.apache.jackrabbit.core.query.lucene.LowerCaseSortComparator", "<init>", "(Lorg.apache.lucene.search.FieldComparatorSource;)V", GetCallerId()));
			}
			return lowerCaseSortComparatorCtor.Invoke(source);
		}

		internal static java.lang.Class GetNormalizeSortComparatorClass()
		{
			if (normalizeSortComparatorClass == null)
			{
				normalizeSortComparatorClass = ByteCodeHelper.DynamicClassLiteral("org.apache.jackrabbit.core.query.lucene.NormalizeSortComparator", GetCallerId());
			}
			return normalizeSortComparatorClass;
		}

		/// <summary>
		/// Same shape again, wrapping source in a NormalizeSortComparator.
		/// </summary>
		internal static object CreateNormalizeSortComparator(object source)
		{
			if (normalizeSortComparatorCtor == null)
			{
				Volatile.Write(ref normalizeSortComparatorCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<object, object>>(RefNewInvokeSpecial, "org.apache.jackrabbit.core.query.lucene.NormalizeSortComparator", "<init>", "(Lorg.apache.lucene.search.FieldComparatorSource;)V", GetCallerId()));
			}
			return normalizeSortComparatorCtor.Invoke(source);
		}

		/// <summary>
		/// The array form of a class name resolves the class object for SortField[] itself, not for
		/// SortField.
		/// </summary>
		internal static java.lang.Class GetSortFieldArrayClass()
		{
			if (sortFieldArrayClass == null)
			{
				sortFieldArrayClass = ByteCodeHelper.DynamicClassLiteral("[Lorg.apache.lucene.search.SortField;", GetCallerId());
			}
			return sortFieldArrayClass;
		}

		/// <summary>
		/// The exception is only built and returned as object, not thrown. The caller decides what
		/// to do with it.
		/// </summary>
		internal static object CreateFileSystemException(string message)
		{
			if (fileSystemExceptionCtor == null)
			{
				Volatile.Write(ref fileSystemExceptionCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<string, object>>(RefNewInvokeSpecial, "org.apache.jackrabbit.core.fs.FileSystemException", "<init>", "(Ljava.lang.String;)V", GetCallerId()));
			}
			return fileSystemExceptionCtor.Invoke(message);
		}

		internal static java.lang.Class GetLocalFileSystemClass()
		{
			if (localFileSystemClass == null)
			{
				localFileSystemClass = ByteCodeHelper.DynamicClassLiteral("org.apache.jackrabbit.core.fs.local.LocalFileSystem", GetCallerId());
			}
			return localFileSystemClass;
		}

		/// <summary>
		/// A no-argument constructor. The new LocalFileSystem still needs its root or path set and
		/// InitFileSystem called.
		/// </summary>
		internal static object CreateLocalFileSystem()
		{
			if (localFileSystemCtor == null)
			{
				Volatile.Write(ref localFileSystemCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<object>>(RefNewInvokeSpecial, "org.apache.jackrabbit.core.fs.local.LocalFileSystem", "<init>", "()V", GetCallerId()));
			}
			return localFileSystemCtor.Invoke();
		}

		/// <summary>
		/// A virtual call on LocalFileSystem, so fileSystem must be that concrete class and not
		/// just any FileSystem.
		/// </summary>
		internal static void SetLocalFileSystemRoot(object fileSystem, java.io.File root)
		{
			if (localFileSystemSetRoot == null)
			{
				Volatile.Write(ref localFileSystemSetRoot, ByteCodeHelper.DynamicBinderMemberLookup<MHV<object, java.io.File>>(RefInvokeVirtual, "org.apache.jackrabbit.core.fs.local.LocalFileSystem", "setRoot", "(Ljava.io.File;)V", GetCallerId()));
			}
			localFileSystemSetRoot.Invoke(fileSystem, root);
		}

		/// <summary>
		/// An interface call, like CloseFileSystem, so it accepts any FileSystem implementation.
		/// </summary>
		internal static void InitFileSystem(object fileSystem)
		{
			if (fileSystemInit == null)
			{
				Volatile.Write(ref fileSystemInit, ByteCodeHelper.DynamicBinderMemberLookup<MHV<object>>(RefInvokeInterface, "org.apache.jackrabbit.core.fs.FileSystem", "init", "()V", GetCallerId()));
			}
			fileSystemInit.Invoke(fileSystem);
		}

		internal static java.lang.Class GetFileSystemResourceClass()
		{
			if (fileSystemResourceClass == null)
			{
				fileSystemResourceClass = ByteCodeHelper.DynamicClassLiteral("org.apache.jackrabbit.core.fs.FileSystemResource", GetCallerId());
			}
			return fileSystemResourceClass;
		}

		/// <summary>
		/// The descriptor takes the FileSystem first and the path String second. The resource
		/// object is returned without being opened or read.
		/// </summary>
		internal static object CreateFileSystemResource(object fileSystem, string path)
		{
			if (fileSystemResourceCtor == null)
			{
				Volatile.Write(ref fileSystemResourceCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<object, string, object>>(RefNewInvokeSpecial, "org.apache.jackrabbit.core.fs.FileSystemResource", "<init>", "(Lorg.apache.jackrabbit.core.fs.FileSystem;Ljava.lang.String;)V", GetCallerId()));
			}
			return fileSystemResourceCtor.Invoke(fileSystem, path);
		}

		/// <summary>
		/// Sets the location from a String, whereas SetLocalFileSystemRoot sets it from a
		/// java.io.File.
		/// </summary>
		internal static void SetLocalFileSystemPath(object fileSystem, string path)
		{
			if (localFileSystemSetPath == null)
			{
				Volatile.Write(ref localFileSystemSetPath, ByteCodeHelper.DynamicBinderMemberLookup<MHV<object, string>>(RefInvokeVirtual, "org.apache.jackrabbit.core.fs.local.LocalFileSystem", "setPath", "(Ljava.lang.String;)V", GetCallerId()));
			}
			localFileSystemSetPath.Invoke(fileSystem, path);
		}

		internal static java.lang.Class GetDocumentClass()
		{
			if (documentClass == null)
			{
				documentClass = ByteCodeHelper.DynamicClassLiteral("org.apache.lucene.document.Document", GetCallerId());
			}
			return documentClass;
		}

		/// <summary>
		/// Returns a Fieldable array typed as object. The descriptor's [L... return type means the
		/// caller receives every field stored under that name.
		/// </summary>
		internal static object GetDocumentFieldables(object document, string name)
		{
			if (documentGetFieldables == null)
			{
				Volatile.Write(ref documentGetFieldables, ByteCodeHelper.DynamicBinderMemberLookup<MH<object, string, object>>(RefInvokeVirtual, "org.apache.lucene.document.Document", "getFieldables", "(Ljava.lang.String;)[Lorg.apache.lucene.document.Fieldable;", GetCallerId()));
			}
			return documentGetFieldables.Invoke(document, name);
		}

		/// <summary>
		/// The field is added as a Fieldable, such as one from CreateField. The call returns V, so
		/// MHV is used.
		/// </summary>
		internal static void AddDocumentField(object document, object field)
		{
			if (documentAdd == null)
			{
				Volatile.Write(ref documentAdd, ByteCodeHelper.DynamicBinderMemberLookup<MHV<object, object>>(RefInvokeVirtual, "org.apache.lucene.document.Document", "add", "(Lorg.apache.lucene.document.Fieldable;)V", GetCallerId()));
			}
			documentAdd.Invoke(document, field);
		}

		internal static java.lang.Class GetFieldClass()
		{
			if (fieldClass == null)
			{
				fieldClass = ByteCodeHelper.DynamicClassLiteral("org.apache.lucene.document.Field", GetCallerId());
			}
			return fieldClass;
		}

		/// <summary>
		/// RefGetStatic reads the static field NO of the nested class Field$Store. The descriptor
		/// is the field's own type, and Invoke() returns its value.
		/// </summary>
		internal static object GetFieldStoreNo()
		{
			if (fieldStoreNo == null)
			{
				Volatile.Write(ref fieldStoreNo, ByteCodeHelper.DynamicBinderMemberLookup<MH<object>>(RefGetStatic, "org.apache.lucene.document.Field$Store", "NO", "Lorg.apache.lucene.document.Field$Store;", GetCallerId()));
			}
			return fieldStoreNo.Invoke();
		}

		/// <summary>
		/// Reads the NOT_ANALYZED_NO_NORMS constant of Field$Index in the same way.
		/// </summary>
		internal static object GetFieldIndexNotAnalyzedNoNorms()
		{
			if (fieldIndexNotAnalyzedNoNorms == null)
			{
				Volatile.Write(ref fieldIndexNotAnalyzedNoNorms, ByteCodeHelper.DynamicBinderMemberLookup<MH<object>>(RefGetStatic, "org.apache.lucene.document.Field$Index", "NOT_ANALYZED_NO_NORMS", "Lorg.apache.lucene.document.Field$Index;", GetCallerId()));
			}
			return fieldIndexNotAnalyzedNoNorms.Invoke();
		}

		/// <summary>
		/// Reads the NO constant of Field$TermVector in the same way.
		/// </summary>
		internal static object GetFieldTermVectorNo()
		{
			if (fieldTermVectorNo == null)
			{
				Volatile.Write(ref fieldTermVectorNo, ByteCodeHelper.DynamicBinderMemberLookup<MH<object>>(RefGetStatic, "org.apache.lucene.document.Field$TermVector", "NO", "Lorg.apache.lucene.document.Field$TermVector;", GetCallerId()));
			}
			return fieldTermVectorNo.Invoke();
		}

		/// <summary>
		/// Six parameters: a String name, a Z boolean internName, a String value, and then Store,
		/// Index and TermVector values. Example: CreateField(n, true, v, GetFieldStoreNo(),
		/// GetFieldIndexNotAnalyzedNoNorms(), GetFieldTermVectorNo()) builds one Lucene Field.
		/// </summary>
		internal static object CreateField(string name, bool internName, string value, object store, object index, object termVector)
		{
			if (fieldCtor == null)
			{
				Volatile.Write(ref fieldCtor, ByteCodeHelper.DynamicBinderMemberLookup<MH<string, bool, string, object, object, object, object>>(RefNewInvokeSpecial, "org.apache.lucene.document.Field", "<init>", "(Ljava.lang.String;ZLjava.lang.String;Lorg.apache.lucene.document.Field$Store;Lorg.apache.lucene.document.Field$Index;Lorg.apache.lucene.document.Field$TermVector;)V", GetCallerId()));
			}
			return fieldCtor.Invoke(name, internName, value, store, index, termVector);
		}

		/// <summary>
		/// A virtual call that returns V. Document.removeFields drops every field with the given
		/// name from the document.
		/// </summary>
		internal static void RemoveDocumentFields(object document, string name)
		{
			if (documentRemoveFields == null)
			{
				Volatile.Write(ref documentRemoveFields, ByteCodeHelper.DynamicBinderMemberLookup<MHV<object, string>>(RefInvokeVirtual, "org.apache.lucene.document.Document", "removeFields", "(Ljava.lang.String;)V", GetCallerId()));
			}
			documentRemoveFields.Invoke(document, name);
		}
	}
}
