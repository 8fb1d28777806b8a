using UnityEngine;

//Base de los managers que arman su objeto a partir de su info
public abstract class OEAManager<T> : MonoBehaviour
{
    public T info;

    public abstract void Build();

    public abstract void Init(T info);
}
