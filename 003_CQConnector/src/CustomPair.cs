/// <summary>
/// One InMemoryCache entry: the cached answer (key, value), the node path and URI it is kept
/// under (keyS, valueS), their hash (valueI) and the time of the last insert or hit in epoch
/// milliseconds.
/// </summary>
public class CustomPair
{
    public bool key;

    public java.util.List value;

    public string keyS;

    public string valueS;

    public int valueI;

    public long ecpochTime;
}
