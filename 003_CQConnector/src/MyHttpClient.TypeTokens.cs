using IKVM.Attributes;

public partial class MyHttpClient
{
    /// <summary>Gson type token for the search hits: a list of node paths.</summary>
    [Signature("Lcom/google/gson/reflect/TypeToken<Ljava/util/List<Ljava/lang/String;>;>;")]
    internal sealed class SearchResultsTypeToken : com.google.gson.reflect.TypeToken
    {
    }

    /// <summary>Gson type token for the review status: a list of numbers.</summary>
    [Signature("Lcom/google/gson/reflect/TypeToken<Ljava/util/List<Ljava/lang/Long;>;>;")]
    internal sealed class ReviewStatusTypeToken : com.google.gson.reflect.TypeToken
    {
    }
}
