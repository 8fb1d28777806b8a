/// <summary>
/// A mutable pair held in two public fields, with a static Create that infers both type arguments.
/// </summary>
public class OwnTuple<T1, T2>
{
    public T1 Item1;
    public T2 Item2;

    public OwnTuple(T1 item1, T2 item2)
    {
        Item1 = item1;
        Item2 = item2;
    }
}

public static class OwnTuple
{
    public static OwnTuple<T1, T2> Create<T1, T2>(T1 item1, T2 item2)
    {
        return new OwnTuple<T1, T2>(item1, item2);
    }
}
